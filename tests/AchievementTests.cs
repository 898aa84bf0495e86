/*
 * Drives the running game through xUnit facts on achievements, statistics, the achievements and
 * leaderboards windows and the notification card. The helpers share one pattern: Queue puts an
 * event on EventManager's queue and runs one engine frame, so handlers have run before the
 * assertions read achievement or statistic state. EndTheGameAndRestart saves the managers, reloads
 * PlayerPrefs and reloads the save data, so a fact can check what lasts across a restart. Every
 * fact starts from the title screen, either directly or through ToGameScreen.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	Achievements, statistics, notifications and leaderboards. The events a run queues are queued here as its behaviours
//	build them: from the title screen, or from the game screen where an achievement reads the run's managers.
public class AchievementTests
{
	/// <summary>
	/// Looks up an achievement by its exact title. It throws instead of returning null, so a
	/// misspelt title fails the fact at once rather than as a null reference later.
	/// </summary>
	static BPRAchievement Achievement(string title)
	{
		foreach (BPRAchievement achievement in AchievementsManager.achievements)
		{
			if (achievement.title == title)
			{
				return achievement;
			}
		}
		throw new System.Exception("no achievement " + title);
	}

	/// <summary>
	/// Returns the grid row whose "title" label shows the given text, or null when no row has it.
	/// Facts use the null to check that an achievement is not listed. The achievements window must
	/// be open, or the grid path is not found.
	/// </summary>
	static Transform GridItem(string title)
	{
		Transform grid = GameObject.Find("UI Root/Camera/achievements popup/scroll view/grid").transform;
		for (int i = 0; i < grid.childCount; i++)
		{
			if (grid.GetChild(i).FindChild("title").GetComponent<UILabel>().text == title)
			{
				return grid.GetChild(i);
			}
		}
		return null;
	}

	/// <summary>
	/// Running a frame after queuing gives the event's handlers a frame to run before the caller
	/// asserts.
	/// </summary>
	static void Queue(IEvent e)
	{
		EventManager.instance.QueueEvent(e);
		Engine.Frame();
	}

	//	What the run's end saves (EndGameBehavior.SetInitialSaveData, then SetFinalSaveData), then a restart.
	static void EndTheGameAndRestart()
	{
		// Achievements and statistics are saved before the save data itself. PlayerPrefs is then
		// reloaded from what was written, so LoadSaveData brings back only what these saves
		// stored.
		AchievementsManager.SaveAchievements();
		StatisticsManager.SaveStatistics();
		SaveDataManager.instance.Save();
		PlayerPrefs.Reload();
		SaveDataManager.instance.LoadSaveData(true, true);
	}

	//	A fat poro bumped, as PoroCollisionBehavior queues it after counting the row.
	static void BumpFatPoro(int id)
	{
		// The statistic is counted by hand here because only the queued event is simulated. The
		// event's list holds one poro, the given id, so calls with the same id bump the same fat
		// poro.
		StatisticsManager.IncrementStatistic(StatisticsManager.numFatRowsBumpedKey);
		Queue(new PoroBumpedEvent(2, Enums.SpecialPoroType.Fat, new List<int> { id }));
	}

	//	The game screen, as the setup screen's advance button opens it: the run's managers are there.
	static void ToGameScreen()
	{
		Game.ToTitleScreen();
		// ChangeScreen returns before the level has loaded. The wait needs both the game screen's
		// index and the end of the screen change, within ten seconds.
		ScreenManager.instance.ChangeScreen(Constants.instance.GAME_SCREEN_INDEX);
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX && !ScreenManager.instance.isChangingScreens; }, 10f));
	}

	[Fact]
	public void TheAchievementsButtonOpensTheWindowWithEachAchievementItsProgressAndTheTotals()
	{
		Game.ToTitleScreen();
		Game.Click("achievements button");

		Assert.Equal(Enums.SecondaryPopupType.AchievmentsScreen, PopupManager.instance.currentSecondaryPopup);
		Assert.Equal("0/40", GameObject.Find("UI Root/Camera/achievements popup/totals").GetComponent<UILabel>().text);
		// A counted achievement shows its progress as a second line of its description, as "0/100"
		// here. Belly Bumper shows none.
		Assert.Equal("Save 100 poros.\n0/100", GridItem("Poro Saver").FindChild("description").GetComponent<UILabel>().text);
		Assert.Equal("Bump the same fat poro 5 times.", GridItem("Belly Bumper").FindChild("description").GetComponent<UILabel>().text);
		// The totals count 40 achievements, but the grid holds 37 rows: Dance Partner is one of
		// three achievements not listed while incomplete.
		Assert.Null(GridItem("Dance Partner"));
		Assert.Equal(37, GameObject.Find("UI Root/Camera/achievements popup/scroll view/grid").transform.childCount);

		Game.Click("UI Root/Camera/achievements popup/close button");
		Assert.Null(GameObject.Find("UI Root/Camera/achievements popup"));
	}

	[Fact]
	public void AfterTheDataIsResetTheWindowListsNoAchievementAsDone()
	{
		Game.ToTitleScreen();
		// With everything complete the grid lists all 40. The drop back to 37 after the reset
		// shows that the completions were cleared, not only the totals.
		DebugData.CompleteAllAchievements();
		Game.Click("achievements button");
		Assert.Equal(40, GameObject.Find("UI Root/Camera/achievements popup/scroll view/grid").transform.childCount);
		Game.Click("UI Root/Camera/achievements popup/close button");

		Game.Click("options button");
		// The reset is confirmed with yes, then the message after it is dismissed with OK.
		Game.Click("reset data button");
		Game.Click("yes button");
		Game.Click("OK button");
		Game.Click("achievements button");
		Assert.Equal("0/40", GameObject.Find("UI Root/Camera/achievements popup/totals").GetComponent<UILabel>().text);
		Assert.Equal(37, GameObject.Find("UI Root/Camera/achievements popup/scroll view/grid").transform.childCount);
		Assert.Null(GridItem("Haunted"));
	}

	[Fact]
	public void AnAchievementCompletesWhenItsEventComesAndItsCardSlidesInWithItsTitleThenAwayOneAtATime()
	{
		Game.ToTitleScreen();
		Transform card = GameObject.Find("notification complete card").transform;
		// The card's resting y is taken before any event arrives. The card counts as slid in once
		// it is more than 100 units below that y, and as gone once it is back exactly at it.
		float hidden = card.localPosition.y;

		UILabel title = card.FindChild("title").GetComponent<UILabel>();

		// Both events are queued before the card moves. Nice Catch! must show first, and Two for
		// One only after the first card has returned to rest, one card at a time.
		EventManager.instance.QueueEvent(new CaughtFlungPoroInAirEvent());
		Queue(new MultiplePorosCaughtEvent());
		Assert.True(Achievement("Nice Catch!").completed);
		Assert.True(AchievementsManager.newAchievementThisGame);
		Assert.True(Game.RunUntil(delegate { return card.localPosition.y < hidden - 100f; }, 2f));
		Assert.Equal("Nice Catch!", title.text);
		Assert.Equal("Achievement unlocked!", card.FindChild("description").GetComponent<UILabel>().text);
		Assert.True(Game.RunUntil(delegate { return card.localPosition.y == hidden; }, 5f));
		Assert.True(Game.RunUntil(delegate { return card.localPosition.y < hidden - 100f; }, 2f));
		Assert.Equal("Two for One", title.text);
		Assert.True(Game.RunUntil(delegate { return card.localPosition.y == hidden; }, 5f));

		Game.Click("achievements button");
		Assert.Equal("2/40", GameObject.Find("UI Root/Camera/achievements popup/totals").GetComponent<UILabel>().text);
		// The fact expects the newly completed Nice Catch! in the row named "achievement 1", with
		// its shop alert marker active.
		Transform item = GameObject.Find("UI Root/Camera/achievements popup/scroll view/grid/achievement 1").transform;
		Assert.Equal("Nice Catch!", item.FindChild("title").GetComponent<UILabel>().text);
		Assert.True(item.FindChild("shop alert").gameObject.activeSelf);
	}

	[Fact]
	public void CompletionsAndProgressAreStillThereAfterARestart()
	{
		Game.ToTitleScreen();
		Queue(new CaughtFlungPoroInAirEvent());
		// Two bumps of one fat poro give Bumper Car 2/20 without completing Belly Bumper, which
		// needs five.
		BumpFatPoro(7);
		BumpFatPoro(7);
		EndTheGameAndRestart();

		Assert.True(Achievement("Nice Catch!").completed);
		// After a restart, a completed achievement is still completed but no longer newly
		// complete.
		Assert.False(Achievement("Nice Catch!").newlyComplete);
		Assert.Equal(2, StatisticsManager.GetStatistic(StatisticsManager.numFatRowsBumpedKey));
		Assert.Equal("Bump 20 poros without getting stunned.\n2/20", Achievement("Bumper Car").text + "\n" + Achievement("Bumper Car").getProgressString());

		//	Heard again after the restart: the card does not come twice.
		Queue(new CaughtFlungPoroInAirEvent());
		Assert.False(AchievementsManager.newAchievementThisGame);
	}

	[Fact]
	public void StatisticsCountAndAreSavedOnlyWithTheRestOfTheSaveData()
	{
		Game.ToTitleScreen();
		StatisticsManager.IncrementStatistic(StatisticsManager.numWhitePorosCaughtKey);
		StatisticsManager.IncrementStatistic(StatisticsManager.numFatPorosCaughtKey);
		// Only this increment passes true. After the reload below, which has no save before it, it
		// alone is still counted.
		StatisticsManager.IncrementStatistic(StatisticsManager.numSingedEncountersKey, true);
		Assert.Equal(2, StatisticsManager.numPorosCaught);

		PlayerPrefs.Reload();
		SaveDataManager.instance.LoadSaveData(true, true);
		// The two catch counts were never saved, so they read 0 again.
		Assert.Equal(0, StatisticsManager.numPorosCaught);
		Assert.Equal(1, StatisticsManager.GetStatistic(StatisticsManager.numSingedEncountersKey));

		StatisticsManager.IncrementStatistic(StatisticsManager.numWhitePorosCaughtKey);
		EndTheGameAndRestart();
		Assert.Equal(1, StatisticsManager.numPorosCaught);
	}

	[Fact]
	public void TheLeaderboardsButtonIsRefusedUntilStoryModeIsBeatenThenOpensTheWindowWhoseButtonsSwitchPanels()
	{
		Game.ToTitleScreen();
		// The button is found by its behaviour under Title Panel and clicked by its own object
		// name.
		LeaderboardsButtonBehavior leaderboards = GameObject.Find("Title Panel").GetComponentInChildren<LeaderboardsButtonBehavior>();
		Assert.NotNull(leaderboards);
		Game.Click(leaderboards.name);
		Assert.Equal(Enums.SecondaryPopupType.ConfirmMessage, PopupManager.instance.currentSecondaryPopup);
		Assert.Equal("Beat Story Mode to unlock Infinite Mode and its leaderboards.", GameObject.Find("UI Root/Camera/confirm message popup/text").GetComponent<UILabel>().text);
		Game.Click("UI Root/Camera/confirm message popup/OK button");

		//	Story Mode beaten (as VictoryCardBehavior counts it), back to the title screen.
		StatisticsManager.IncrementStatistic(StatisticsManager.numTimesGameBeatenAsBlitzKey);
		// The title screen is loaded again after the count changes. The wait lets the change
		// finish before the button is clicked.
		ScreenManager.instance.ChangeScreen(Constants.instance.TITLE_SCREEN_INDEX);
		Assert.True(Game.RunUntil(delegate { return !ScreenManager.instance.isChangingScreens; }, 10f));
		Game.Click("leaderboards button");
		Assert.Equal(Enums.SecondaryPopupType.LeaderboardsScreen, PopupManager.instance.currentSecondaryPopup);
		Assert.NotNull(GameObject.Find("UI Root/Camera/leaderboards popup/global panel"));
		Assert.Null(GameObject.Find("UI Root/Camera/leaderboards popup/friends panel"));

		// Each type button shows its own panel and removes the other from the scene, so only one
		// panel path is found.
		Game.Click("UI Root/Camera/leaderboards popup/type buttons/friends button");
		Assert.NotNull(GameObject.Find("UI Root/Camera/leaderboards popup/friends panel"));
		Assert.Null(GameObject.Find("UI Root/Camera/leaderboards popup/global panel"));
		Game.Click("UI Root/Camera/leaderboards popup/type buttons/global button");
		Assert.NotNull(GameObject.Find("UI Root/Camera/leaderboards popup/global panel"));
		// No sign-in takes place, yet the window opens and switches panels.
		Assert.False(SocialGamingManager.instance.isSignedIn);
	}

	//	Grab family: a counted grab achievement counts only its own kind of catch, keeps its count over a restart
	//	and completes at it.
	[Fact]
	public void ShinyCountsGlitteringCatchesOverARestartAndCompletesAtTen()
	{
		ToGameScreen();
		for (int i = 0; i < 5; i++)
		{
			Queue(new PoroCaughtEvent(2, Enums.SpecialPoroType.White, false, true, false));
		}
		// Catches count toward Shiny only with true as the fourth argument. This sixth catch does
		// not count, so progress is 5/10 after the restart.
		Queue(new PoroCaughtEvent(2, Enums.SpecialPoroType.White, false, false, false));
		EndTheGameAndRestart();
		Assert.Equal("5/10", Achievement("Shiny!").getProgressString());

		for (int i = 0; i < 4; i++)
		{
			// These four bring Shiny to 5 + 4 = 9, still incomplete. The fat catch after them
			// makes 10 and completes it. These are also the only catches with the third argument
			// true, which Mustache Collector counts as 4/10.
			Queue(new PoroCaughtEvent(2, Enums.SpecialPoroType.White, true, true, false));
		}
		Assert.False(Achievement("Shiny!").completed);
		Queue(new PoroCaughtEvent(2, Enums.SpecialPoroType.Fat, false, true, false));
		Assert.True(Achievement("Shiny!").completed);
		Assert.Equal("4/10", Achievement("Mustache Collector").getProgressString());
	}

	//	Bump family: the same fat poro bumped five times in one game; a new game starts the count again.
	[Fact]
	public void BumpingTheSameFatPoroFiveTimesInOneGameCompletesBellyBumper()
	{
		Game.ToTitleScreen();
		for (int i = 0; i < 4; i++)
		{
			BumpFatPoro(7);
		}
		// The count is kept per poro: four bumps of poro 7, then one of poro 8, do not add up to
		// five.
		BumpFatPoro(8);
		// A new game restarts the count, so the bump of 7 after it counts as 1. Four more make 5
		// and complete Belly Bumper.
		Queue(new GameStartedEvent());
		BumpFatPoro(7);
		Assert.False(Achievement("Belly Bumper").completed);
		for (int i = 0; i < 4; i++)
		{
			BumpFatPoro(7);
		}
		Assert.True(Achievement("Belly Bumper").completed);
	}

	//	Boss family: a boss defeated without being hit by its attacks, in a game where it was not.
	[Fact]
	public void DefeatingSingedWithoutBeingHitCompletesUntouchable()
	{
		ToGameScreen();

		Queue(new GameStartedEvent());
		// Hit by Singed's attack in this game, so defeating Singed does not count.
		Queue(new HitByBossAttackEvent(Enums.BossType.Singed));
		Queue(new BossDefeatedEvent(Enums.BossType.Singed));
		Assert.False(Achievement("Untouchable").completed);

		Queue(new GameStartedEvent());
		// In a new game, a hit from Jinx and a defeat of Veigar leave Untouchable open. Defeating
		// Singed afterwards completes it, so only a hit from the defeated boss stops it.
		Queue(new HitByBossAttackEvent(Enums.BossType.Jinx));
		Queue(new BossDefeatedEvent(Enums.BossType.Veigar));
		Assert.False(Achievement("Untouchable").completed);
		Queue(new BossDefeatedEvent(Enums.BossType.Singed));
		Assert.True(Achievement("Untouchable").completed);
	}
}
