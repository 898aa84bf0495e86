/*
 * Runs the Veigar fight as a singleton that schedules attacks from per-phase action lists.
 * OnEnable resets health, steps into phase 1 and picks the first action. SoftUpdate counts
 * currentTime down only while an action is pending; at zero, ExecuteAction enables that action's
 * behaviour component and clears nextAction. Attack behaviours such as the summon and
 * primordial-burst components call SetNewAction when they finish, which queues the next action
 * with its delay. TakeHit advances the phase and cancels any pending action.
 */
using UnityEngine;

public class VeigarBossManager : BossAttackManager {
	private static VeigarBossManager mInstance = null;
	public static VeigarBossManager instance {
		get {
			return mInstance;
		}
	}

	public float timeBeforeNewPhase;
	public float timeBeforeSummon;
	public float timeBeforeFatPoro;
	public float timeBeforeEventHorizon;
	public float timeBeforePrimordialBurst;
	/// <summary>
	/// Indexed with currentPhase - 1, like phases, so it needs at least as many entries as phases.
	/// </summary>
	public int[] numPorosToGrabPerPhase;
	public VeigarActionPhase[] phases;

	public VeigarSummonPorosBehavior summon;
	private VeigarFatPoroBehavior fatPoro;
	private VeigarEventHorizonBehavior eventHorizon;
	private VeigarPrimordialBurstBehavior primordialBurst;
	private VeigarMoveTowardsPlayerBehavior poroMovement;
	private VeigarCollisionBehavior collision;

	/// <summary>
	/// Position of the next entry to read in the current phase's action list; it advances after
	/// each action is queued.
	/// </summary>
	private int currentActionIndex;
	private Enums.VeigarActions _nextAction;
	public Enums.VeigarActions nextAction {
		get {
			return _nextAction;
		}
		set {
			_nextAction = value;
		}
	}
	private float currentTime;

	private void Awake() {
		mInstance = this;
		summon = GetComponent<VeigarSummonPorosBehavior>();
		fatPoro = GetComponent<VeigarFatPoroBehavior>();
		eventHorizon = GetComponent<VeigarEventHorizonBehavior>();
		primordialBurst = GetComponent<VeigarPrimordialBurstBehavior>();
		poroMovement = GetComponent<VeigarMoveTowardsPlayerBehavior>();
		collision = GetComponent<VeigarCollisionBehavior>();
	}

	private void OnEnable() {
		mInstance = this;
		currentHealth = maxHealth;
		// Starting from 0 lets IncrementPhase bring the phase to 1 and set up the poro grab count
		// for the first phase.
		currentPhase = 0;
		IncrementPhase();
		SetNewAction();
		ControlsManager.StartInitialControlSequence();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		if (nextAction != Enums.VeigarActions.None) {
			currentTime -= Time.deltaTime;
			if (currentTime <= 0) {
				ExecuteAction();
			}
		}
	}

	/// <summary>
	/// Does nothing while the manager is disabled. currentPhase is 1-based, so the phase list is
	/// read at currentPhase - 1. Reaching the end of a list wraps to index 0, counts a completed
	/// cycle and tries again.
	/// </summary>
	public override void SetNewAction() {
		if (enabled) {
			VeigarActionPhase currentPhaseInfo = phases[currentPhase - 1];
			if (currentActionIndex >= currentPhaseInfo.Length) {
				currentActionIndex = 0;
				numCyclesInPhase++;
				SetNewAction();
			}
			else {
				nextAction = currentPhaseInfo[currentActionIndex];
				// SummonPoros only runs in a phase's first cycle. In later cycles it is skipped.
				// If it is the phase's only action, nextAction becomes None, and SoftUpdate then
				// never counts down, so the boss stays idle until something else calls
				// SetNewAction.
				if (numCyclesInPhase > 0 && nextAction == Enums.VeigarActions.SummonPoros) {
					if (currentPhaseInfo.Length > 1) {
						currentActionIndex++;
						SetNewAction();
					}
					else {
						nextAction = Enums.VeigarActions.None;
					}
				}
				else {
					// Index 0, including each wrap back to 0, waits timeBeforeNewPhase; every
					// other slot waits its action's own delay. For example, the list [SummonPoros,
					// FatPoro] gives SummonPoros after timeBeforeNewPhase and FatPoro after
					// timeBeforeFatPoro. In cycle 1 SummonPoros is skipped, so FatPoro waits
					// timeBeforeFatPoro.
					if (currentActionIndex != 0) {
						switch (nextAction) {
							case Enums.VeigarActions.SummonPoros:
								currentTime = timeBeforeSummon;
								break;
							case Enums.VeigarActions.FatPoro:
								currentTime = timeBeforeFatPoro;
								break;
							case Enums.VeigarActions.EventHorizon:
								currentTime = timeBeforeEventHorizon;
								break;
							case Enums.VeigarActions.PrimordialBurst:
								currentTime = timeBeforePrimordialBurst;
								break;
						}
					}
					else {
						currentTime = timeBeforeNewPhase;
					}
					if (collision != null) {
						collision.ReenableBox();
					}
					currentActionIndex++;
				}
			}
		}
	}

	protected override void ExecuteAction() {
		if (nextAction != Enums.VeigarActions.None) {
			switch (nextAction) {
				case Enums.VeigarActions.SummonPoros:
					summon.enabled = true;
					break;
				case Enums.VeigarActions.FatPoro:
					fatPoro.enabled = true;
					break;
				case Enums.VeigarActions.EventHorizon:
					eventHorizon.enabled = true;
					break;
				case Enums.VeigarActions.PrimordialBurst:
					primordialBurst.enabled = true;
					break;
			}
			nextAction = Enums.VeigarActions.None;
		}
	}

	/// <summary>
	/// IncrementPhase runs before the health change, so every hit moves to the next phase. Clearing
	/// nextAction and currentTime stops the countdown until SetNewAction is called again.
	/// </summary>
	public override void TakeHit() {
		IncrementPhase();
		currentHealth--;
		if (currentHealth < 0) {
			currentHealth = 0;
		}
		isBeingHit = true;
		nextAction = Enums.VeigarActions.None;
		currentTime = 0;
	}
	
	public override void IncrementPhase() {
		StopAttacks();
		currentPhase++;
		// Clamping keeps currentPhase - 1 a valid index, so hits after the final phase stay in the
		// last phase.
		if (currentPhase > phases.Length) {
			currentPhase = phases.Length;
		}
		
		currentActionIndex = 0;
		numCyclesInPhase = 0;
		nextAction = Enums.VeigarActions.None;
		if (poroMovement != null) {
			poroMovement.enabled = true;
			poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase - 1];
		}
	}
	
	/// <summary>
	/// The summon behaviour is not switched off here; only the three attack components are. All
	/// spawned primordial-burst projectiles are returned to their pool.
	/// </summary>
	public override void StopAttacks() {
		if (currentPhase >= 1) {
			nextAction = Enums.VeigarActions.None;
		}
		fatPoro.enabled = false;
		eventHorizon.enabled = false;
		primordialBurst.enabled = false;
		PrefabManager.instance.ObjectPool("primordialBurst").UnspawnAll();

		GameObject[] eventHorizons = GameObject.FindGameObjectsWithTag("eventHorizon");
		// FindGameObjectsWithTag returns an empty array rather than null when nothing matches, so
		// the sound stop below runs on every call.
		if (eventHorizons != null) {
			for (int i = 0; i < eventHorizons.Length; i++) {
				Transform currHorizon = eventHorizons[i].transform;
				currHorizon.Find("top pillar").GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
				currHorizon.Find("bottom pillar").GetComponent<tk2dSpriteAnimator>().PlayFrom("event_horizon_pillar_disappear", 0);
				currHorizon.Find("top pillar/glow").GetComponent<tk2dSpriteAnimator>().PlayFrom("event_horizon_glow_dissipate", 0);
			}
			BPRSoundManager.instance.StopSound(Constants.instance.VEIGAR_EVENT_HORIZON_SOUND, 0);
		}
	}
}
