using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	Blitzcrank's rules in a run, from the program's start: his grab reaches only along his own lane, the extra life a
//	cleared row leaves falls into that lane and comes at him to be grabbed, and at game over Baron Nashor runs up
//	behind him and eats him.
public class PlayerTests
{
	//	The title's play button, the intro comic's six pages, then the game screen with the tutorial marked seen
	//	(TutorialTests plays it); returns once the intro is over and the lanes let their poros go.
	static void StartRun()
	{
		Game.ToTitleScreen();
		Game.ToFirstRun();
		Assert.True(Game.RunUntil(delegate { return IntroSequencePoroBehavior.instance.enabled; }, 10f));
	}

	static Transform Player
	{
		get { return ChampionManager.instance.playerTransform; }
	}

	static List<GameObject> Lane(int lane)
	{
		return LaneManager.instance.spawns[lane].laneContents;
	}

	static bool Grabbing()
	{
		Transform grab = Player.Find("grab");
		// The grab counts as in use while it flies out or comes back.
		return grab.GetComponent<GrabExpandBehavior>().enabled || grab.GetComponent<GrabRetractBehavior>().enabled;
	}

	//	Within the grab's reach (it flies 1.1 ahead) and running at him, not bumped back.
	static bool Coming(GameObject poro)
	{
		// The 1 unit bound keeps the poro inside the grab's 1.1 reach.
		return poro.transform.position.x - Player.position.x < 1f && poro.GetComponent<RunAwayFromPlayerBehavior>().enabled
			&& !poro.GetComponent<RunAwayFromPlayerBehavior>().matchCamera;
	}

	[Fact]
	public void TheGrabCatchesOnlyWhatRunsInBlitzcranksLane()
	{
		StartRun();

		//	Lane 4's poro comes first; grabbed at from lane 3, the grab flies over it and comes back empty.
		GameObject poro = Lane(4)[0];
		Assert.True(Game.RunUntil(delegate { return Coming(poro); }, 10f));
		Input.PressKey(KeyCode.Space);
		Engine.Frame();
		Assert.True(Grabbing());
		// The grab must have come back before he moves, or it would still be out.
		Assert.True(Game.RunUntil(delegate { return !Grabbing(); }, 3f));
		Assert.False(poro.GetComponent<PoroCollisionBehavior>().hasStartedSqueeze);
		Assert.Equal(0, PoroManager.instance.numPorosCaught);

		//	Down in its lane, the next grab catches it.
		Input.HoldKey(KeyCode.DownArrow);
		// Six frames of the down arrow move him one lane, as the assert that follows checks.
		Engine.RunFrames(6);
		Input.ReleaseKey(KeyCode.DownArrow);
		Engine.Frame();
		Assert.Equal(4, LaneManager.instance.ClosestLaneIndexToObject(Player));
		Assert.True(Game.RunUntil(delegate { return Coming(poro); }, 10f));
		Input.PressKey(KeyCode.Space);
		Engine.Frame();
		Assert.True(Game.RunUntil(delegate { return poro.GetComponent<PoroCollisionBehavior>().hasStartedSqueeze; }, 1f));
		Assert.Equal(1, PoroManager.instance.numPorosCaught);
	}

	[Fact]
	public void BaronNashorRunsUpAndEatsBlitzcrankAtGameOver()
	{
		StartRun();
		Transform nashor = GameManager.instance.baronNashor.transform;
		// At the start Baron Nashor is more than 3 units behind him.
		Assert.True(Player.position.x - nashor.position.x > 3f);

		//	Up in the top lane he lets the poros by until the lives run out; Blitzcrank stops, Baron Nashor does not.
		Input.HoldKey(KeyCode.UpArrow);
		// Sixty frames of the up arrow take him to the top lane.
		Engine.RunFrames(60);
		Input.ReleaseKey(KeyCode.UpArrow);
		Assert.True(Game.RunUntil(delegate { return EndGameBehavior.instance.gameIsOver; }, 30f));
		Assert.True(Game.RunUntil(delegate { return EndGameBehavior.instance.hasBeenEaten; }, 10f));
		// By the time he is eaten, Baron Nashor has closed to within 0.8 of him.
		Assert.True(nashor.position.x >= Player.position.x - 0.8f);

		//	Once his jaws have closed (the eating clip's start), Blitzcrank is gone from view; he has come to a stop.
		Assert.True(Game.RunUntil(delegate { return !Player.Find("sprites/body").GetComponent<MeshRenderer>().enabled; }, 3f));
		Assert.True(Game.RunUntil(delegate { return SpeedManager.instance.currentSpeed == 0f; }, 3f));
	}

	[Fact]
	public void TheExtraLifeAClearedRowLeavesFallsIntoItsLaneAndComesAtBlitzcrank()
	{
		StartRun();
		//	As after fifty poros caught: the next row cleared leaves an extra life.
		PoroManager.instance.nextLifePoros = Constants.instance.POROS_FOR_EXTRA_LIFE;
		int lane = LaneManager.instance.ClosestLaneIndexToObject(Player);
		GameObject poro = Lane(lane)[0];
		Assert.True(Game.RunUntil(delegate { return Coming(poro); }, 10f));
		Input.PressKey(KeyCode.Space);
		Engine.Frame();
		Assert.True(Game.RunUntil(delegate { return GameObject.Find("extraLifePickup(Clone)") != null; }, 3f));
		GameObject pickup = GameObject.Find("extraLifePickup(Clone)");

		//	It falls (untouchable) into the row's lane ahead of Blitzcrank, then runs along it at him, to be grabbed.
		Assert.False(pickup.GetComponent<BoxCollider>().enabled);
		Assert.True(Game.RunUntil(delegate { return pickup.GetComponent<MoveToLaneBehavior>().enabled; }, 3f));
		Assert.True(pickup.GetComponent<BoxCollider>().enabled);
		// The comparison is made to 3 decimal places.
		Assert.Equal(LaneManager.instance.lanes[lane].transform.position.y, pickup.transform.position.y, 3);
		float ahead = pickup.transform.position.x - Player.position.x;
		Assert.True(ahead > 1f);
		Engine.RunFrames(60);
		// It must be at least 0.1 closer after 60 frames, which shows it is moving toward him.
		Assert.True(pickup.transform.position.x - Player.position.x < ahead - 0.1f);
		// This tests the layer's bit in the mask. For example, layer 8 is 1 << 8 = 256.
		Assert.True((Constants.instance.GRABBABLE_LAYER.value & 1 << pickup.layer) != 0);
	}
}
