/*
 * Runs the boss fight as a phase-based action scheduler. SetNewAction picks the next action from
 * the current phase's list and sets a countdown. SoftUpdate counts it down, and ExecuteAction
 * enables the matching behavior component, which later calls SetNewAction to keep the loop going.
 * TakeHit and DecrementPhase move the phase up or down; both stop running attacks and reset the
 * action index and cycle count. currentPhase is 1-based, so every per-phase array is read at
 * currentPhase-1.
 */
using UnityEngine;

public class LissandraBossManager : BossAttackManager {
	private static LissandraBossManager mInstance;
	public static LissandraBossManager instance {
		get { return mInstance; }
	}

	public float timeBeforeNewPhase;
	public float timeBeforeOldPhase;
	public float timeBeforeSummon;
	public float timeBeforeIceBlast;
	public float timeBeforeIceClaw;
	public float timeBeforeBump;
	public float timeBeforeFreeze;
	public float timeBeforeCircle;
	public float timeBeforeFlashFreeze;
	public float timeBeforeFreezeGround;

	/// <summary>
	/// These per-phase arrays are read at currentPhase-1, and currentPhase is clamped to
	/// 1..phases.Length, so each needs at least phases.Length entries.
	/// </summary>
	public int[] numPorosToGrabPerPhase;
	public LissandraActionPhase[] phases;
	public float[] iceShotSpeedModifiers;
	
	LissandraSummonPorosBehavior summon;
	LissandraShootingBehavior shoot;
	LissandraClawBehavior claw;
	LissandraBumpPlayerToMiddleBehavior bump;
	LissandraMoveAroundPlayerBehavior circle;
	LissandraFreezeGroundBehavior freezeGround;

	LissandraMoveTowardsPlayerBehavior poroMovement;
	LissandraCollisionBehavior collision;

	int currentActionIndex;
	Enums.LissandraActions nextAction;
	float currentTime;
	bool justDecremented;

	void Awake() {
		mInstance = this;

		summon = GetComponent<LissandraSummonPorosBehavior>();
		shoot = GetComponent<LissandraShootingBehavior>();
		claw = GetComponent<LissandraClawBehavior>();
		bump = GetComponent<LissandraBumpPlayerToMiddleBehavior>();
		circle = GetComponent<LissandraMoveAroundPlayerBehavior>();
		freezeGround = GetComponent<LissandraFreezeGroundBehavior>();

		poroMovement = GetComponent<LissandraMoveTowardsPlayerBehavior>();
		collision = GetComponent<LissandraCollisionBehavior>();
	}

	void OnEnable() {
		mInstance = this;

		// Setting currentPhase to 0 and then calling IncrementPhase starts the fight at phase 1,
		// with attacks stopped and the index and cycle count reset.
		currentHealth = maxHealth;
		currentPhase = 0;
		IncrementPhase();
		SetNewAction();

		if (poroMovement != null) {
			poroMovement.enabled = true;
		}

		justDecremented = false;
		ControlsManager.StartInitialControlSequence();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		// None means nothing is pending, so the countdown pauses until SetNewAction queues
		// something.
		if(nextAction != Enums.LissandraActions.None) {
			currentTime -= Time.deltaTime;
			if(currentTime <= 0) {
				ExecuteAction();
			}
		}
	}

	public override void SetNewAction() {
		// When the index runs past the end of the phase, it wraps to 0, counts a finished cycle
		// and picks again. After the first cycle, SummonPoros, BumpBlitzToMiddle and FreezeGround
		// are skipped. Example: for [SummonPoros, ShootIceShot, FireIceClaw], cycle one runs all
		// three, and later cycles run only the shot and the claw.
		if (enabled) {
			LissandraActionPhase currentPhaseActions = phases[currentPhase-1];
			if (currentActionIndex >= currentPhaseActions.Length) {
				currentActionIndex = 0;
				numCyclesInPhase++;
				SetNewAction();
			} else {
				nextAction = currentPhaseActions[currentActionIndex];

				if(numCyclesInPhase > 0 && (nextAction == Enums.LissandraActions.SummonPoros || nextAction == Enums.LissandraActions.BumpBlitzToMiddle || nextAction == Enums.LissandraActions.FreezeGround)) {
					currentActionIndex++;
					SetNewAction();
					return;
				}

				// timeBeforeNewPhase is the default and stays in use when index 0 is chosen. A
				// just-decremented phase uses timeBeforeOldPhase instead, and any later index uses
				// the per-action delay. When index 0 was skipped, the first action taken sits at
				// index 1, so it gets the per-action delay.
				currentTime = timeBeforeNewPhase;
				if(justDecremented) {
					justDecremented = false;
					currentTime = timeBeforeOldPhase;
				} else if(currentActionIndex != 0) { //not first spawn
					switch(nextAction) {
						case Enums.LissandraActions.SummonPoros:
							currentTime = timeBeforeSummon;
							break;
						case Enums.LissandraActions.ShootIceShot:
							currentTime = timeBeforeIceBlast;
							break;
						case Enums.LissandraActions.FireIceClaw:
							currentTime = timeBeforeIceClaw;
							break;
						case Enums.LissandraActions.BumpBlitzToMiddle:
							currentTime = timeBeforeBump;
							break;
						case Enums.LissandraActions.FreezeScreen:
							currentTime = timeBeforeFreeze;
							break;
						case Enums.LissandraActions.MoveAroundBlitz:
							currentTime = timeBeforeCircle;
							break;
						case Enums.LissandraActions.FlashFreeze:
							currentTime = timeBeforeFlashFreeze;
							break;
						case Enums.LissandraActions.FreezeGround:
							currentTime = timeBeforeFreezeGround;
							break;
					}
				}
				
				// The collision box is re-enabled before every action except the bump.
				if(nextAction != Enums.LissandraActions.BumpBlitzToMiddle) {
					collision.ReenableBox();
				}

				// The index advances after the choice, so the next call reads the following entry.
				currentActionIndex++;
			}
		}
	}

	/// <summary>
	/// Clearing nextAction at the end makes SoftUpdate idle until the enabled behavior, or a phase
	/// change, calls SetNewAction again.
	/// </summary>
	protected override void ExecuteAction() {
		if(nextAction != Enums.LissandraActions.None) {
			switch(nextAction) {
				case Enums.LissandraActions.SummonPoros:
					summon.enabled = true;
					break;
				case Enums.LissandraActions.ShootIceShot:
					// Tracking lasts 3 in the first cycle and 4 after that. A volley is 2 shots in
					// phase 1 and 3 in any later phase, and the speed modifier comes from the
					// per-phase array.
					shoot.timeToTrack = numCyclesInPhase == 0 ? 3 : 4;
					shoot.numTimesToShoot = currentPhase == 1 ? 2 : 3;
					shoot.modifier = iceShotSpeedModifiers[currentPhase-1];
					shoot.enabled = true;
					break;
				case Enums.LissandraActions.FireIceClaw:
					claw.enabled = true;
					break;
				case Enums.LissandraActions.BumpBlitzToMiddle:
					bump.enabled = true;
					break;
				case Enums.LissandraActions.MoveAroundBlitz:
					// The circle's center is the player transform, read at execution time.
					circle.center = ChampionManager.instance.playerTransform;
					circle.enabled = true;
					break;
				case Enums.LissandraActions.FreezeGround:
					freezeGround.enabled = true;
					break;
			}
		}
		nextAction = Enums.LissandraActions.None;
	}

	public override void TakeHit() {
		// IncrementPhase already stops attacks. Health is then clamped at 0, and the timer and
		// action are cleared, so nothing runs until SetNewAction is called again.
		IncrementPhase();
		currentHealth--;
		if(currentHealth < 0) {
			currentHealth = 0;
		}
		isBeingHit = true;

		nextAction = Enums.LissandraActions.None;
		currentTime = 0;
	}

	public override void IncrementPhase() {
		StopAttacks();
		currentPhase++;
		// Hits past the last phase keep the last phase. Example: with 3 phases, 3 becomes 4 and is
		// clamped back to 3, but the index and cycle count still reset.
		if(currentPhase > phases.Length) {
			currentPhase = phases.Length;
		}
		currentActionIndex = 0;
		numCyclesInPhase = 0;
		nextAction = Enums.LissandraActions.None;
		if(poroMovement != null) {
			poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase-1];
		}
	}

	/// <summary>
	/// Steps back one phase, clamped to 1, and resets poro progress, speed and player animations.
	/// It flags justDecremented so the first action waits timeBeforeOldPhase, then schedules that
	/// action at once.
	/// </summary>
	public void DecrementPhase() {
		StopAttacks();
		currentPhase--;
		if(currentPhase < 1) {
			currentPhase = 1;
		}
		currentActionIndex = 0;
		numCyclesInPhase = 0;
		nextAction = Enums.LissandraActions.None;
		if(poroMovement != null) {
			poroMovement.ResetNumPorosGrabbed();
		}
		SpeedManager.instance.ResetSpeed();
		PlayerAnimationController.instance.ResumeAllAnimations();
		justDecremented = true;

		SetNewAction();
	}

	/// <summary>
	/// Turning each running attack behavior off triggers its own OnDisable cleanup. Pooled ice
	/// shots, claws and warnings are also returned, and the claw sound is stopped.
	/// </summary>
	public override void StopAttacks() {
		if(shoot.enabled) {
			shoot.enabled = false;
		}
		if(claw.enabled) {
			claw.enabled = false;
		}
		if(bump.enabled) {
			bump.enabled = false;
		}
		if(circle.enabled) {
			circle.enabled = false;
		}
		if(freezeGround.enabled) {
			freezeGround.enabled = false;
		}

		nextAction = Enums.LissandraActions.None;
		PrefabManager.instance.ObjectPool("iceShot").UnspawnAll();
		PrefabManager.instance.ObjectPool("iceClawNew").UnspawnAll();
		PrefabManager.instance.ObjectPool("iceClawWarning").UnspawnAll();
		BPRSoundManager.instance.StopSound(Constants.instance.ICE_CLAW_MOVEMENT_SOUND, 0);
	}
}
