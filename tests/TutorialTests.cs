using UnityEngine;
using Xunit;

//	The tutorial, from the program's start: a first run shows it, its steps (move, bump twice, grab twice) going on as
//	Blitzcrank does them, then "Ready?", "Go!" and the run; it is saved as seen and read back after a restart, so the
//	next run goes without it; a poor run (fewer than 10 poros) asks for it again on the next story run.
public class TutorialTests
{
	static TutorialSequenceBehavior Tutorial
	{
		get { return TutorialSequenceBehavior.instance; }
	}

	static int PlayerLane()
	{
		return LaneManager.instance.ClosestLaneIndexToObject(ChampionManager.instance.playerTransform);
	}

	static float Alpha(string panel)
	{
		// The panels fade: alpha 0 is hidden, 1 is shown.
		return GameObject.Find("Game Screen UI/Touch Control Panel/" + panel + "/tutorial label").GetComponent<UIWidget>().alpha;
	}

	static string ReadyGo()
	{
		return GameObject.Find("Game Screen UI/Touch Control Panel/ready go label").GetComponent<UILabel>().text;
	}

	//	The title's play button and the intro comic, to the game screen.
	static void PlayFromTheTitle()
	{
		Game.Click("play button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.INTRO_COMIC_SCREEN_INDEX); }, 5f));
		// One click for each of the six comic pages; after the sixth, the game screen loads.
		for (int i = 0; i < 6; i++)
		{
			Game.Click("panel");
		}
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
	}

	//	Waits for the poro of Blitzcrank's lane to come within reach, then grabs.
	static void GrabTheComingPoro()
	{
		Assert.True(Game.RunUntil(delegate
		{
			SpawnManager spawn = LaneManager.instance.spawns[PlayerLane()];
			// Grabbing is gated: during the tutorial it stays off until the bumping step is done.
			return spawn.laneContents.Count > 0 && ControlsManager.PlayerCanGrab()
				&& spawn.laneContents[0].transform.position.x - ChampionManager.instance.playerTransform.position.x < 1f;
		}, 10f));
		Input.PressKey(KeyCode.Space);
		Engine.Frame();
	}

	[Fact]
	public void AFirstRunShowsTheTutorialWhoseStepsFollowBlitzcranksMoves()
	{
		Game.ToTitleScreen();
		Assert.False(Tutorial.hasSeenTutorial);
		PlayFromTheTitle();
		Assert.True(Game.RunUntil(delegate { return Tutorial.enabled; }, 10f));
		Assert.False(IntroSequencePoroBehavior.instance.enabled);
		Assert.False(ControlsManager.canGrab);
		Assert.Equal("Use the arrow keys to move", GameObject.Find("Game Screen UI/Touch Control Panel/control scheme pressing hemispheres: left panel/tutorial label/text").GetComponent<UILabel>().text);

		//	Nothing goes on until he moves.
		Engine.RunFrames(180);
		Assert.False(Tutorial.hasShownLeft);
		Input.HoldKey(KeyCode.DownArrow);
		// Lane 4 is the lane that is let go first, so its poros come at him.
		Assert.True(Game.RunUntil(delegate { return PlayerLane() == 4; }, 2f));
		Input.ReleaseKey(KeyCode.DownArrow);
		Assert.True(Game.RunUntil(delegate { return Tutorial.hasShownLeft; }, 2f));
		Assert.True(Game.RunUntil(delegate { return Alpha("control scheme pressing hemispheres: left panel") == 0f && Alpha("middle tutorial panel") == 1f; }, 2f));

		//	Lane 4's poros come at him: running into two of them ends the bumping step and lets him grab.
		Assert.True(Game.RunUntil(delegate { return Tutorial.numBumps == 1; }, 10f));
		// One bump is not enough to end the step.
		Assert.False(Tutorial.hasShownMiddle);
		Assert.True(Game.RunUntil(delegate { return Tutorial.hasShownMiddle; }, 10f));
		Assert.Equal(2, Tutorial.numBumps);
		Assert.True(ControlsManager.canGrab);
		Assert.True(Game.RunUntil(delegate { return Alpha("middle tutorial panel") == 0f && Alpha("right panel") == 1f; }, 2f));

		GrabTheComingPoro();
		Assert.True(Game.RunUntil(delegate { return Tutorial.numGrabs == 1; }, 3f));
		// One grab is not enough either.
		Assert.False(Tutorial.hasShownRight);
		GrabTheComingPoro();
		Assert.True(Game.RunUntil(delegate { return Tutorial.hasShownRight; }, 5f));
		Assert.True(Game.RunUntil(delegate { return Alpha("right panel") == 0f && Alpha("end tutorial panel") == 1f; }, 2f));

		//	The end shows for a while, then "Ready?", "Go!", and the run starts.
		Assert.True(Game.RunUntil(delegate { return ReadyGo() == "Ready?"; }, 5f));
		// Control is given only after "Go!", not at "Ready?".
		Assert.False(IntroSequencePoroBehavior.instance.enabled);
		Assert.True(Game.RunUntil(delegate { return ReadyGo() == "Go!"; }, 3f));
		Assert.True(Game.RunUntil(delegate { return IntroSequencePoroBehavior.instance.enabled; }, 3f));
		Assert.False(Tutorial.enabled);
		Assert.True(Tutorial.hasSeenTutorial);
		Assert.True(SaveDataManager.instance.GetBool(Constants.instance.HAS_SEEN_TUTORIAL_KEY, false));
	}

	//	Seen and saved, the tutorial is read back when the program starts again: the next run (infinite mode, the
	//	debug panel unlocking it) goes straight on.
	[Fact]
	public void TheSavedTutorialIsReadBackAfterARestartAndNotShownAgain()
	{
		try
		{
			Game.ToTitleScreen();
			Tutorial.hasSeenTutorial = true;
			// Saved before the restart, so the restart reads it back from the save.
			SaveDataManager.instance.Save();

			Game.Restart();
			Engine.Frame();
			// Clicked on the preloader, before the title loads.
			Game.Click("unlock infinite mode toggle");
			Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.TITLE_SCREEN_INDEX); }, 20f));
			Assert.True(Tutorial.hasSeenTutorial);

			Game.Click("infinite mode button");
			Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.SETUP_SCREEN_INDEX); }, 5f));
			Game.Click("advance button");
			Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
			// Waits for either one to start, then checks that it was the run and not the tutorial.
			Assert.True(Game.RunUntil(delegate { return IntroSequencePoroBehavior.instance.enabled || Tutorial.enabled; }, 10f));
			Assert.True(IntroSequencePoroBehavior.instance.enabled);
			Assert.False(Tutorial.enabled);
		}
		finally
		{
			DebugData.IsInfiniteModeUnlocked = false;
			// Static, so it would carry into the next test.
			StartingGameInfoManager.isInfiniteMode = false;
		}
	}

	//	A story run on Summoner's Rift that saves fewer than 10 poros asks for the tutorial again: the next run from
	//	the results' shop button shows it, though it was seen.
	[Fact]
	public void APoorRunShowsTheTutorialAgainOnTheNextStoryRun()
	{
		Game.ToTitleScreen();
		PlayFromTheTitle();
		// Set after the game screen loads but before either sequence starts, so this run goes
		// without the tutorial.
		Tutorial.hasSeenTutorial = true;
		Assert.True(Game.RunUntil(delegate { return IntroSequencePoroBehavior.instance.enabled; }, 10f));
		Assert.False(Tutorial.enabled);
		Assert.True(Game.RunUntil(delegate { return PopupManager.instance.currentPopup == Enums.PopupType.GameOver; }, 40f));
		// With no input, few poros are saved.
		Assert.True(PoroManager.instance.numPorosCaught < 10);

		Assert.True(Game.RunUntil(delegate { return GameObject.Find("shop button") != null; }, 5f));
		Game.Click("shop button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.SETUP_SCREEN_INDEX); }, 5f));
		Game.Click("advance button");
		Game.Click("SummonersRift");
		Game.Click("advance button");
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
		Assert.True(Game.RunUntil(delegate { return IntroSequencePoroBehavior.instance.enabled || Tutorial.enabled; }, 10f));
		Assert.True(Tutorial.enabled);
		Assert.True(Tutorial.hasSeenTutorial);
		// The tutorial shows though it was seen, and showing it clears the flag.
		Assert.False(StartingGameInfoManager.shouldDisplayTutorialAgain);
	}
}
