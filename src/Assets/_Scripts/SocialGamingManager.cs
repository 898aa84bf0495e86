using UnityEngine;

//	Game Center on iOS, Google Play on Android: signs the player in and reports scores to the leaderboards.
public class SocialGamingManager
{
	private static SocialGamingManager mInstance;
	public static SocialGamingManager instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = Application.platform == RuntimePlatform.Android ? (SocialGamingManager)new BPRGooglePlayManager() : new BPRGameCenterManager();
			}
			return mInstance;
		}
	}

	public string[] leaderboardIDs = { "bpr_infinite_mode" };

	public bool isSignedIn
	{
		get { return Social.localUser.authenticated; }
	}

	public void Initialize()
	{
		Social.localUser.Authenticate(delegate(bool success)
		{
			Debug.Log("SocialGamingManager: signed in = " + success);
		});
	}

	public void ReportScore(int score, int leaderboardIndex)
	{
		if (!isSignedIn)
		{
			Debug.Log("SocialGamingManager: not signed in; score " + score + " not reported");
			return;
		}
		Social.ReportScore(score, leaderboardIDs[leaderboardIndex], null);
	}
}
