using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	The special poros, the minions, the obstacles and the pickups, each in a run from the program's start: the area
//	chosen (as the setup screen's map sets it) sends its kinds down the lanes as its LevelInfo says, and Blitzcrank,
//	played as a player would (the arrows, the space bar), meets each kind; what it does to the gold, the lives and to
//	Blitzcrank (stunned, slowed) is what its scripts say.
public class PoroKindsTests
{
	/// <summary>
	/// Each test runs on a new instance under xUnit, so this list starts empty for every run and
	/// holds the names of the events listened for below, in the order they fired.
	/// </summary>
	List<string> heard = new List<string>();

	bool Hear(IEvent e)
	{
		heard.Add(e.GetName());
		return true;
	}

	//	The first run of a new save, in the area the map would have chosen: the title's play button, the intro comic,
	//	the game screen; the tutorial is marked seen (TutorialTests plays it), and the run waits until Blitzcrank has control.
	void StartRunIn(Enums.BackgroundAreas area)
	{
		StartRunIn(area, false);
	}

	//	With the boss summoned at once (the setup screen's map with the debug panel's "skip to boss"): the area's boss.
	void StartRunIn(Enums.BackgroundAreas area, bool summonBoss)
	{
		Game.ToTitleScreen();
		Game.Click("play button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.INTRO_COMIC_SCREEN_INDEX); }, 5f));
		StartingGameInfoManager.startingBackground = area;
		// This relies on the boss enum following the area enum one value further on: an area of
		// value 2 gives the boss of value 3.
		StartingGameInfoManager.startingNextBoss = (Enums.BossType)((int)area + 1);
		StartingGameInfoManager.startingSummonBoss = summonBoss;
		// Each click on the panel moves the intro comic on; the loop clicks as many times as it
		// takes to reach the game screen.
		for (int i = 0; i < 6; i++)
		{
			Game.Click("panel");
		}
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
		// These are set only once the game screen has loaded, so the tutorial does not start for
		// this run.
		TutorialSequenceBehavior.instance.hasSeenTutorial = true;
		StartingGameInfoManager.shouldDisplayTutorialAgain = false;
		// With the boss summoned, the run is ready once the boss has health; otherwise it is ready
		// once the intro poro's behavior is enabled.
		Assert.True(Game.RunUntil(delegate { return summonBoss ? BossManager.instance.bossHealth > 0 : IntroSequencePoroBehavior.instance.enabled; }, 15f));
		// The listeners are added only after the wait, so events fired during the intro are not
		// heard.
		string[] events = { "ArmorBumpedOffEvent", "IceBumpedOffEvent", "IceRemovedEvent", "GhostPoroCaughtInGhostFormEvent",
			"PirateGoldCollectedEvent", "PlayerHitFireEvent", "PlayerHitPoisonEvent", "PlayerPunchedBarrierEvent", "PoroCaughtEvent",
			"PoroBumpedEvent", "PowerupBumpedEvent", "MinionPunchedEvent", "PoroTeleportedEvent" };
		foreach (string e in events)
		{
			EventManager.instance.AddListener(this, e, Hear);
		}
	}

	static Transform Player
	{
		get { return ChampionManager.instance.playerTransform; }
	}

	static int PlayerLane()
	{
		return LaneManager.instance.ClosestLaneIndexToObject(Player);
	}

	static float LaneY(int lane)
	{
		return LaneManager.instance.lanes[lane].transform.position.y;
	}

	//	Blitzcrank stands in the lane, near enough its middle for his grab to meet what runs in it.
	static bool InLane(int lane)
	{
		// This tolerance is twice the one ArrowTo stops at (0.015). A player who lets go of the
		// arrow as soon as ArrowTo gives none is then always counted as in the lane.
		return Mathf.Abs(Player.position.y - LaneY(lane)) < 0.03f;
	}

	//	The arrow to hold to go to the lane's middle (none when there).
	static KeyCode ArrowTo(int lane)
	{
		float dy = LaneY(lane) - Player.position.y;
		if (Mathf.Abs(dy) < 0.015f)
		{
			return KeyCode.None;
		}
		return dy > 0f ? KeyCode.UpArrow : KeyCode.DownArrow;
	}

	static float Ahead(GameObject obj)
	{
		return obj.transform.position.x - Player.position.x;
	}

	static int LaneOf(GameObject obj)
	{
		MoveToLaneBehavior move = obj.GetComponent<MoveToLaneBehavior>();
		// For an object changing lanes, this is the lane it is moving to, not the one it is
		// nearest.
		return move != null ? move.currentLane : LaneManager.instance.ClosestLaneIndexToObject(obj.transform);
	}

	static bool IsKind(GameObject obj, Enums.SpecialPoroType type)
	{
		IAmPoroBehavior poro = obj.GetComponent<IAmPoroBehavior>();
		// Only a poro with no parent counts, so one already held by something else is never
		// picked.
		return poro != null && poro.poroType == type && obj.transform.parent == null;
	}

	//	The objects in the lanes, the nearest first.
	static List<GameObject> InLanes()
	{
		List<GameObject> all = new List<GameObject>();
		// Lanes are numbered from 1 to NUM_LANES; spawns[0] is not read.
		for (int i = 1; i <= Constants.instance.NUM_LANES; i++)
		{
			all.AddRange(LaneManager.instance.spawns[i].laneContents);
		}
		// The sort is by signed distance ahead, so what is already behind him (negative) comes
		// before what is ahead.
		all.Sort(delegate(GameObject a, GameObject b) { return Ahead(a).CompareTo(Ahead(b)); });
		return all;
	}

	//	A player who stands in the way of what comes at him and grabs it, one lane at a time: he leaves alone the
	//	object the test waits for (spare), goes for the one it wants him to take (goal), and does not grab what a grab
	//	cannot take (a poro behind a barrier, a ghost, a poro on fire).
	KeyCode held = KeyCode.None;
	GameObject spare;
	GameObject goal;

	//	What comes at him in a lane and would cost a life if it got past: he stands in its way (it is bumped back).
	bool Coming(GameObject obj)
	{
		// Whatever is less than 0.1 ahead, already at or behind him, is no longer stood against;
		// the spared object is never targeted.
		return obj != spare && obj.layer == 8 && obj.transform.parent == null && Ahead(obj) > 0.1f;
	}

	//	What a grab takes (not a poro behind a barrier, a ghost, a poro on fire).
	static bool Grabbable(GameObject obj)
	{
		PoroCollisionBehavior poro = obj.GetComponent<PoroCollisionBehavior>();
		if (poro != null)
		{
			// A ghost counts as grabbable only while it is being bumped; a poro that matches the
			// camera is never grabbable.
			return !poro.barrier.isActive && !(poro.fire.enabled && poro.fire.isOn) && !poro.run.matchCamera
				&& (poro.iAmPoro.poroType != Enums.SpecialPoroType.Ghost || poro.bump.enabled);
		}
		// What has no poro collision (a coin, a pickup, an obstacle) is always taken as grabbable.
		return true;
	}

	void Hold(KeyCode key)
	{
		// The input changes only when the key does, so a held arrow is not pressed again each
		// frame. The old key is released before the new one is held, so both arrows are never down
		// at once.
		if (key != held)
		{
			if (held != KeyCode.None)
			{
				Input.ReleaseKey(held);
			}
			if (key != KeyCode.None)
			{
				Input.HoldKey(key);
			}
			held = key;
		}
	}

	void PlayFrame()
	{
		List<GameObject> targets = InLanes();
		List<GameObject> coming = new List<GameObject>();
		foreach (GameObject obj in targets)
		{
			if (Coming(obj))
			{
				coming.Add(obj);
			}
		}
		// The goal is added even when Coming leaves it out (another layer, or spared), and the
		// list is sorted again so it takes its place by distance.
		if (goal != null && goal.activeSelf && goal.transform.parent == null && Ahead(goal) > 0.1f)
		{
			coming.Add(goal);
			coming.Sort(delegate(GameObject a, GameObject b) { return Ahead(a).CompareTo(Ahead(b)); });
		}
		//	Be in the lane of what comes first (what runs into him is bumped back, not lost); grab it when nothing else
		//	comes before the grab is back.
		GameObject target = coming.Count > 0 ? coming[0] : null;
		Hold(target != null ? ArrowTo(LaneOf(target)) : KeyCode.None);
		// The grab waits for the next object, too, so a second one does not get through while the
		// grab is still out. With the target 0.5 ahead and the next one 0.6 ahead in another lane,
		// he does not grab. If that next one were 0.8 ahead, or in the same lane, he would.
		if (target != null && Grabbable(target) && ControlsManager.PlayerCanGrab() && InLane(LaneOf(target)) && Ahead(target) < 0.9f
			&& (coming.Count < 2 || Ahead(coming[1]) > 0.7f || LaneOf(coming[1]) == LaneOf(target)))
		{
			Input.PressKey(KeyCode.Space);
		}
		Engine.Frame();
	}

	//	Plays until the condition holds; false if it did not within the given seconds.
	bool PlayUntil(Func<bool> condition, float seconds)
	{
		// The number of frames is seconds over the frame step: 2 s at a step of 1/60 s is 120
		// frames.
		for (int i = 0; i < seconds / Engine.FrameStep; i++)
		{
			if (condition())
			{
				// The arrow is let go on every way out, so no key stays held into the next step of
				// the test.
				Hold(KeyCode.None);
				return true;
			}
			PlayFrame();
		}
		Hold(KeyCode.None);
		// One last check after the final frame, so a condition met on that frame still counts.
		return condition();
	}

	//	Plays until a lane holds an object the test wants, and returns it (the player then leaves it alone).
	GameObject PlayUntilALaneHolds(Func<GameObject, bool> wanted, float seconds)
	{
		GameObject found = null;
		Assert.True(PlayUntil(delegate
		{
			foreach (GameObject obj in InLanes())
			{
				if (wanted(obj))
				{
					found = obj;
					return true;
				}
			}
			return false;
		}, seconds));
		// From here on, the found object is spared and no longer stood against. It replaces
		// whatever was spared before.
		spare = found;
		return found;
	}

	//	Goes to the object's lane (playing the other lanes until it comes near), and waits there until it is within reach.
	void MeetInItsLane(GameObject obj, float reach)
	{
		MeetInItsLane(obj, reach, 0.6f);
	}

	void MeetInItsLane(GameObject obj, float reach, float lead)
	{
		// He plays the other lanes until the object is within reach plus lead: with a reach of 0.8
		// and the 0.6 default, he leaves for its lane at 1.4 ahead.
		Assert.True(PlayUntil(delegate { return Ahead(obj) < reach + lead; }, 15f));
		int lane = LaneOf(obj);
		Assert.True(Game.RunUntil(delegate
		{
			Hold(ArrowTo(lane));
			// A held key of none means he is within 0.015 of the lane's middle, and InLane
			// confirms it.
			return held == KeyCode.None && InLane(lane);
		}, 2f));
		// This wait runs frames without PlayFrame, so he stands still and grabs nothing while the
		// object comes on.
		Assert.True(Game.RunUntil(delegate { return Ahead(obj) < reach; }, 5f));
	}

	static void Grab()
	{
		Input.PressKey(KeyCode.Space);
		Engine.Frame();
	}

	static T OnPlayer<T>() where T : Component
	{
		return ChampionManager.instance.player.GetComponent<T>();
	}

	//	Bilgewater sends pirate poros: running into one knocks coins out of its bag into the lanes ahead, and a coin
	//	run into or grabbed is a gold piece.
	[Fact]
	public void APiratePoroBumpedDropsCoinsThatAreWorthGold()
	{
		StartRunIn(Enums.BackgroundAreas.Bilgewater);
		GameObject pirate = PlayUntilALaneHolds(delegate(GameObject o) { return IsKind(o, Enums.SpecialPoroType.Pirate); }, 30f);
		PiratePoroBehavior bag = pirate.GetComponent<PiratePoroBehavior>();
		Assert.True(bag.enabled);

		MeetInItsLane(pirate, 0.5f);
		// MeetInItsLane only stands in the way, so this hit comes from the pirate running into
		// him, not from a grab.
		Assert.True(Game.RunUntil(delegate { return bag.currentHits == 1; }, 3f));
		Assert.Contains("PoroBumpedEvent", heard);
		Assert.Equal(bag.numCoinsPerHit, bag.totalCoinsSpawned);

		//	Its first coin lands in its lane, ahead; Blitzcrank picks it up.
		GameObject coin = GameObject.Find("pirateCoin(Clone)");
		Assert.NotNull(coin);
		Assert.Same(pirate, IAmPoroBehavior.FindPoroWithID(coin.GetComponent<PirateGoldIDBehavior>().pirateID));
		int gold = CurrencyManager.instance.currentGold;
		// As the goal, the coin is steered to and grabbed by PlayFrame even when other things come
		// first.
		goal = coin;
		Assert.True(PlayUntil(delegate { return !coin.activeSelf; }, 10f));
		Assert.Contains("PirateGoldCollectedEvent", heard);
		// This is at least, not equal, since poros caught while playing for the coin add gold too.
		Assert.True(CurrencyManager.instance.currentGold >= gold + Constants.instance.PIRATE_COIN_GOLD);
	}

	//	Waits until Blitzcrank can grab again and the object is within the grab's reach in his lane, then grabs.
	static void GrabWhenInReach(GameObject obj)
	{
		// This reach, 0.8, is shorter than PlayFrame's 0.9, to leave a margin so the grab meets
		// the object.
		Assert.True(Game.RunUntil(delegate { return ControlsManager.PlayerCanGrab() && Ahead(obj) < 0.8f && InLane(LaneOf(obj)); }, 6f));
		Grab();
	}

	//	Plays the other lanes until the object, bumped away, comes back within reach; then grabs it.
	void GrabWhenItComesBack(GameObject obj)
	{
		// The object is spared while it is being bumped away, so PlayFrame does not chase it;
		// whatever was spared before is put back at the end.
		GameObject was = spare;
		spare = obj;
		Assert.True(PlayUntil(delegate { return !Poro(obj).bump.enabled && Ahead(obj) < 1.3f; }, 15f));
		MeetInItsLane(obj, 0.8f);
		GrabWhenInReach(obj);
		spare = was;
	}

	static PoroCollisionBehavior Poro(GameObject obj)
	{
		return obj.GetComponent<PoroCollisionBehavior>();
	}

	//	The Freljord's armored poros come frozen in ice: a grab breaks the ice and leaves the poro, the next grab
	//	catches it for its gold.
	[Fact]
	public void AnArmoredPorosIceBreaksUnderTheFirstGrabAndTheNextCatchesIt()
	{
		StartRunIn(Enums.BackgroundAreas.Freljord);
		GameObject poro = PlayUntilALaneHolds(delegate(GameObject o) { return IsKind(o, Enums.SpecialPoroType.Armor); }, 30f);
		IcePoroBehavior ice = poro.GetComponent<IcePoroBehavior>();
		Assert.True(ice.enabled);
		Assert.NotNull(ice.ice);

		MeetInItsLane(poro, 0.8f);
		GrabWhenInReach(poro);
		Assert.True(Game.RunUntil(delegate { return heard.Contains("IceRemovedEvent"); }, 2f));
		Assert.True(ice.iceIsDestroyed);
		// The first grab only breaks the ice; the catch has not started.
		Assert.False(Poro(poro).hasStartedSqueeze);

		int gold = CurrencyManager.instance.currentGold;
		GrabWhenInReach(poro);
		Assert.True(Game.RunUntil(delegate { return Poro(poro).hasStartedSqueeze; }, 2f));
		Assert.True(Game.RunUntil(delegate { return CurrencyManager.instance.currentGold >= gold + Constants.instance.ARMORED_GOLD; }, 4f));
	}

	//	The Void's war mages wear armor: running into one knocks it off, and a grab then catches it.
	[Fact]
	public void AWarMagesArmorIsKnockedOffByRunningIntoIt()
	{
		StartRunIn(Enums.BackgroundAreas.Void);
		GameObject mage = PlayUntilALaneHolds(delegate(GameObject o) { return IsKind(o, Enums.SpecialPoroType.WarMage); }, 30f);
		ArmoredPoroBehavior armor = mage.GetComponent<ArmoredPoroBehavior>();
		Assert.True(armor.enabled);
		Assert.NotNull(armor.topArmor);

		MeetInItsLane(mage, 0.6f);
		Assert.True(Game.RunUntil(delegate { return heard.Contains("ArmorBumpedOffEvent"); }, 3f));
		Assert.Null(armor.topArmor);
		Assert.True(Poro(mage).bump.enabled);

		int gold = CurrencyManager.instance.currentGold;
		GrabWhenItComesBack(mage);
		Assert.True(Game.RunUntil(delegate { return CurrencyManager.instance.currentGold >= gold + Constants.instance.WAR_MAGE_GOLD; }, 4f));
	}

	//	The Glade's mage poros put barriers on other poros: a grab meets the barrier, is punched back and catches
	//	nothing; caught, the mage takes its barriers away.
	[Fact]
	public void AMagePoroShieldsPorosWithBarriersUntilItIsCaught()
	{
		StartRunIn(Enums.BackgroundAreas.Glade);
		GameObject mage = PlayUntilALaneHolds(delegate(GameObject o) { return IsKind(o, Enums.SpecialPoroType.Mage); }, 30f);
		MagePoroBehavior beams = mage.GetComponent<MagePoroBehavior>();
		// This search makes the shielded poro the spared one, so the mage is no longer spared.
		GameObject shielded = PlayUntilALaneHolds(delegate(GameObject o) { return Poro(o) != null && Poro(o).barrier.isActive; }, 10f);
		Assert.Contains(shielded.transform, beams.barrieredPoros);

		MeetInItsLane(shielded, 0.8f);
		GrabWhenInReach(shielded);
		Assert.True(Game.RunUntil(delegate { return heard.Contains("PlayerPunchedBarrierEvent"); }, 2f));
		Assert.False(Poro(shielded).hasStartedSqueeze);
		Assert.True(Poro(shielded).bump.enabled);

		// A copy is taken before the mage is caught, so the poros shielded at that moment are the
		// ones checked afterwards.
		List<Transform> barriered = new List<Transform>(beams.barrieredPoros);
		// The mage is spared again, so that PlayFrame does not catch it early while MeetInItsLane
		// plays the other lanes.
		spare = mage;
		MeetInItsLane(mage, 0.8f);
		GrabWhenInReach(mage);
		Assert.True(Game.RunUntil(delegate { return Poro(mage).hasBeenSqueezed; }, 3f));
		Assert.False(beams.enabled);
		foreach (Transform t in barriered)
		{
			Assert.False(t.Find("barrier").GetComponent<BarrieredPoroBehavior>().isActive);
		}
	}

	//	Bilgewater's fire poros burn on and off: a grab that meets one while it burns stuns Blitzcrank and catches nothing.
	[Fact]
	public void GrabbingAFirePoroWhileItBurnsStunsBlitzcrank()
	{
		StartRunIn(Enums.BackgroundAreas.Bilgewater);
		GameObject poro = PlayUntilALaneHolds(delegate(GameObject o) { return IsKind(o, Enums.SpecialPoroType.Fire); }, 30f);
		FirePoroOnOffBehavior flame = Poro(poro).fire;
		Assert.True(flame.enabled);

		MeetInItsLane(poro, 0.9f);
		// The grab is pressed only on a frame when the flame is on.
		Assert.True(Game.RunUntil(delegate { return flame.isOn && ControlsManager.PlayerCanGrab() && Ahead(poro) < 0.8f && InLane(LaneOf(poro)); }, 5f));
		Grab();
		Assert.True(Game.RunUntil(delegate { return OnPlayer<StunnedBehavior>().enabled; }, 2f));
		Assert.Contains("PlayerHitFireEvent", heard);
		Assert.False(Poro(poro).hasStartedSqueeze);
	}

	//	Zaun's poison poros puff a cloud on and off: caught in its cloud, one slows Blitzcrank down for a while.
	[Fact]
	public void CatchingAPoisonPoroInItsCloudSlowsBlitzcrank()
	{
		StartRunIn(Enums.BackgroundAreas.Zaun);
		GameObject poro = PlayUntilALaneHolds(delegate(GameObject o) { return IsKind(o, Enums.SpecialPoroType.Poison); }, 30f);
		PoisonPoroBehavior poison = poro.GetComponent<PoisonPoroBehavior>();
		Assert.True(poison.enabled);

		MeetInItsLane(poro, 0.9f);
		Assert.True(Game.RunUntil(delegate { return poison.isOn && ControlsManager.PlayerCanGrab() && Ahead(poro) < 0.8f && InLane(LaneOf(poro)); }, 5f));
		Grab();
		Assert.True(Game.RunUntil(delegate { return heard.Contains("PlayerHitPoisonEvent"); }, 3f));
		SlowPlayerBehavior slow = OnPlayer<SlowPlayerBehavior>();
		Assert.True(slow.enabled);
		Assert.Equal(slow.slowFactor, ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>().speedFactor);
		// The timeout is the slow's own duration with a second's margin.
		Assert.True(Game.RunUntil(delegate { return !slow.enabled; }, slow.timeToSlowFor + 1f));
		Assert.Equal(1f, ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>().speedFactor);
	}

	//	The Void's ghost poros: a grab goes through a ghost, which fades and catches nothing.
	[Fact]
	public void AGrabGoesThroughAGhostPoro()
	{
		StartRunIn(Enums.BackgroundAreas.Void);
		GameObject ghost = PlayUntilALaneHolds(delegate(GameObject o) { return IsKind(o, Enums.SpecialPoroType.Ghost); }, 30f);
		MeetInItsLane(ghost, 0.8f);
		GrabWhenInReach(ghost);
		Assert.True(Game.RunUntil(delegate { return ghost.GetComponent<FadeInOrOutSpriteBehavior>().enabled; }, 2f));
		Assert.True(Game.RunUntil(delegate { return !ControlsManager.PlayerIsGrabbing(); }, 3f));
		Assert.False(Poro(ghost).hasStartedSqueeze);
		Assert.Null(ghost.transform.parent);
	}

	//	Bandle City's trap poros carry a Yordle snap trap: caught, one leaves its trap in the lane, and the trap
	//	snaps shut on Blitzcrank when he runs over it, stunning him.
	[Fact]
	public void ACaughtTrapPoroLeavesASnapTrapThatStunsBlitzcrank()
	{
		StartRunIn(Enums.BackgroundAreas.BandleCity);
		GameObject poro = PlayUntilALaneHolds(delegate(GameObject o) { return IsKind(o, Enums.SpecialPoroType.Trap) && o.GetComponent<TrapPoroBehavior>().enabled; }, 30f);
		int lane = LaneOf(poro);
		MeetInItsLane(poro, 0.8f);
		GrabWhenInReach(poro);
		GameObject trap = null;
		Assert.True(Game.RunUntil(delegate
		{
			// Every match is kept in turn, so when the lane holds several traps the last one is
			// used.
			foreach (GameObject o in LaneManager.instance.spawns[lane].laneContents)
			{
				if (o.name == "yordleSnapTrap(Clone)")
				{
					trap = o;
				}
			}
			return trap != null;
		}, 4f));
		Assert.Equal("snap_trap_open", trap.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		//	It falls into the lane, ahead, and waits there.
		Assert.True(Game.RunUntil(delegate { return !trap.GetComponent<FallToLaneBehavior>().enabled; }, 2f));
		// The trap's height must match the lane's to 3 decimal places.
		Assert.Equal(LaneY(lane), trap.transform.position.y, 3);
		MeetInItsLane(trap, 0.5f);
		Assert.True(Game.RunUntil(delegate { return OnPlayer<StunnedBehavior>().enabled; }, 4f));
		Assert.Equal("snap_trap_closed", trap.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
	}

	//	The Void's fat poros run and stop by turns, and are worth more gold.
	[Fact]
	public void AFatPoroRunsAndStopsByTurnsAndIsWorthMoreGold()
	{
		StartRunIn(Enums.BackgroundAreas.Void);
		GameObject fat = PlayUntilALaneHolds(delegate(GameObject o) { return IsKind(o, Enums.SpecialPoroType.Fat); }, 30f);
		FatPoroSpeedBehavior speed = fat.GetComponent<FatPoroSpeedBehavior>();
		RunAwayFromPlayerBehavior run = Poro(fat).run;
		Assert.True(speed.enabled);
		// These are exact float comparisons: run.time is expected to be set straight to each
		// constant, first the static one and then the fat one.
		Assert.True(PlayUntil(delegate { return run.time == Constants.instance.STATIC_TIME_ON_SCREEN; }, 5f));
		Assert.True(PlayUntil(delegate { return run.time == Constants.instance.FAT_TIME_ON_SCREEN; }, 5f));

		int gold = CurrencyManager.instance.currentGold;
		MeetInItsLane(fat, 0.8f);
		GrabWhenInReach(fat);
		Assert.True(Game.RunUntil(delegate { return CurrencyManager.instance.currentGold >= gold + Constants.instance.FAT_GOLD; }, 4f));
	}

	//	An obstacle its area sends down a lane stands on the track (the boulder rolls at him): Blitzcrank's feet meet
	//	it and he is stunned; a tree stump or an ice pillar breaks then and bursts into bits.
	[Theory]
	[InlineData(Enums.BackgroundAreas.BandleCity, "yordleSnapTrap", "snap_trap_closed")]
	[InlineData(Enums.BackgroundAreas.Glade, "treeStump", "stump_break")]
	[InlineData(Enums.BackgroundAreas.Freljord, "icePillar", "ice_break")]
	[InlineData(Enums.BackgroundAreas.Zaun, "mud", null)]
	[InlineData(Enums.BackgroundAreas.Bilgewater, "boulder", "boulder_roll")]
	public void AnObstacleInTheLaneStunsBlitzcrank(Enums.BackgroundAreas area, string obstacle, string clip)
	{
		StartRunIn(area);
		GameObject found = PlayUntilALaneHolds(delegate(GameObject o) { return o.name == obstacle + "(Clone)"; }, 30f);
		int lane = LaneOf(found);
		// The obstacle may still be falling; meeting it before it is on its lane's line could miss
		// it.
		Assert.True(Game.RunUntil(delegate { return Mathf.Abs(found.transform.position.y - LaneY(lane)) < 0.001f; }, 1f));
		// The boulder rolls at him, so he goes to its lane while it is farther off, with a lead of
		// 1.5 instead of 0.2.
		MeetInItsLane(found, 0.3f, obstacle == "boulder" ? 1.5f : 0.2f);
		Assert.True(Game.RunUntil(delegate { return OnPlayer<StunnedBehavior>().enabled; }, 4f));
		if (clip != null)
		{
			Assert.Equal(clip, found.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		}
		if (obstacle == "treeStump" || obstacle == "icePillar")
		{
			Assert.True(Game.RunUntil(delegate { return GameObject.Find(obstacle + "Lane" + lane + "Explosion(Clone)") != null; }, 1f));
		}
	}

	//	The Glade's road is under construction: from its second cleared row a sign closes the top lane, which sends
	//	no more poros, and Blitzcrank cannot go up into it.
	[Fact]
	public void TheUnderConstructionSignClosesTheTopLane()
	{
		StartRunIn(Enums.BackgroundAreas.Glade);
		GameObject sign = PlayUntilALaneHolds(delegate(GameObject o) { return o.name == "underConstructionSign(Clone)"; }, 40f);
		Assert.Equal(1, LaneOf(sign));
		Assert.True(LaneManager.instance.numRowsCleared >= 2);
		// The top bound he can move to is lane 2's height, so lane 1 is out of his reach.
		Assert.Equal(LaneY(2), OnPlayer<BoundedMovement>().TOP_BOUND);

		Hold(KeyCode.UpArrow);
		// The up arrow is held for 90 frames, long enough to reach the top lane if the bound
		// allowed it.
		Engine.RunFrames(90);
		Hold(KeyCode.None);
		Assert.Equal(2, PlayerLane());
		Assert.True(Player.position.y <= LaneY(2) + 0.001f);

		//	It keeps its place on the screen while the lanes run on, and its lane sends nothing.
		float ahead = sign.transform.position.x - Camera.main.transform.position.x;
		// With a condition that is never true, this only plays for 4 s and always returns false.
		Assert.True(PlayUntil(delegate { return false; }, 4f) == false);
		Assert.Equal(ahead, sign.transform.position.x - Camera.main.transform.position.x, 3);
		// Lane 1 has sent nothing in that time; the sign is all it holds.
		Assert.Single(LaneManager.instance.spawns[1].laneContents);
	}

	//	Lulu shields poros (as her LuluShieldPorosBehavior does): a grab takes one shield off a shielded poro and
	//	catches nothing; with its shields gone, it is caught.
	[Fact]
	public void AShieldedPoroLosesAShieldToEachGrabThenIsCaught()
	{
		StartRunIn(Enums.BackgroundAreas.SummonersRift);
		// The poro must be more than 1.5 ahead, so there is time to shield it before he meets it.
		GameObject poro = PlayUntilALaneHolds(delegate(GameObject o) { return Poro(o) != null && !Poro(o).run.matchCamera && Ahead(o) > 1.5f; }, 20f);
		ShieldedPoroBehavior shield = poro.GetComponent<ShieldedPoroBehavior>();
		Assert.True(shield.canBeShielded);
		// The shield count is set to one and the shield is turned on here, so a single grab should
		// take it off.
		shield.numShields = 1;
		shield.enabled = true;
		Assert.NotNull(shield.topShield);
		Assert.Same(poro.transform, shield.topShield.transform.parent);

		MeetInItsLane(poro, 0.8f);
		GrabWhenInReach(poro);
		Assert.True(Game.RunUntil(delegate { return !shield.enabled; }, 2f));
		Assert.Null(shield.topShield);
		Assert.False(Poro(poro).hasStartedSqueeze);

		GrabWhenInReach(poro);
		Assert.True(Game.RunUntil(delegate { return Poro(poro).hasStartedSqueeze; }, 2f));
	}

	//	A row of poros caught whole three times brings poro snax: grabbed, it feeds every poro in the lanes, which
	//	then glitter and run ahead for a while.
	[Fact]
	public void PoroSnaxMakeThePorosGlitterAndRunAhead()
	{
		StartRunIn(Enums.BackgroundAreas.SummonersRift);
		Assert.True(PlayUntil(delegate { return GameObject.Find("poroSnaxPickup(Clone)") != null; }, 60f));
		GameObject snax = GameObject.Find("poroSnaxPickup(Clone)");
		Assert.True(Game.RunUntil(delegate { return !snax.GetComponent<FallToLaneBehavior>().enabled; }, 2f));
		goal = snax;
		Assert.True(PlayUntil(delegate { return !snax.activeSelf; }, 10f));
		goal = null;

		//	Every poro in the lanes is fed: it glitters and runs ahead (slowed, bigger) for a while.
		List<GameObject> fed = new List<GameObject>();
		Assert.True(Game.RunUntil(delegate
		{
			fed.Clear();
			foreach (GameObject o in InLanes())
			{
				if (o.GetComponent<PoroSnaxBehavior>() != null && o.GetComponent<PoroSnaxBehavior>().enabled)
				{
					fed.Add(o);
				}
			}
			return fed.Count > 0;
		}, 3f));
		//	Each fed poro glitters (its snax effect, slowed, bigger) and runs ahead of Blitzcrank, for a while.
		GameObject glittering = fed[fed.Count - 1];
		PoroSnaxBehavior glitter = glittering.GetComponent<PoroSnaxBehavior>();
		// These are exact float values for a fed poro's time scale and size.
		Assert.Equal(0.25f, glittering.GetComponent<LocalTimeScale>().factor);
		Assert.Equal(1.25f, glittering.transform.localScale.x);
		Assert.NotNull(glittering.transform.Find("poroSnaxEffect(Clone)"));
		float ahead = Ahead(glittering);
		Engine.RunFrames(30);
		Assert.True(Ahead(glittering) > ahead);
		Assert.True(PlayUntil(delegate { return !glitter.enabled; }, glitter.timeToLast + 1f));
		Assert.Equal(1f, glittering.transform.localScale.x);
	}

	//	The pickup of an extra life is made at a poro coming in its lane (PowerupManager.CreatePowerup, called as a caught
	//	poro calls it); it falls into the lane, and the player grabs it.
	void GrabTheLifePickup(string name)
	{
		GameObject poro = PlayUntilALaneHolds(delegate(GameObject o) { return Poro(o) != null && Ahead(o) > 1.5f && !Poro(o).run.matchCamera; }, 10f);
		// The pickup is made for the found poro's lane, at its position.
		PowerupManager.instance.CreatePowerup(true, poro.transform, LaneOf(poro));
		GameObject pickup = GameObject.Find(name);
		Assert.NotNull(pickup);
		// The poro is no longer spared, so from here it is played like any other.
		spare = null;
		Assert.True(Game.RunUntil(delegate { return !pickup.GetComponent<FallToLaneBehavior>().enabled; }, 2f));
		goal = pickup;
		Assert.True(PlayUntil(delegate { return !pickup.activeSelf; }, 10f));
	}

	//	The pickup of an extra life, that a number of poros saved brings: grabbed, it gives a life back.
	[Fact]
	public void AnExtraLifePickupGrabbedGivesALifeBack()
	{
		StartRunIn(Enums.BackgroundAreas.SummonersRift);
		int lives = HealthManager.instance.lives;
		// There must be a life to win back, or the count could not go up by one.
		Assert.True(lives < Constants.instance.MAX_LIVES);
		GrabTheLifePickup("extraLifePickup(Clone)");
		Assert.Equal(lives + 1, HealthManager.instance.lives);
	}

	//	In the Freljord that pickup brings Braum instead: grabbed, Braum runs in behind Blitzcrank and stands there; a
	//	poro of his lane that got past Blitzcrank and is right on him is bumped back once, and Braum goes.
	[Fact]
	public void BraumBumpsAPoroThatGotPastBlitzcrankOnce()
	{
		StartRunIn(Enums.BackgroundAreas.Freljord);
		GrabTheLifePickup("standBehindBraumPickup(Clone)");
		GameObject braum = GameObject.Find("standBehindBraum(Clone)");
		StayInPositionRelativeToTargetBehavior stay = braum.GetComponent<StayInPositionRelativeToTargetBehavior>();
		Assert.True(Game.RunUntil(delegate { return stay.enabled; }, 2f));
		int lane = LaneManager.instance.ClosestLaneIndexToObject(braum.transform);

		//	Blitzcrank goes up to the top lane; Braum steps onto the first poro of his lane that gets past.
		Hold(KeyCode.UpArrow);
		GameObject past = null;
		Assert.True(Game.RunUntil(delegate
		{
			// A poro counts as past only when it is more than 0.2 behind him.
			past = LaneManager.instance.spawns[lane].laneContents.Find(delegate(GameObject o) { return Poro(o) != null && Ahead(o) < -0.2f; });
			return past != null;
		}, 10f));
		Hold(KeyCode.None);
		// Braum's place is moved to the poro's screen x, so he stands on it.
		stay.relativeDestination.x = past.transform.position.x - Camera.main.transform.position.x;
		int bumps = 0;
		EventManager.instance.AddListener(this, "PoroBumpedEvent", delegate(IEvent e)
		{
			// Only bumps in Braum's lane are counted; Blitzcrank's own bumps in other lanes do not
			// change the count.
			bumps += ((PoroBumpedEvent)e).lane == lane ? 1 : 0;
			return true;
		});
		Engine.RunFrames(120);
		// Exactly one bump: Braum bumps once and then goes.
		Assert.Equal(1, bumps);
		Assert.False(braum.activeSelf);
	}

	//	Baron Nashor's fight sends minions riding poros: a caught minion poro is stuffed, and its minion tossed up and
	//	punched back at Baron, behind Blitzcrank.
	[Fact]
	public void AMinionCaughtWithItsPoroIsPunchedAtBaronNashor()
	{
		StartRunIn(Enums.BackgroundAreas.Shurima, true);
		GameObject poro = PlayUntilALaneHolds(delegate(GameObject o) { return o.transform.Find("minion(Clone)") != null && o.transform.parent == null; }, 30f);
		Assert.Equal(Enums.BossType.BaronNashor, BossManager.instance.currentBoss);
		GameObject minion = poro.transform.Find("minion(Clone)").gameObject;
		MeetInItsLane(poro, 0.8f);
		GrabWhenInReach(poro);
		Assert.True(Game.RunUntil(delegate { return minion.transform.parent == null && minion.GetComponent<TossedMinionMovementBehavior>().enabled; }, 4f));
		Assert.True(Game.RunUntil(delegate { return heard.Contains("MinionPunchedEvent"); }, 4f));
		PunchedMinionMovementBehavior punched = minion.GetComponent<PunchedMinionMovementBehavior>();
		Assert.True(punched.enabled);
		float x = minion.transform.position.x;
		Engine.RunFrames(20);
		// Over 20 frames the punched minion's x goes down, toward Baron, behind Blitzcrank.
		Assert.True(minion.transform.position.x < x);
	}

	//	A minion in a poro suit, in Baron Nashor's fight (its lane's spawn sends it, as SpawnManager has it do):
	//	grabbed, it is pulled in, tossed and punched at Baron.
	[Fact]
	public void AMinionInAPoroSuitGrabbedIsPunchedAtBaronNashor()
	{
		StartRunIn(Enums.BackgroundAreas.Shurima, true);
		// Lane 3's spawn is set to send one minion in a poro suit at once and outside the intro,
		// so the test need not wait for the boss fight's own spawns.
		MinionInPoroSuitSpawn spawn = LaneManager.instance.spawns[3].GetComponent<MinionInPoroSuitSpawn>();
		spawn.currentLane = 3;
		spawn.timeToDelay = 0f;
		spawn.speed = Enums.PoroSpeed.MinionInPoroSuit;
		spawn.pattern = Enums.PoroPattern.One;
		spawn.isIntro = false;
		spawn.enabled = true;
		GameObject suit = PlayUntilALaneHolds(delegate(GameObject o) { return o.name == "minionInPoroSuit(Clone)" && o.transform.parent == null; }, 2f);
		MinionInPoroSuitCollisionBehavior collision = suit.GetComponent<MinionInPoroSuitCollisionBehavior>();
		MeetInItsLane(suit, 0.8f);
		GrabWhenInReach(suit);
		Assert.True(Game.RunUntil(delegate { return collision.hasBeenSqueezed; }, 2f));
		Assert.True(Game.RunUntil(delegate { return heard.Contains("MinionPunchedEvent"); }, 6f));
		Assert.True(suit.GetComponent<PunchedMinionMovementBehavior>().enabled);
	}

	//	The third pickup a run brings is the power-up: grabbed, its wave sweeps the screen and teleports the poros in
	//	the lanes, each caught for its gold.
	[Fact]
	public void ThePowerupsWaveTeleportsThePorosForTheirGold()
	{
		StartRunIn(Enums.BackgroundAreas.SummonersRift);
		Assert.True(PlayUntil(delegate { return GameObject.Find("powerup(Clone)") != null; }, 60f));
		GameObject powerup = GameObject.Find("powerup(Clone)");
		Assert.True(Game.RunUntil(delegate { return !powerup.GetComponent<FallToLaneBehavior>().enabled; }, 2f));
		// The count and gold are taken before the powerup becomes the goal, so any rise is
		// measured from the grab on.
		int caught = PoroManager.instance.numPorosCaught;
		int gold = CurrencyManager.instance.currentGold;
		goal = powerup;
		Assert.True(PlayUntil(delegate { return heard.Contains("PoroTeleportedEvent"); }, 15f));
		Assert.True(PoroManager.instance.numPorosCaught > caught);
		Assert.True(CurrencyManager.instance.currentGold > gold);
	}

	//	The rules the kinds rest on.

	//	Running into an armored poro knocks its ice off (it is bumped, not caught).
	[Fact]
	public void RunningIntoAnArmoredPoroKnocksItsIceOff()
	{
		StartRunIn(Enums.BackgroundAreas.Freljord);
		GameObject poro = PlayUntilALaneHolds(delegate(GameObject o) { return IsKind(o, Enums.SpecialPoroType.Armor); }, 30f);
		IcePoroBehavior ice = poro.GetComponent<IcePoroBehavior>();
		MeetInItsLane(poro, 0.4f);
		Assert.True(Game.RunUntil(delegate { return heard.Contains("IceBumpedOffEvent"); }, 3f));
		Assert.True(ice.iceIsDestroyed);
		Assert.True(Poro(poro).bump.enabled);
		Assert.False(Poro(poro).hasStartedSqueeze);
	}

	//	A grab meets a pirate poro that still has coins in its bag: it is bumped (another hit, more coins), not caught.
	[Fact]
	public void AGrabOnlyBumpsAPiratePoroThatHasCoinsLeft()
	{
		StartRunIn(Enums.BackgroundAreas.Bilgewater);
		GameObject pirate = PlayUntilALaneHolds(delegate(GameObject o) { return IsKind(o, Enums.SpecialPoroType.Pirate); }, 30f);
		PiratePoroBehavior bag = pirate.GetComponent<PiratePoroBehavior>();
		MeetInItsLane(pirate, 0.8f);
		GrabWhenInReach(pirate);
		Assert.True(Game.RunUntil(delegate { return bag.currentHits == 1; }, 2f));
		Assert.Equal(bag.numCoinsPerHit, bag.totalCoinsSpawned);
		Assert.False(Poro(pirate).hasStartedSqueeze);
		Assert.True(Poro(pirate).bump.enabled);
	}

	//	A fire poro whose flame is out is caught like any poro.
	[Fact]
	public void AFirePoroWhoseFlameIsOutIsCaught()
	{
		StartRunIn(Enums.BackgroundAreas.Bilgewater);
		GameObject poro = PlayUntilALaneHolds(delegate(GameObject o) { return IsKind(o, Enums.SpecialPoroType.Fire); }, 30f);
		FirePoroOnOffBehavior flame = Poro(poro).fire;
		MeetInItsLane(poro, 0.9f);
		Assert.True(Game.RunUntil(delegate { return !flame.isOn && ControlsManager.PlayerCanGrab() && Ahead(poro) < 0.8f && InLane(LaneOf(poro)); }, 5f));
		Grab();
		Assert.True(Game.RunUntil(delegate { return Poro(poro).hasStartedSqueeze; }, 2f));
		Assert.False(OnPlayer<StunnedBehavior>().enabled);
		Assert.DoesNotContain("PlayerHitFireEvent", heard);
	}
}
