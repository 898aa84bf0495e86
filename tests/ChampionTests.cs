using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	The playable champions, from the program's start: each is chosen on the setup screen (infinite mode, with the debug
//	panel's champion unlock) and the run starts with its prefab and animation controller, which play its own rule:
//	Blitzcrank's grab holds at the poro it catches and stuffs it into his chest, Thresh's hook flies on through it to
//	its full reach and the poro goes into his lantern, Nautilus's anchor catches in his lane and the one above at once
//	and his game over sinks him into the mud, and Urf flips the poro in front of him off its lane with his spatula.
//	A champion still locked is refused.
public class ChampionTests
{
	//	The debug panel unlocks infinite mode (and the champions, if asked) before the title screen sets its buttons
	//	up; the setup screen's champion windows come a few frames after the screen.
	static void ToSetupScreen(bool unlockChampions)
	{
		Game.Start();
		// One frame after start the debug panel's toggles can be clicked, before the title screen
		// sets up its buttons.
		Engine.Frame();
		Game.Click("unlock infinite mode toggle");
		if (unlockChampions)
		{
			Game.Click("unlock champs toggle");
		}
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.TITLE_SCREEN_INDEX); }, 20f));
		Game.Click("infinite mode button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.SETUP_SCREEN_INDEX) && GameObject.Find("piltoverblitz") != null; }, 5f));
		// Waits 0.2 s, since the champion windows come a few frames after the screen.
		Game.RunUntil(delegate { return false; }, 0.2f);
	}

	//	The advance button starts the run; the tutorial (TutorialTests plays it) is marked seen, and the run goes on once the
	//	intro is over and the lanes let their poros go.
	static void StartRun()
	{
		Game.Click("advance button");
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
		// Set once the game screen is loaded and before the intro ends, so the run goes on without
		// the tutorial.
		TutorialSequenceBehavior.instance.hasSeenTutorial = true;
		StartingGameInfoManager.shouldDisplayTutorialAgain = false;
		Assert.True(Game.RunUntil(delegate { return IntroSequencePoroBehavior.instance.enabled; }, 10f));
	}

	static void StartRunAs(string name, Enums.PlayableChampions champion, System.Type controller)
	{
		ToSetupScreen(true);
		Game.Click(name);
		Assert.Equal(champion, ChampionManager.instance.currentChampion);
		StartRun();
		Assert.Equal(name, Player.name);
		Assert.IsType(controller, PlayerAnimationController.instance);
		// The controller must sit on the player object itself, not on a child.
		Assert.Same(Player.gameObject, PlayerAnimationController.instance.gameObject);
	}

	//	The debug panel's switches and the game's mode are static: the next test starts as a new program would.
	static void Relock()
	{
		// Without this reset, these static switches would carry into the next test.
		DebugData.IsInfiniteModeUnlocked = false;
		DebugData.AreChampsUnlocked = false;
		StartingGameInfoManager.isInfiniteMode = false;
	}

	static Transform Player
	{
		get { return ChampionManager.instance.playerTransform; }
	}

	static List<GameObject> Lane(int lane)
	{
		return LaneManager.instance.spawns[lane].laneContents;
	}

	//	Waits for the first poro of the player's lane (lane 3) to come within reach, and returns it.
	static GameObject ComingPoro(float reach)
	{
		Assert.True(Game.RunUntil(delegate
		{
			// Poros that match the camera are not coming at him, so they are skipped.
			return Lane(3).Count > 0 && !Lane(3)[0].GetComponent<RunAwayFromPlayerBehavior>().matchCamera
				&& Lane(3)[0].transform.position.x - Player.position.x < reach;
		}, 10f));
		return Lane(3)[0];
	}

	static void Grab()
	{
		Input.PressKey(KeyCode.Space);
		Engine.Frame();
	}

	[Fact]
	public void BlitzcranksGrabHoldsAtThePoroItCatchesAndStuffsItIntoHisChest()
	{
		try
		{
			StartRunAs("blitzcrank", Enums.PlayableChampions.Blitzcrank, typeof(BlitzcrankAnimationController));
			GameObject poro = ComingPoro(1f);
			Grab();
			Transform grab = Player.Find("grab");
			Assert.True(Game.RunUntil(delegate { return poro.transform.parent == grab; }, 2f));
			Assert.True(grab.GetComponent<GrabExpandBehavior>().hasStartedWaiting);
			// The grab stopped short of its full reach (1.1 × grabLength), by more than 0.1, so it
			// held at the poro.
			Assert.True(grab.position.x < Player.position.x + 1.1f * UpgradeManager.instance.grabLength - 0.1f);

			bool doorOpened = false;
			Assert.True(Game.RunUntil(delegate
			{
				// The door is open only briefly, so each frame is checked and the result kept.
				doorOpened |= PlayerAnimationController.instance.doorState != 0;
				return poro.transform.parent == Player;
			}, 3f));
			Assert.True(doorOpened);
		}
		finally
		{
			Relock();
		}
	}

	[Fact]
	public void ThreshsHookFliesOnThroughWhatItCatchesAndThePoroGoesIntoHisLantern()
	{
		try
		{
			StartRunAs("thresh", Enums.PlayableChampions.Thresh, typeof(ThreshAnimationController));
			GameObject poro = ComingPoro(1f);
			Grab();
			Assert.Equal("grab_wind_up_right_arm", Player.Find("sprites/right arm").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
			Transform grab = Player.Find("grab");
			Assert.True(Game.RunUntil(delegate { return poro.transform.parent == grab; }, 2f));
			float caughtAt = grab.position.x;
			// At the catch Thresh's hook is not yet waiting: it flies on.
			Assert.False(grab.GetComponent<GrabExpandBehavior>().hasStartedWaiting);
			Assert.True(Game.RunUntil(delegate { return grab.GetComponent<GrabExpandBehavior>().hasStartedWaiting; }, 2f));
			// It reached at least 0.1 past where it caught the poro.
			Assert.True(grab.position.x > caughtAt + 0.1f);

			Transform lantern = Player.Find("sprites/lantern");
			bool lanternOpened = false;
			Assert.True(Game.RunUntil(delegate
			{
				// The lantern opens only briefly, so each frame is checked and the result kept.
				lanternOpened |= lantern.GetComponent<tk2dSpriteAnimator>().CurrentClip.name != "lantern_closed";
				return poro.transform.parent == lantern;
			}, 3f));
			Assert.True(lanternOpened);
		}
		finally
		{
			Relock();
		}
	}

	[Fact]
	public void NautilussAnchorCatchesInTwoLanesAndHisGameOverSinksHimIntoTheMud()
	{
		try
		{
			StartRunAs("nautilus", Enums.PlayableChampions.Nautilus, typeof(NautilusAnimationController));
			GameObject poro = ComingPoro(1f);
			// The first poro of lane 2, the lane above his own, is taken before the anchor flies.
			GameObject above = Lane(2)[0];
			Grab();
			// One anchor catches two poros at once, one in each hit box.
			Assert.True(Game.RunUntil(delegate { return PoroManager.instance.numPorosCaught == 2; }, 2f));
			Assert.Equal("lower hit box", poro.transform.parent.name);
			Assert.Equal("upper hit box", above.transform.parent.name);
			Transform bowl = Player.Find("sprites/bowl");
			Assert.True(Game.RunUntil(delegate { return poro.transform.parent == bowl; }, 3f));

			// Nothing more is pressed, and the run must end by itself within 40 s.
			Assert.True(Game.RunUntil(delegate { return EndGameBehavior.instance.gameIsOver; }, 40f));
			tk2dSpriteAnimator body = PlayerAnimationController.instance.bodyAnimator;
			// The sinking clip's name depends on the background's mud colour.
			Assert.True(Game.RunUntil(delegate { return body.CurrentClip.name == "stop_running_" + BackgroundManager.instance.NautilusMudColor(); }, 10f));
			Assert.True(Game.RunUntil(delegate { return body.CurrentClip.name == "stop_running_end"; }, 2f));
			GameObject hole = GameObject.Find("nautilusGameOverHole(Clone)");
			Assert.NotNull(hole);
			Assert.Equal("nautilus-gameover-hole-dark-01", hole.GetComponent<tk2dSprite>().CurrentSprite.name);
			// The hole lies 0.3375 ahead of him, within 0.001.
			Assert.True(Mathf.Abs(hole.transform.position.x - Player.position.x - 0.3375f) < 0.001f);
		}
		finally
		{
			Relock();
		}
	}

	[Fact]
	public void UrfFlipsThePoroInFrontOfHimOffItsLaneWithHisSpatula()
	{
		try
		{
			StartRunAs("urf", Enums.PlayableChampions.Urf, typeof(UrfAnimationController));
			Assert.Equal(Constants.instance.MAX_LIVES, HealthManager.instance.lives);
			// Urf has no grab object; his spatula hits through the right arm.
			Assert.Null(Player.Find("grab"));

			// The spatula reaches only 0.3 ahead, so a closer poro is awaited.
			GameObject poro = ComingPoro(0.3f);
			Grab();
			Transform arm = Player.Find("sprites/right arm");
			Assert.True(Game.RunUntil(delegate { return poro.transform.parent == arm; }, 0.5f));
			// Once flipped, the poro is no longer in its lane's list.
			Assert.DoesNotContain(poro, Lane(3));
			Assert.True(Game.RunUntil(delegate { return poro.transform.parent == null; }, 1f));
			Assert.True(poro.GetComponent<MoveAlongCurveBehavior>().enabled);
			Assert.EndsWith("_fling_toss", poro.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
			Assert.Equal("flip_right_arm", arm.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		}
		finally
		{
			Relock();
		}
	}

	//	Without the debug panel's unlock, Thresh (unlocked by beating story mode as Blitzcrank) is refused: the popup
	//	shows how to unlock him, Blitzcrank stays chosen and the run starts with him.
	[Fact]
	public void ALockedChampionIsRefusedAndTheRunStartsWithTheChosenOne()
	{
		try
		{
			// The champions stay locked here.
			ToSetupScreen(false);
			Game.Click("thresh");
			Assert.Equal(Enums.PlayableChampions.Blitzcrank, ChampionManager.instance.currentChampion);
			Assert.Equal(Enums.PopupType.SetupSelectChampion, PopupManager.instance.currentPopup);
			Assert.NotNull(GameObject.Find("unlock unit"));

			StartRun();
			Assert.Equal("blitzcrank", Player.name);
			Assert.IsType<BlitzcrankAnimationController>(PlayerAnimationController.instance);
		}
		finally
		{
			Relock();
		}
	}
}
