using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	Infinite mode, from the program's start: refused while the story has not been beaten (the debug panel or a
//	beaten story unlocks it); its run goes on past where a boss would come, the backgrounds changing instead, the
//	distance kept by InfiniteModeDistanceManager; its high score goes to SocialGamingManager, where nobody is signed in.
public class InfiniteModeTests
{
	static int PlayerLane()
	{
		return LaneManager.instance.ClosestLaneIndexToObject(ChampionManager.instance.playerTransform);
	}

	//	From the title's infinite mode button, through the setup screen's play button, to the run (the tutorial marked
	//	seen: another job's).
	static void StartInfiniteRun()
	{
		Game.Click("infinite mode button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.SETUP_SCREEN_INDEX); }, 5f));
		Game.Click("advance button");
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
		TutorialSequenceBehavior.instance.hasSeenTutorial = true;
		Assert.True(Game.RunUntil(delegate { return IntroSequencePoroBehavior.instance.enabled; }, 10f));
	}

	//	A frame of play as a player would: go to the lane of the nearest poro coming at Blitzcrank, grab it in reach.
	static void PlayAFrame()
	{
		int best = -1;
		float bestDistance = float.MaxValue;
		// Lanes are numbered from 1 to NUM_LANES inclusive, and spawns is indexed by that number.
		for (int lane = 1; lane <= Constants.instance.NUM_LANES; lane++)
		{
			List<GameObject> contents = LaneManager.instance.spawns[lane].laneContents;
			if (contents.Count > 0)
			{
				// Only the front object of each lane is considered, since it is the next to reach
				// him.
				RunAwayFromPlayerBehavior run = contents[0].GetComponent<RunAwayFromPlayerBehavior>();
				float distance = contents[0].transform.position.x - ChampionManager.instance.playerTransform.position.x;
				// Poros that match the camera have been bumped back. Those within 0.05 or behind
				// him are already past, so neither kind is aimed at.
				if (run != null && !run.matchCamera && distance > 0.05f && distance < bestDistance)
				{
					best = lane;
					bestDistance = distance;
				}
			}
		}
		// Both arrows are released every frame, so a hold from the last frame never carries into a
		// frame with another aim.
		Input.ReleaseKey(KeyCode.UpArrow);
		Input.ReleaseKey(KeyCode.DownArrow);
		if (best > 0 && best != PlayerLane())
		{
			// A lower lane index lies above, so reaching it takes the up arrow.
			Input.HoldKey(best < PlayerLane() ? KeyCode.UpArrow : KeyCode.DownArrow);
		}
		else if (best > 0 && bestDistance < 1f && ControlsManager.PlayerCanGrab())
		{
			Input.PressKey(KeyCode.Space);
		}
		Engine.Frame();
	}

	[Fact]
	public void LockedInfiniteModeIsRefusedAndUnlockedItChangesBackgroundsWhereABossWouldCome()
	{
		Game.ToTitleScreen();
		Game.Click("infinite mode button");
		// Sixty frames give a screen change time to begin, so staying on the title is a real
		// refusal.
		Engine.RunFrames(60);
		Assert.Equal(Constants.instance.TITLE_SCREEN_INDEX, Application.loadedLevel);
		Assert.False(StartingGameInfoManager.isInfiniteMode);
		Assert.Equal(Enums.SecondaryPopupType.ConfirmMessage, PopupManager.instance.currentSecondaryPopup);
		Assert.Equal(Localization.Get("complete story mode"), GameObject.Find("UI Root/Camera/confirm message popup/text").GetComponent<UILabel>().text);

		List<string> log = new List<string>();
		// Every log message is kept so the score report can be looked for at the end.
		Application.LogCallback listen = delegate(string message, string stack, LogType type) { log.Add(message); };
		Application.logMessageReceived += listen;
		try
		{
			// A second Start gives a new program with an empty save. The frame lets the debug
			// panel appear before the title screen sets up its button.
			Game.Start();
			Engine.Frame();
			Game.Click("unlock infinite mode toggle");
			Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.TITLE_SCREEN_INDEX); }, 20f));
			StartInfiniteRun();
			Assert.True(GameManager.instance.isInfiniteMode);
			Assert.True(InfiniteModeDistanceManager.instance.enabled);
			Assert.Equal(1, InfiniteModeDistanceManager.instance.currentLap);
			Assert.Equal(Enums.BackgroundAreas.SummonersRift, BackgroundManager.instance.currentBackground);

			//	Where the rows to clear would bring a boss, the next area comes instead, and the distance moves on to it.
			Assert.True(Game.RunUntil(delegate
			{
				PlayAFrame();
				// A lost run also ends the wait, so the failure shows on the next assert instead
				// of after 60 seconds.
				return BackgroundManager.instance.currentBackground != Enums.BackgroundAreas.SummonersRift || EndGameBehavior.instance.gameIsOver;
			}, 60f));
			Assert.Equal(Enums.BackgroundAreas.Piltover, BackgroundManager.instance.currentBackground);
			// The change comes exactly when the rows cleared reach NumRowsToClear, which is the
			// point where a boss would otherwise be summoned.
			Assert.Equal(LaneManager.instance.NumRowsToClear(), LaneManager.instance.numRowsCleared);
			Assert.Equal(LaneManager.instance.numRowsCleared, InfiniteModeDistanceManager.instance.numRowsClearedAtBackgroundChange);
			Assert.False(LaneManager.instance.summonBoss);
			Assert.False(GameManager.instance.shouldSummonBoss);
			// The 120 frames give a summoned boss time to appear, so currentBoss still being None
			// means none came.
			Engine.RunFrames(120);
			Assert.Equal(Enums.BossType.None, BossManager.instance.currentBoss);

			//	At the end, the high score (the poros saved) is reported; nobody is signed in to take it.
			Assert.True(Game.RunUntil(delegate { return PopupManager.instance.currentPopup == Enums.PopupType.GameOver; }, 60f));
			int score = PoroManager.instance.numPorosCaught;
			// Clearing NumRowsToClear rows took at least that many poros caught.
			Assert.True(score >= LaneManager.instance.NumRowsToClear());
			Assert.Equal(score, PoroManager.instance.highScore);
			Assert.Contains("SocialGamingManager: score " + score + " not reported: nobody is signed in", log);
		}
		finally
		{
			// Listeners, held keys and unlock flags would otherwise carry into the next test.
			Application.logMessageReceived -= listen;
			Input.ReleaseKey(KeyCode.UpArrow);
			Input.ReleaseKey(KeyCode.DownArrow);
			DebugData.IsInfiniteModeUnlocked = false;
			StartingGameInfoManager.isInfiniteMode = false;
		}
	}

	//	Beating the story (the victory adds to the champion's count of games beaten) unlocks infinite mode for good:
	//	after a restart its button leads to the setup screen.
	[Fact]
	public void BeatingTheStoryOnceUnlocksInfiniteModeAfterARestart()
	{
		try
		{
			Game.ToTitleScreen();
			// The statistic is saved through both managers, because Restart reloads the prefs and
			// anything unsaved would be lost.
			StatisticsManager.IncrementStatistic(StatisticsManager.numTimesGameBeatenAsBlitzKey, false);
			StatisticsManager.SaveStatistics();
			SaveDataManager.instance.Save();

			Game.Restart();
			Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.TITLE_SCREEN_INDEX); }, 20f));
			Assert.False(GameObject.Find("infinite mode button").GetComponent<TitleScreenInfiniteModeButtonBehavior>().locked);
			Game.Click("infinite mode button");
			Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.SETUP_SCREEN_INDEX); }, 5f));
			Assert.True(StartingGameInfoManager.isInfiniteMode);
		}
		finally
		{
			StartingGameInfoManager.isInfiniteMode = false;
		}
	}
}
