// Stand-in for Unity's Social API, the Game Center / Google Play sign-in (see README.md): nobody is signed in here, so it answers that way.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	public sealed class LocalUser : ILocalUser
	{
		public bool authenticated
		{
			get { return false; }
		}

		public string userName
		{
			get { return ""; }
		}

		public void Authenticate(Action<bool> callback)
		{
			Debug.Log("Social: sign-in is not available; nobody is signed in");
			if (callback != null)
			{
				callback(false);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		/// <summary>
		/// Empty here; Unity's sets whether iOS shows its banner for completed achievements.
		/// </summary>
		public static void ShowDefaultAchievementCompletionBanner(bool value)
		{
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static readonly SocialPlatforms.ILocalUser user = new SocialPlatforms.LocalUser();

		public static SocialPlatforms.ILocalUser localUser
		{
			get { return user; }
		}

		// Nobody is signed in: nothing is reported and the callback hears that it failed.
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Social: nobody is signed in; no leaderboard to show");
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Social: nobody is signed in; no achievements to show");
		}
	}
}
