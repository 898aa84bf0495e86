using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	The run, from the program's start: the lanes send poros, the arrows move Blitzcrank from lane to lane, a grab
//	catches poros for gold, running into them bumps them, poros that get past him cost lives, and the run ends in the
//	game over popup with the results, the gold and the high score kept after the program restarts.
public class RunTests
{
	//	The first run of a new save: the title's play button, the six pages of the intro comic, then the game screen.
	//	The tutorial (TutorialTests plays it) is marked seen once the screen is there, so the run goes on as for a player
	//	who has done it; the run waits until Blitzcrank has control (the intro is over).
	static void StartRun()
	{
		Game.ToTitleScreen();
		Game.ToFirstRun();
		Assert.True(Game.RunUntil(delegate { return IntroSequencePoroBehavior.instance.enabled; }, 10f));
	}


	/// <summary>
	/// Read through the manager on every use, so it follows whichever player transform is current
	/// after a screen reload.
	/// </summary>
	static Transform Player
	{
		get { return ChampionManager.instance.playerTransform; }
	}

	static int PlayerLane()
	{
		// Closest lane, so during a move the index flips halfway between two lanes, before the
		// move is over.
		return LaneManager.instance.ClosestLaneIndexToObject(Player);
	}

	static List<GameObject> Lane(int lane)
	{
		// The spawn's live list, which the tests treat as front first: index 0 is the poro nearest
		// Blitzcrank.
		return LaneManager.instance.spawns[lane].laneContents;
	}

	static void Hold(KeyCode key, float seconds)
	{
		Input.HoldKey(key);
		// The cast rounds down, so any part of a step is dropped, and a hold shorter than one step
		// runs no frames while the key is down.
		Engine.RunFrames((int)(seconds / Engine.FrameStep));
		Input.ReleaseKey(key);
		// One frame after the release, so the release is seen before the caller checks the lane.
		Engine.Frame();
	}

	//	Moves Blitzcrank to the lane, waits for its poro to come within reach, then grabs.
	static void GrabTheComingPoro(int lane)
	{
		// A lower index is higher on screen: Up takes lane 3 to 2. The key is unused when he is
		// already in the lane.
		KeyCode key = lane < PlayerLane() ? KeyCode.UpArrow : KeyCode.DownArrow;
		if (lane != PlayerLane())
		{
			Input.HoldKey(key);
			Assert.True(Game.RunUntil(delegate { return PlayerLane() == lane; }, 2f));
			Input.ReleaseKey(key);
			Engine.Frame();
		}
		Assert.True(Game.RunUntil(delegate
		{
			// A poro that has stopped matching the camera has been let go and is coming at him.
			// Only the front poro is checked, within 1 unit ahead of him.
			return Lane(lane).Count > 0 && !Lane(lane)[0].GetComponent<RunAwayFromPlayerBehavior>().matchCamera
				&& Lane(lane)[0].transform.position.x - Player.position.x < 1f;
		}, 10f));
		Input.PressKey(KeyCode.Space);
		Engine.Frame();
	}

	[Fact]
	public void TheLanesSendPorosThatRunAtBlitzcrank()
	{
		StartRun();
		Assert.Null(GameObject.Find("game over popup"));
		// The spawn list has a slot on each side of the play lanes (1 to NUM_LANES), and those
		// slots stay empty.
		Assert.Empty(Lane(0));
		Assert.Empty(Lane(6));
		for (int i = 1; i <= Constants.instance.NUM_LANES; i++)
		{
			Assert.NotEmpty(Lane(i));
			Assert.Equal("poro(Clone)", Lane(i)[0].name);
			// Exact equality: a poro is placed exactly on its lane's height.
			Assert.Equal(LaneManager.instance.lanes[i].transform.position.y, Lane(i)[0].transform.position.y);
		}

		//	Lane 4 is let go first: its poro comes at Blitzcrank, running slower than the camera.
		Transform poro = Lane(4)[0].transform;
		Transform camera = Camera.main.transform;
		Assert.True(Game.RunUntil(delegate { return !poro.GetComponent<RunAwayFromPlayerBehavior>().matchCamera; }, 5f));
		float ahead = poro.position.x - camera.position.x;
		Engine.RunFrames(30);
		// Over 30 frames it falls more than 0.3 units behind the camera, so it runs slower than
		// the camera.
		Assert.True(poro.position.x - camera.position.x < ahead - 0.3f);
		Assert.True(camera.position.x - Player.position.x > 0.5f);
	}

	[Fact]
	public void TheArrowsMoveBlitzcrankFromLaneToLaneWithinTheTopAndBottomLanes()
	{
		StartRun();
		// A run starts in the middle lane. Holding an arrow for longer than the move takes stops
		// at lane 1 or lane 5, within a float tolerance.
		Assert.Equal(3, PlayerLane());
		Hold(KeyCode.UpArrow, 0.1f);
		Assert.Equal(2, PlayerLane());
		Hold(KeyCode.UpArrow, 1f);
		Assert.Equal(1, PlayerLane());
		Assert.True(Player.position.y <= LaneManager.instance.lanes[1].transform.position.y + 0.001f);
		Hold(KeyCode.DownArrow, 2f);
		Assert.Equal(5, PlayerLane());
		Assert.True(Player.position.y >= LaneManager.instance.lanes[5].transform.position.y - 0.001f);
	}

	[Fact]
	public void AGrabCatchesThePoroForGoldAndClearsTheRow()
	{
		StartRun();
		GrabTheComingPoro(3);
		// The catch counts when the grab lands; the gold comes later, once the poro is pulled in.
		Assert.True(Game.RunUntil(delegate { return PoroManager.instance.numPorosCaught == 1; }, 3f));

		//	Pulled in, the poro pays its gold; its row is cleared and the lane sends the next.
		Assert.True(Game.RunUntil(delegate { return CurrencyManager.instance.currentGold > 0; }, 2f));
		// The run starts from a new save, so the gold earned is the whole total.
		Assert.Equal(CurrencyManager.instance.currentGold, CurrencyManager.instance.totalGold);
		// For a moment the lane is empty, between the cleared row and the next row sent.
		Assert.True(Game.RunUntil(delegate { return LaneManager.instance.numRowsCleared == 1 && Lane(3).Count == 0; }, 3f));
		Assert.True(Game.RunUntil(delegate { return Lane(3).Count > 0; }, 5f));
		Assert.True(Game.RunUntil(delegate
		{
			// The label counts up to the gold, so it is waited for. ToString has no separators, so
			// this match holds only below 1,000 gold.
			return GameObject.Find("Game Screen UI/ui bar/gold").GetComponent<UILabel>().text == CurrencyManager.instance.currentGold.ToString();
		}, 3f));
	}

	//	A row's single poro caught clears the row for a row-clear bonus; so too in the last row of the lane's list, after
	//	which the lane sends rows of two.
	[Fact]
	public void TheSinglePoroOfTheListsLastRowCaughtCountsARowClearBonus()
	{
		StartRun();
		//	Lane 4 is let go first: Blitzcrank steps down into it and catches its poro.
		Hold(KeyCode.DownArrow, 0.1f);
		SpawnManager spawn = LaneManager.instance.spawns[4];
		GrabTheComingPoro(4);
		Assert.True(Game.RunUntil(delegate { return LaneManager.instance.numRowClearBonuses == 1; }, 3f));

		//	The lane's next row is the last of its list.
		spawn.cycleLocation = spawn.currentTypes.Length - 1;
		Assert.True(Game.RunUntil(delegate { return Lane(4).Count == 0; }, 5f));

		GrabTheComingPoro(4);
		Assert.Equal(Enums.PoroPattern.Two, spawn.patterns[0]);
		Assert.True(Game.RunUntil(delegate { return PoroManager.instance.numPorosCaught == 2; }, 3f));
		// Another 60 frames, so that any extra bonus would have been counted by now; there must be
		// exactly 2.
		Engine.RunFrames(60);
		Assert.Equal(2, LaneManager.instance.numRowClearBonuses);
	}

	//	The gold counter counts up from the number it shows, written with thousands separators: it goes past 1,000.
	[Fact]
	public void TheGoldCounterCountsPastAThousandToTheRealGold()
	{
		StartRun();
		// Set behind the label's back: it counts up from what it shows, and 6 s are allowed for
		// the count.
		CurrencyManager.instance.currentGold = 1100;
		UILabel label = GameObject.Find("Game Screen UI/ui bar/gold").GetComponent<UILabel>();
		Assert.True(Game.RunUntil(delegate { return label.text == "1,100"; }, 6f));
	}

	[Fact]
	public void RunningIntoAPoroBumpsItAhead()
	{
		StartRun();
		Transform poro = Lane(3)[0].transform;
		// No input: the lane 3 poro runs into him where he stands.
		Assert.True(Game.RunUntil(delegate { return PoroManager.instance.numRowsBumped == 1; }, 10f));
		Engine.RunFrames(30);
		Assert.Equal(0, PoroManager.instance.numPorosCaught);
		Assert.Contains(poro.gameObject, Lane(3));
		Assert.True(poro.position.x > Player.position.x + 0.5f);
	}

	[Fact]
	public void EachPoroThatGetsPastBlitzcrankCostsALife()
	{
		StartRun();
		Assert.Equal(Constants.instance.STARTING_LIVES, HealthManager.instance.lives);
		// A second of Up takes him to lane 1, out of lane 4, so lane 4's poro gets past.
		Hold(KeyCode.UpArrow, 1f);
		GameObject first = Lane(4)[0];
		Assert.True(Game.RunUntil(delegate { return HealthManager.instance.lives < Constants.instance.STARTING_LIVES; }, 10f));
		// Exactly one life for one poro.
		Assert.Equal(Constants.instance.STARTING_LIVES - 1, HealthManager.instance.lives);
		Assert.DoesNotContain(first, Lane(4));
		// Taken out of the lane and made inactive; the reference still reads.
		Assert.False(first.activeSelf);
		Assert.False(EndGameBehavior.instance.gameIsOver);

		// With no more input, the poros that pass take the rest of the lives.
		Assert.True(Game.RunUntil(delegate { return HealthManager.instance.lives == 0; }, 20f));
		Assert.True(EndGameBehavior.instance.gameIsOver);
	}

	[Fact]
	public void TheGameOverShowsTheResultsAndTheGoldIsKeptAfterARestart()
	{
		StartRun();
		GrabTheComingPoro(3);
		Assert.True(Game.RunUntil(delegate { return CurrencyManager.instance.currentGold > 0; }, 5f));
		int gold = CurrencyManager.instance.currentGold;

		// No input after the grab: lives run out. Game over stops the speed at 0.
		Assert.True(Game.RunUntil(delegate { return PopupManager.instance.currentPopup == Enums.PopupType.GameOver; }, 40f));
		Assert.Equal(0, HealthManager.instance.lives);
		Assert.Equal(0f, SpeedManager.instance.currentSpeed);
		GameObject results = GameObject.Find("Game Screen UI/game over popup/results panel");
		Assert.NotNull(results);
		// The results count up, so they are read only once every tally has been disabled.
		Assert.True(Game.RunUntil(delegate
		{
			foreach (TallyTextBehavior tally in results.GetComponentsInChildren<TallyTextBehavior>())
			{
				if (tally.enabled)
				{
					return false;
				}
			}
			return true;
		}, 5f));
		// One poro saved, the one grab.
		Assert.Equal("1", results.transform.Find("poros saved area/poros").GetComponent<UILabel>().text);
		Assert.Equal("+" + gold + " gold", results.transform.Find("score area/gold collected/number").GetComponent<UILabel>().text);
		Assert.Equal(gold.ToString(), results.transform.Find("score area/current gold/label").GetComponent<UILabel>().text);
		Assert.Equal(gold.ToString(), results.transform.Find("top bar/total gold/label").GetComponent<UILabel>().text);
		Assert.True(GameObject.Find("Game Screen UI/game over popup/poro panel").transform.childCount > 3);

		// The total is read back from the save: it is checked one frame after the title screen is
		// reached.
		Game.Restart();
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.TITLE_SCREEN_INDEX); }, 20f));
		Engine.Frame();
		Assert.Equal(gold, CurrencyManager.instance.totalGold);
	}

	//	The results' pile holds one poro for each poro saved, dropped as the poros saved are tallied.
	[Fact]
	public void ThePileShowsAsManyPorosAsWereSaved()
	{
		StartRun();
		GrabTheComingPoro(3);
		Assert.True(Game.RunUntil(delegate { return PopupManager.instance.currentPopup == Enums.PopupType.GameOver; }, 40f));
		ResultsScreenPoroPileShadowBehavior pile = GameObject.Find("Game Screen UI/game over popup/poro panel/pileShadow").GetComponent<ResultsScreenPoroPileShadowBehavior>();
		Engine.RunFrames(60);
		// The pile is compared only after 60 frames, which gives it time to drop.
		Assert.Equal(1, PoroManager.instance.numPorosCaught);
		Assert.Single(pile.poros);
	}

	//	After a game over, the results' shop button leads to the setup screen, whose play button starts the next run
	//	afresh: the poros pooled in the last run are not the ones of the new screen.
	[Fact]
	public void TheSetupScreensPlayButtonStartsTheNextRunAfresh()
	{
		StartRun();
		Assert.True(Game.RunUntil(delegate { return PopupManager.instance.currentPopup == Enums.PopupType.GameOver; }, 40f));
		Game.Click("shop button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.SETUP_SCREEN_INDEX); }, 5f));
		Game.Click("advance button");
		Game.Click("SummonersRift");
		Game.Click("advance button");
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
		Assert.Equal(Enums.PopupType.None, PopupManager.instance.currentPopup);
		// The run that just ended saved no poros, fewer than the 10 that ask for the tutorial
		// again; clearing the flag lets this run go straight to play.
		StartingGameInfoManager.shouldDisplayTutorialAgain = false;
		Assert.True(Game.RunUntil(delegate { return IntroSequencePoroBehavior.instance.enabled; }, 10f));

		Assert.Equal(Constants.instance.STARTING_LIVES, HealthManager.instance.lives);
		Assert.False(EndGameBehavior.instance.gameIsOver);
		for (int i = 1; i <= Constants.instance.NUM_LANES; i++)
		{
			Assert.NotEmpty(Lane(i));
		}
		GrabTheComingPoro(3);
		// The catch counts from 0 again on the new screen.
		Assert.True(Game.RunUntil(delegate { return PoroManager.instance.numPorosCaught == 1; }, 3f));
	}

	//	Infinite mode, from the setup screen's play button: the high score (poros saved) is kept, and a poorer run
	//	after a restart does not lower it.
	[Fact]
	public void TheHighScoreIsKeptAndNotLoweredByAPoorerRunAfterARestart()
	{
		// Started from the preloader, so the infinite mode toggle can be clicked before the title.
		// The debug flag is static, hence the reset in finally.
		Game.Start();
		try
		{
			PlayInfiniteRun(2);
			// Saved under the key; 0 when nothing was ever saved.
			Assert.Equal(2, PlayerPrefs.GetInt(Constants.instance.HIGH_SCORE_KEY, 0));

			Game.Restart();
			PlayInfiniteRun(1);
			// The run of 1 leaves both the kept score and the saved one at 2.
			Assert.Equal(2, PoroManager.instance.highScore);
			Assert.Equal(2, PlayerPrefs.GetInt(Constants.instance.HIGH_SCORE_KEY, 0));
		}
		finally
		{
			DebugData.IsInfiniteModeUnlocked = false;
		}
	}

	static void PlayInfiniteRun(int porosToCatch)
	{
		Engine.Frame();
		// The flag is static and survives Game.Restart, so it is checked before clicking.
		if (!DebugData.IsInfiniteModeUnlocked)
		{
			Game.Click("unlock infinite mode toggle");
		}
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.TITLE_SCREEN_INDEX); }, 20f));
		Game.Click("infinite mode button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.SETUP_SCREEN_INDEX); }, 5f));
		Game.Click("advance button");
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
		Assert.True(GameManager.instance.isInfiniteMode);
		// Both set, so the tutorial does not stop the run.
		TutorialSequenceBehavior.instance.hasSeenTutorial = true;
		StartingGameInfoManager.shouldDisplayTutorialAgain = false;
		Assert.True(Game.RunUntil(delegate { return IntroSequencePoroBehavior.instance.enabled; }, 10f));
		//	The lanes are let go one after the other: lane 4 first, then 2, then 3.
		int[] lanes = { 4, 3 };
		for (int i = 1; i <= porosToCatch; i++)
		{
			GrabTheComingPoro(lanes[i - 1]);
			// The delegate reads i while this iteration runs, so it waits for the current count.
			Assert.True(Game.RunUntil(delegate { return PoroManager.instance.numPorosCaught == i; }, 3f));
		}
		// Out of lane 3, so the rest pass and the lives run out.
		Hold(KeyCode.UpArrow, 1f);
		Assert.True(Game.RunUntil(delegate { return PopupManager.instance.currentPopup == Enums.PopupType.GameOver; }, 40f));
		// No catches after the last grab.
		Assert.Equal(porosToCatch, PoroManager.instance.numPorosCaught);
	}
}
