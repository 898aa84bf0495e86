/*
 * Keeps one shared list of achievement objects. The list is built by CheckCreated on the first
 * call to any public member, and LoadAchievements and ResetAchievements build it again.
 * CreateAchievements adds forty achievements in a fixed order, has each one load its saved state,
 * and initializes only those not yet completed. MarkAchievementCompleted flags one achievement and
 * the game, saves that achievement, shows a card and reports full progress when signed in.
 * ReportProgressToSocialGaming later sends progress for completed or updated ones. The
 * newAchievementThisGame flag is shared state: completion sets it and each rebuild clears it.
 */
using UnityEngine;
using System.Collections.Generic;

//	Holds every achievement: makes them, reads them from the save data and sets them listening the first time it is used;
//	marks them completed (with a notification card), saves and resets them, and reports them to Game Center / Google Play.
public static class AchievementsManager
{
	/// <summary>
	/// Null until first use. CreateAchievements replaces it with a new list, so a list taken from
	/// achievements before a Load or Reset still holds the old objects, which have been reset.
	/// </summary>
	private static List<BPRAchievement> mAchievements;
	/// <summary>
	/// Set by MarkAchievementCompleted and cleared whenever the list is rebuilt; callers may also
	/// set it through newAchievementThisGame.
	/// </summary>
	private static bool mNewAchievementThisGame;

	public static List<BPRAchievement> achievements
	{
		get
		{
			// Every accessor calls this first, so the returned list is never null.
			CheckCreated();
			return mAchievements;
		}
	}

	//	For the achievements window: the completed ones first, then those still to do; secret ones only once completed.
	public static List<BPRAchievement> sortedAchievements
	{
		get
		{
			CheckCreated();
			// A new list is made on each read, so changing it does not touch the stored
			// achievements.
			List<BPRAchievement> sorted = new List<BPRAchievement>();
			// Two passes keep the stored order inside each group. For example, stored [A done, B
			// to do, C secret to do, D done] gives [A, D, B]. A completed secret achievement
			// enters in this first pass.
			for (int i = 0; i < mAchievements.Count; i++)
			{
				if (mAchievements[i].completed)
				{
					sorted.Add(mAchievements[i]);
				}
			}
			for (int i = 0; i < mAchievements.Count; i++)
			{
				if (!mAchievements[i].completed && !mAchievements[i].isSecret)
				{
					sorted.Add(mAchievements[i]);
				}
			}
			return sorted;
		}
	}

	public static bool newAchievementThisGame
	{
		get
		{
			// Even reading the flag builds and loads the achievements the first time.
			CheckCreated();
			return mNewAchievementThisGame;
		}
		set
		{
			CheckCreated();
			mNewAchievementThisGame = value;
		}
	}

	public static void MarkAchievementCompleted(BPRAchievement achievement, bool showNotification = true)
	{
		CheckCreated();
		// Both flags are set before saveSelf, so the save runs after they change.
		achievement.newlyComplete = true;
		mNewAchievementThisGame = true;
		achievement.saveSelf();

		// The card is skipped when showNotification is false or when no NotificationsManager
		// exists in the scene; the rest still runs.
		if (showNotification && NotificationsManager.instance != null)
		{
			NotificationsManager.instance.AddNewNotification(achievement.iconName(true), achievement.title, Enums.NotificationType.Achievement);
		}

		if (SocialGamingManager.instance.isSignedIn)
		{
			// 100.0 is full progress; the callback is null, so the result is not checked. When not
			// signed in, nothing is sent here.
			Social.ReportProgress(achievement.achievementID, 100.0, null);
		}
	}

	//	Sends the progress of the achievements done or furthered this game.
	public static void ReportProgressToSocialGaming()
	{
		CheckCreated();
		// Returning before the loop leaves every updatedThisGame flag set, so a later call made
		// once signed in still sends them.
		if (!SocialGamingManager.instance.isSignedIn)
		{
			return;
		}
		for (int i = 0; i < mAchievements.Count; i++)
		{
			BPRAchievement achievement = mAchievements[i];
			// Completed achievements are sent on every call, even if sent before. updatedThisGame
			// is cleared once sent, so an achievement still in progress is skipped next time
			// unless it is updated again.
			if (achievement.completed || achievement.updatedThisGame)
			{
				Social.ReportProgress(achievement.achievementID, achievement.getProgress(), null);
				achievement.updatedThisGame = false;
			}
		}
	}

	public static void SaveAchievements()
	{
		CheckCreated();
		for (int i = 0; i < mAchievements.Count; i++)
		{
			mAchievements[i].saveSelf();
		}
	}

	//	Reads every achievement anew from the save data (as the game starts, and after the save data changed); those held before stop listening.
	public static void LoadAchievements()
	{
		if (mAchievements != null)
		{
			for (int i = 0; i < mAchievements.Count; i++)
			{
				mAchievements[i].resetSelf();
			}
		}
		mNewAchievementThisGame = false;
		CreateAchievements();
	}

	//	Drops every achievement's progress and starts them all again.
	public static void ResetAchievements()
	{
		CheckCreated();
		for (int i = 0; i < mAchievements.Count; i++)
		{
			// resetSelf runs before deleteSelf for each achievement, then CreateAchievements makes
			// new objects whose load reads the save data as deleteSelf left it.
			mAchievements[i].resetSelf();
			mAchievements[i].deleteSelf();
		}
		mNewAchievementThisGame = false;
		CreateAchievements();
	}

	private static void CheckCreated()
	{
		if (mAchievements == null)
		{
			CreateAchievements();
		}
	}

	private static void CreateAchievements()
	{
		// The old objects are not reset here; LoadAchievements and ResetAchievements do that
		// before calling this.
		mAchievements = new List<BPRAchievement>();

		// This order is the order of achievements and of each group in sortedAchievements. Only
		// the last three entries pass true as their third argument.
		mAchievements.Add(new CatchPorosAchievement(100, "Poro Saver", false));
		mAchievements.Add(new CatchPorosAchievement(1000, "Poro Protector", false));
		mAchievements.Add(new CatchPorosAchievement(10000, "Poro Guardian", false));
		mAchievements.Add(new CatchPorosOneGameAchievement(50, "Good Run", false));
		mAchievements.Add(new CatchPorosOneGameAchievement(150, "Great Run", false));
		mAchievements.Add(new CatchPorosOneGameNoStunAchievement(30, "Steady Hands", false));
		mAchievements.Add(new CatchPorosInfiniteModeAchievement(200, "Endless Fluff", false));
		mAchievements.Add(new CatchSpecificPorosAchievement(Enums.SpecialPoroType.Armor, 50, "Ice Breaker", false));
		mAchievements.Add(new CatchSpecificPorosNoBarrierAchievement(Enums.PoroSpeed.Mage, 20, "Okay, No Punching!", false));
		mAchievements.Add(new CatchSpecificPorosNoFireAchievement(Enums.SpecialPoroType.Fire, 20, "Fireproof", false));
		mAchievements.Add(new CatchSpecificPorosNoPoisonAchievement(Enums.SpecialPoroType.Poison, 20, "Antidote", false));
		mAchievements.Add(new CatchFlungPoroInAirAchievement("Nice Catch!", false));
		mAchievements.Add(new CatchGhostPoroInGhostFormAchievement("Ghostbuster", false));
		mAchievements.Add(new CatchGlitteringPorosAchievement(10, "Shiny!", false));
		mAchievements.Add(new CatchMultiplePorosWithSameGrabAchievement("Two for One", false));
		mAchievements.Add(new CatchMustachePoroAchievement(10, "Mustache Collector", false));
		mAchievements.Add(new CatchPorosNoMissAchievement(25, Enums.BackgroundAreas.SummonersRift, "Sharpshooter", false));
		mAchievements.Add(new BumpRowsNoStunAchievement(20, "Bumper Car", false));
		mAchievements.Add(new BumpSameFatPoroAchievement(5, "Belly Bumper", false));
		mAchievements.Add(new BumpSamePowerupAchievement(5, "Juggler", false));
		mAchievements.Add(new CollectGoldAchievement(10000, "Gold Digger", false));
		mAchievements.Add(new CollectGoldAchievement(100000, "Rolling in Gold", false));
		mAchievements.Add(new CollectAllPirateGoldAchievement("Treasure Hunter", false));
		mAchievements.Add(new CollectMaxHeartsAchievement("Full of Heart", false));
		mAchievements.Add(new PurchaseAllUpgradeAndSkinsAchievement("Big Spender", false));
		mAchievements.Add(new CompleteStoryModeAsCharacterAchievement("Great Steam Golem", false, Enums.BasePlayableChampions.Blitz));
		mAchievements.Add(new CompleteStoryModeAsCharacterAchievement("Chain Warden", false, Enums.BasePlayableChampions.Thresh));
		mAchievements.Add(new CompleteStoryModeAsCharacterAchievement("Titan of the Depths", false, Enums.BasePlayableChampions.Nautilus));
		mAchievements.Add(new DefeatBossesOneGameAchievement(5, "Boss Rush", false));
		mAchievements.Add(new DefeatBossInTimeAchievement(Enums.BossType.Singed, 30f, "Speed Run", false));
		mAchievements.Add(new DefeatBossWithNoUpgradesAchievement(Enums.BossType.Jinx, "Bare Knuckles", false));
		mAchievements.Add(new DefeatBossWithSkinAchievement(Enums.BossType.Gangplank, Enums.PlayableChampions.RustyBlitz, "Rust Versus Rum", false));
		mAchievements.Add(new DefeatBossWithoutGettingHitAchievement(Enums.BossType.Singed, "Untouchable", false));
		mAchievements.Add(new DefeatBossWithoutGettingHitAchievement(Enums.BossType.Veigar, "Evil Eluded", false));
		mAchievements.Add(new TeleportPorosAchievement(10, "Beam Me Up!", false));
		mAchievements.Add(new PunchMinionsAchievement(10, "Minion Masher", false));
		mAchievements.Add(new PunchMultipleMinionsAtOnceAchievement("Double Punch", false));
		mAchievements.Add(new FillScreenWithGhostsAchievement(5, "Haunted", true));
		mAchievements.Add(new SaveAngelPoroAchievement("Guardian Angel", true));
		mAchievements.Add(new DanceWithBraumAchievement("Dance Partner", true));

		for (int i = 0; i < mAchievements.Count; i++)
		{
			mAchievements[i].load();
			// Completed achievements skip initialize; all of them still load.
			if (!mAchievements[i].completed)
			{
				mAchievements[i].initialize();
			}
		}
	}
}
