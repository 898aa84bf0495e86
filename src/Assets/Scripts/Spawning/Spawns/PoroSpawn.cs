/*
 * Readies pooled poros and places them in a lane, and returns them to a fresh state. Once enabled,
 * SoftUpdate counts timeToDelay down on each EarlySoftUpdate tick. When it runs out and a lane is
 * set, it spawns one poro for each free slot that the lane's spawn reports for the pattern. Each
 * poro is rebuilt through ResetPoro and InitializePoro, and some may get a minion from
 * SpawnMinion. The spawner then turns itself off, which also unregisters it and clears the lane.
 * ResetPoro is public and InitializePoro is static, so both can also be called on a poro from
 * outside this spawn pass.
 */
using System.Collections.Generic;
using UnityEngine;

// Represents the spawning of poros at the beginning of the game, but
//  has generic functionality for spawning poros.
public class PoroSpawn : SpawnBehavior {

	/// <summary>
	/// Type given to every poro in a spawn pass; it also selects the lane slots and goes into the
	/// spawned event.
	/// </summary>
	public Enums.SpecialPoroType poroType;
	/// <summary>
	/// Indexed by spawn order within one pass, not by slot. A null list, a short list or a false
	/// entry means no minion for that poro.
	/// </summary>
	public List<bool> shouldHaveMinions;
	/// <summary>
	/// Read the same way as shouldHaveMinions, but only for Trap poros, which get their trap
	/// behavior only when their entry is true.
	/// </summary>
	public List<bool> shouldHaveTraps;
	/// <summary>
	/// Set for one pass only: it shifts each poro left and makes it match the player, and
	/// SoftUpdate clears it after spawning.
	/// </summary>
	public bool isIntro;

	/// <summary>
	/// While currentLane holds this sentinel, SoftUpdate spawns nothing.
	/// </summary>
	private const int NOT_SPAWNING_LANE = -1;

	/// <summary>
	/// Fetched on first use in SpawnMinion.
	/// </summary>
	private GameObjectPool minionPool;

	/// <summary>
	/// Reference copy whose collider size ResetPoro copies back onto reused poros.
	/// </summary>
	private GameObject poroPrefab;

	private void OnEnable() {
		if (pool == null) {
			pool = PrefabManager.instance.ObjectPool("poro");
		}
		if (poroPrefab == null) {
			poroPrefab = pool.GetPrefab();
		}
		// EarlySoftUpdate registration, removed again in OnDisable, so the handler is present only
		// while this component is enabled.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		// After a disable, currentLane must be set to a real lane again before the next enable can
		// spawn anything.
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		// Note: this is supposed to be handled in the SoftUpdate loop.
		//  It is NECESSARY to be handled here, as the SoftUpdate loop does not take
		//  into account the delay for UnityEngine.MonoBehaviour.invokeRepeating.
		currentLane = NOT_SPAWNING_LANE;
	}

	private void SoftUpdate(GameObject dispatcher) {
		// The countdown keeps running while spawning is blocked, so timeToDelay may already be
		// negative when a lane is finally set, and the spawn then happens on that tick.
		timeToDelay -= Time.deltaTime;
		if (timeToDelay <= 0 && !isSpawning && currentLane != NOT_SPAWNING_LANE) {
			// This is VERY IMPORTANT, as we will occasionally call SoftUpdate
			//  more than once in a frame & thus spawn too many poros.
			isSpawning = true;

			// currentLane must be a valid index into both LaneManager.lanes and
			// LaneManager.spawns.
			Transform lane = LaneManager.instance.lanes[currentLane].transform;

			// Specal, narrowed mechanics code for multiple, static poros
			if (speed == Enums.PoroSpeed.Static) {
				// This overwrites the pattern field itself, so it stays One for later passes too.
				pattern = Enums.PoroPattern.One;
			}

			// Each true entry marks a slot that gets one poro; if all entries are false, nothing
			// spawns but the event is still queued.
			bool[] spawnSpaces = LaneManager.instance.spawns[currentLane].SpacesForPattern(poroType, pattern);
			int numPoros = 0;
			for (int i = 0; i < spawnSpaces.Length; ++i) {
				if (spawnSpaces[i]) {
					float zPosition = LaneManager.instance.lanes[currentLane].transform.position.z;
					// Slots are spaced 0.30 apart along x, starting past the lane's x by
					// distanceToAdd; for example, slot 2 lands 0.60 further right than slot 0. The
					// poro takes the lane's z.
					GameObject poro = pool.Spawn(new Vector3(lane.position.x + 0.30f * i
					                                         + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd,
					                                         0f,
					                                         zPosition));
					// Clears any parent the pooled object still has from earlier use.
					poro.transform.parent = null;
					// numPoros is the count spawned so far, so slots [false, true, true] give the
					// two poros indices 0 and 1 in shouldHaveMinions and shouldHaveTraps.
					ResetPoro(poro, poroType, speed, currentLane, numPoros);
					numPoros += 1;

					if (isIntro) {
						// Lanes that are not listed, such as 0, keep an offset of 0.
						int laneOffset = 0;
						switch(currentLane) {
						case 1:
							laneOffset = 1;
							break;
						case 2:
							laneOffset = 4;
							break;
						case 3:
							laneOffset = 3;
							break;
						case 4:
							laneOffset = 5;
							break;
						case 5:
							laneOffset = 2;
							break;
						}
						// Shift = offset × -0.1 − 1.15; lane 2 gives 4 × -0.1 − 1.15 = -1.55, and
						// lane 0 gives -1.15.
						poro.transform.Translate(laneOffset * -0.1f - 1.15f, 0f, 0f);
						poro.GetComponent<RunAwayFromPlayerBehavior>().matchPlayer = true;
					}

					// Registers the poro in the lane's contents.
					LaneManager.instance.spawns[currentLane].laneContents.Add(poro);
				}
			}
			// One event per pass, whatever the number of poros spawned.
			EventManager.instance.QueueEvent(new NewPoroSpawnedEvent(poroType));
			isSpawning = false;
			isIntro = false;
			// Turning itself off fires OnDisable, which unregisters SoftUpdate and clears
			// currentLane, so each enable spawns at most one pass.
			enabled = false;
		}
	}

	// Note: poros might accidentally assume the state of previous poros,
	//  so while some states will be overwritten (e.g. OscillationBehavior),
	//  other behaviors (buffs) must be manually reset here.
	// Note: there is no reason to "reset state" of behaviors that we set in
	//  terms of ReleasedBehavior.cs (MageReleasedBehavior.cs).
	public void ResetPoro(GameObject l_poro,
			       Enums.SpecialPoroType l_poroType,
			       Enums.PoroSpeed l_speed,
			       int l_currentLane,
			       int l_numPoros,
			       bool shouldChangeRunning = true) {
 		// Reused pooled poros keep component states from earlier lives, so each relevant behavior
 		// is switched off or zeroed here and then switched on again only for the matching type.
 		l_poro.GetComponent<IAmPoroBehavior>().poroType = l_poroType;
		// Graffiti variants are found by their enum name, so any type whose name contains
		// "Graffiti", such as TanGraffiti, counts.
		bool isGraffiti = l_poroType.ToString().Contains("Graffiti");

 		Transform poroTransform = l_poro.transform;
		poroTransform.localScale = Vector3.one;
 		// Restores the collider size from the prefab.
 		l_poro.GetComponent<BoxCollider>().size = poroPrefab.GetComponent<BoxCollider>().size;
		
		l_poro.GetComponent<MoveToLaneBehavior>().currentLane = l_currentLane;
		
		// ANGEL STUFF
		if (l_poroType != Enums.SpecialPoroType.Angel) {
			l_poro.GetComponent<RunAwayFromPlayerBehavior>().SetType(l_poroType,
			                                                         false);
		}
		else {
			// An Angel takes its movement type from the spawn speed, while IAmPoroBehavior keeps
			// Angel; a speed not listed below leaves White.
			Enums.SpecialPoroType type = Enums.SpecialPoroType.White;

			switch(l_speed) {
			case Enums.PoroSpeed.Fast:
				type = Enums.SpecialPoroType.White;
				break;
			case Enums.PoroSpeed.Medium:
				type = Enums.SpecialPoroType.Tan;
				break;
			case Enums.PoroSpeed.Slow:
				type = Enums.SpecialPoroType.Brown;
				break;
			case Enums.PoroSpeed.Armor:
				type = Enums.SpecialPoroType.Armor;
				break;
			case Enums.PoroSpeed.Mage:
				type = Enums.SpecialPoroType.Mage;
				break;
			case Enums.PoroSpeed.Fire:
				type = Enums.SpecialPoroType.Fire;
				break;
			case Enums.PoroSpeed.Ghost:
				type = Enums.SpecialPoroType.Ghost;
				break;
			case Enums.PoroSpeed.Pirate:
				type = Enums.SpecialPoroType.Pirate;
				break;
			case Enums.PoroSpeed.WarMage:
				type = Enums.SpecialPoroType.WarMage;
				break;
			case Enums.PoroSpeed.Trap:
				type = Enums.SpecialPoroType.Trap;
				break;
			case Enums.PoroSpeed.Fat:
				type = Enums.SpecialPoroType.Fat;
				break;
			case Enums.PoroSpeed.Poison:
				type = Enums.SpecialPoroType.Poison;
				break;
			}
			
			l_poro.GetComponent<RunAwayFromPlayerBehavior>().SetType(type,
			                                                         false);
		}

		// INITIALIZATION
		InitializePoro(l_poro, shouldChangeRunning);

		// ANIMATION STUFF
		tk2dSpriteAnimator poroAnimator = l_poro.GetComponent<tk2dSpriteAnimator>();
		// Stops the animator and resets it to its first frame.
		poroAnimator.StopAndResetFrame();

		// Static and any type not listed, such as White, use "white"; Trap reuses "brown".
		string color = "white";
		if (l_poroType != Enums.SpecialPoroType.Static) {
			switch(l_poroType) {
			case Enums.SpecialPoroType.Tan:
			case Enums.SpecialPoroType.TanGraffiti:
			case Enums.SpecialPoroType.TanMinion:
				color = "tan";
				break;
			case Enums.SpecialPoroType.Brown:
			case Enums.SpecialPoroType.BrownGraffiti:
			case Enums.SpecialPoroType.BrownMinion:
				color = "brown";
				break;
			case Enums.SpecialPoroType.Armor:
				color = "armor";
				break;
			case Enums.SpecialPoroType.Mage:
				color = "mage";
				break;
			case Enums.SpecialPoroType.Fire:
				color = "fire";
				break;
			case Enums.SpecialPoroType.Ghost:
				color = "ghost";
				break;
			case Enums.SpecialPoroType.Pirate:
				color = "pirate";
				break;
			case Enums.SpecialPoroType.WarMage:
				color = "war_mage";
				break;
			case Enums.SpecialPoroType.Trap:
				color = "brown";
				break;
			case Enums.SpecialPoroType.Fat:
				color = "fat";
				break;
			case Enums.SpecialPoroType.Poison:
				color = "poison";
				break;
			case Enums.SpecialPoroType.Angel:
				color = "angel";
				break;
			}
		}

		string tongue = "big";
		// The integer Random.Range excludes its upper bound, so 1, 2 and 3 each occur about a
		// third of the time, and 3 gives "big".
		switch(Random.Range(1,4)) {
		case 1:
			tongue = "no";
			break;
		case 2:
			tongue = "small";
			break;
		}
		
		PoroRunFramerateBehavior runningFramerateBehavior = l_poro.GetComponent<PoroRunFramerateBehavior>();
		runningFramerateBehavior.color = color;
		runningFramerateBehavior.tongue = tongue;
		runningFramerateBehavior.isGraffiti = isGraffiti;
		runningFramerateBehavior.startSqueeze = false;
		runningFramerateBehavior.finishSqueeze = false;
		runningFramerateBehavior.startPull = false;
		runningFramerateBehavior.startStuff = false;
		runningFramerateBehavior.enabled = false;
		// Switching the component off and on runs its OnDisable and OnEnable again, so it restarts
		// even if it was already enabled.
		runningFramerateBehavior.enabled = true;

		ShadowBehavior shadowBehavior = l_poro.GetComponent<ShadowBehavior>();
		// Ghost shadows stop following the poro and sit at the lane's height plus the same fixed
		// offset; other poros use the offset alone.
		shadowBehavior.followParent = (l_poroType != Enums.SpecialPoroType.Ghost);
		shadowBehavior.followBlitz = false;
		shadowBehavior.baseY = (l_poroType != Enums.SpecialPoroType.Ghost ? 
						0 : LaneManager.instance.lanes[l_currentLane].transform.position.y)
					-0.08145881f;
		shadowBehavior.enabled = true;

		// Fat poros get a shadow 1.3 times as wide.
		poroTransform.Find("shadow").GetComponent<tk2dSprite>().scale =
			(l_poroType != Enums.SpecialPoroType.Fat ? 
				new Vector3(1f, 1f, 1f) : new Vector3(1.3f, 1f, 1f));
		
		OscillatingMovementBehavior oscillatingBehavior = l_poro.GetComponent<OscillatingMovementBehavior>();
		// Graffiti poros bob with useGlobal at 0.05, and Ghosts bob locally at 0.015; all other
		// types stop bobbing.
		if (isGraffiti || l_poroType == Enums.SpecialPoroType.Ghost) {
			oscillatingBehavior.useGlobal = isGraffiti;
			oscillatingBehavior.yAmountToOscillate = (isGraffiti ? 0.05f : 0.015f);
			oscillatingBehavior.enabled = true;
		}
		else {
			oscillatingBehavior.enabled = false;
		}

		FirePoroOnOffBehavior flameOnOffBehavior = poroTransform.FindChild("flame").
			GetComponent<FirePoroOnOffBehavior>();
		flameOnOffBehavior.enabled = false;
		if (l_poroType == Enums.SpecialPoroType.Fire) {
			flameOnOffBehavior.enabled = true;
		}
		
		IcePoroBehavior iceBuffBehavior = l_poro.GetComponent<IcePoroBehavior>();
		iceBuffBehavior.enabled = false;
		if (l_poroType == Enums.SpecialPoroType.Armor) {
			iceBuffBehavior.enabled = true;
		}
		
		ArmoredPoroBehavior armoredPoroBehavior = l_poro.GetComponent<ArmoredPoroBehavior>();
		// Only WarMage gets one armor; every other type is reset to zero.
		armoredPoroBehavior.maxArmors = 0;
		armoredPoroBehavior.enabled = false;
		if (l_poroType == Enums.SpecialPoroType.WarMage) {
			armoredPoroBehavior.maxArmors = 1;
			armoredPoroBehavior.enabled = true;
		}

		PiratePoroBehavior piratePoroBehavior = l_poro.GetComponent<PiratePoroBehavior>();
		piratePoroBehavior.enabled = false;
		if (l_poroType == Enums.SpecialPoroType.Pirate) {
			piratePoroBehavior.enabled = true;
		}

		TrapPoroBehavior trapPoroBehavior = l_poro.GetComponent<TrapPoroBehavior>();
		trapPoroBehavior.enabled = false;
		if (l_poroType == Enums.SpecialPoroType.Trap) {
			if (shouldHaveTraps != null &&
			    shouldHaveTraps.Count > l_numPoros &&
			    shouldHaveTraps[l_numPoros]) {
				trapPoroBehavior.enabled = true;
			}
		}

		FatPoroSpeedBehavior fatPoroSpeedBehavior = l_poro.GetComponent<FatPoroSpeedBehavior>();
		fatPoroSpeedBehavior.enabled = false;
		if (l_poroType == Enums.SpecialPoroType.Fat) {
			fatPoroSpeedBehavior.enabled = true;
		}

		PoisonPoroBehavior poisonPoroBehavior = l_poro.GetComponent<PoisonPoroBehavior>();
		poisonPoroBehavior.isOn = false;
		poisonPoroBehavior.enabled = false;
		// The poison effect is forced off at once before it may be turned back on, so it never
		// carries over from an earlier use.
		poisonPoroBehavior.ImmediateOff();
		if (l_poroType == Enums.SpecialPoroType.Poison) {
			poisonPoroBehavior.enabled = true;
		}

		BarrieredPoroBehavior barrieredPoroBehavior = poroTransform.Find("barrier").
			GetComponent<BarrieredPoroBehavior>();
		barrieredPoroBehavior.ActivateSelf(false);

		PoroMustacheBehavior mustacheBehavior = poroTransform.Find("mustache").
			GetComponent<PoroMustacheBehavior>();
		mustacheBehavior.enabled = false;
		
		MagePoroBehavior magePoroBehavior = l_poro.GetComponent<MagePoroBehavior>();
		magePoroBehavior.enabled = false;
		if (l_poroType == Enums.SpecialPoroType.Mage ||
		    l_poroType == Enums.SpecialPoroType.WarMage) {
			magePoroBehavior.enabled = true;
		}
		
		PoroCapeBehavior poroCape = poroTransform.Find("cape").GetComponent<PoroCapeBehavior>();
		poroCape.enabled = false;
		if (l_poroType == Enums.SpecialPoroType.WarMage) {
			poroCape.enabled = true;
		}
		
		PoroMageCapBehavior poroMageCap = poroTransform.Find("mage cap").
			GetComponent<PoroMageCapBehavior>();
		poroMageCap.enabled = false;
		if (l_poroType == Enums.SpecialPoroType.WarMage) {
			poroMageCap.enabled = true;
		}
		

		// Graffiti poros never get a minion, even when their entry asks for one.
		if (!isGraffiti &&
		    shouldHaveMinions != null &&
		    shouldHaveMinions.Count > l_numPoros &&
		    shouldHaveMinions[l_numPoros]) {
			SpawnMinion(poroTransform);
		}

		ShieldedPoroBehavior shieldedPoroBehavior = l_poro.GetComponent<ShieldedPoroBehavior>();
		shieldedPoroBehavior.numShields = 0;
		shieldedPoroBehavior.enabled = false;
		// Shields are zeroed and the poro is marked as able to take shields again.
		shieldedPoroBehavior.canBeShielded = true;

		PoroFlungMovementBehavior flungMovementBehavior = l_poro.GetComponent<PoroFlungMovementBehavior>();
		flungMovementBehavior.enabled = false;
		
		PoroSnaxBehavior snaxBehavior = l_poro.GetComponent<PoroSnaxBehavior>();
		snaxBehavior.enabled = false;

		// The collider is turned back on in case it was disabled during earlier use.
		l_poro.GetComponent<BoxCollider>().enabled = true;
		
		l_poro.GetComponent<FollowTargetScript>().enabled = false;
		
		poroTransform.FindChild("mage bubble").GetComponent<MeshRenderer>().enabled = false;
		l_poro.GetComponent<AdjustZPositionBasedOnYPosition>().enabled = true;
		
		Transform poroTeleportBase = poroTransform.FindChild("teleport base");
		poroTeleportBase.GetComponent<MeshRenderer>().enabled = false;
		Transform poroTeleportBeam = poroTransform.FindChild("teleport beam");
		poroTeleportBeam.GetComponent<MeshRenderer>().enabled = false;
		poroTeleportBeam.GetComponent<tk2dSprite>().SetSprite("poro-teleport-01");
		
		poroTransform.localScale = Vector3.one;
		
		l_poro.GetComponent<MoveAlongCurveBehavior>().enabled = false;
 	}

	/// <summary>
	/// Restarts lane movement by switching it off and on. With shouldChangeRunning, the poro is set
	/// back to running away from the player, and the other two running modes are turned off.
	/// </summary>
	public static void InitializePoro(GameObject l_poro, bool shouldChangeRunning = true) {
		MoveToLaneBehavior moveToLaneBehavior = l_poro.GetComponent<MoveToLaneBehavior>();
		moveToLaneBehavior.enabled = false;
		moveToLaneBehavior.enabled = true;
		
 		// Passing false leaves the current running behavior as it is.
 		if (shouldChangeRunning) {
			l_poro.GetComponent<RunAwayFromPlayerBehavior>().enabled = true;
			l_poro.GetComponent<RunBackToRightSideBehavior>().enabled = false;
			l_poro.GetComponent<RunAlongTrackBehavior>().enabled = false;
		}
		
		// Note: we have to reset these because they are explicitly turned on when being
		//  squeezed, pulled, etc.
		PoroCollisionBehavior collisionBehavior = l_poro.GetComponent<PoroCollisionBehavior>();
		collisionBehavior.hasStartedSqueeze = false;
		collisionBehavior.hasBeenSqueezed = false;
		collisionBehavior.hasBeenPulled = false;
	}
	
	/// <summary>
	/// Takes a minion from its pool and attaches it to the given poro, turning off its own
	/// movement, hit box and removal so that it only rides along.
	/// </summary>
	private void SpawnMinion(Transform l_poro) {
		if (minionPool == null) {
			minionPool = PrefabManager.instance.ObjectPool("minion");
		}

		GameObject minion = minionPool.Spawn(Vector3.zero);
		
		Transform minionTransform = minion.transform;
		minionTransform.parent = l_poro;
		// This local offset places the minion above the poro and slightly in front of it on z.
		minionTransform.localPosition = new Vector3(0f, 0.1249318f, 0f - 0.000001f);

		RemovePastBoundaryBehavior moveToLaneBehaviorForMinion = minion.GetComponent<RemovePastBoundaryBehavior>();
		moveToLaneBehaviorForMinion.enabled = false;

		RunAlongTrackBehavior runningBehaviorForMinion = minion.GetComponent<RunAlongTrackBehavior>();
		runningBehaviorForMinion.enabled = false;

		TossedMinionMovementBehavior tossedMinionMovementBehaviour = minion.GetComponent<TossedMinionMovementBehavior>();
		tossedMinionMovementBehaviour.enabled = false;

		PunchedMinionMovementBehavior punchedMinionMovementBehaviour = minion.GetComponent<PunchedMinionMovementBehavior>();
		punchedMinionMovementBehaviour.enabled = false;
		
		BoxCollider minionHitBox = minionTransform.FindChild("minion hit box").GetComponent<BoxCollider>();
		minionHitBox.enabled = false;

		MinionSpriteAnimationBehavior minionSpriteAnimationBehavior = minionTransform.FindChild("sprite").
			GetComponent<MinionSpriteAnimationBehavior>();
		minionSpriteAnimationBehavior.enabled = false;
		// Switched off and on so that the sprite animation runs its enable logic again on the
		// reused minion.
		minionSpriteAnimationBehavior.enabled = true;
	}
}
