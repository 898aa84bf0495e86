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

	//	The platform answers whether the score was taken (not while nobody is signed in).
	public void ReportScore(int score, int leaderboardIndex)
	{
		Social.ReportScore(score, leaderboardIDs[leaderboardIndex], delegate(bool success)
		{
			Debug.Log("SocialGamingManager: score " + score + (success ? " reported" : " not reported: nobody is signed in"));
		});
	}
}
