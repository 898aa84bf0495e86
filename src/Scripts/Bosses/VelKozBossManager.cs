/*
 * Runs the VelKoz boss fight as a per-phase queue of actions. Each entry of phases is an action
 * list. SetNewAction picks the next action and its delay, SoftUpdate counts the delay down while
 * an action is pending, and ExecuteAction enables the matching attack component. Attack components
 * such as the summon and ray behaviors call SetNewAction when they finish, which advances the
 * queue. A hit advances the phase, which stops every attack and resets the action index and the
 * poro-approach target.
 */
using UnityEngine;
using System.Xml.Serialization;

public class VelKozBossManager : BossAttackManager
{
	private static VelKozBossManager mInstance;

	public float timeBeforeNewPhase;

	public float timeBeforeSummon;
	public float timeBeforePlasmaFission;
	public float timeBeforeVoidRift;
	public float timeBeforeLifeformDisintegrationRay;

	/// <summary>
	/// Indexed by phase minus one, like phases, so it needs an entry for each phase.
	/// </summary>
	public int[] numPorosToGrabPerPhase;

	public VelKozActionPhase[] phases;

	public VelKozSummonPorosBehavior summon;
	private VelKozPlasmaFissionBehavior plasmaFission;
	private VelKozVoidRiftBehavior voidRift;
	private VelKozLifeformDisintegrationRayBehavior lifeformDisintegrationRay;
	private VelKozMoveTowardsPlayerBehavior poroMovement;
	private VelKozCollisionBehavior collision;

	private int currentActionIndex;
	private Enums.VelKozActions _nextAction;
	private float currentTime;

	/// <summary>
	/// Set in both Awake and OnEnable, so it points at the most recently enabled manager.
	/// </summary>
	public static VelKozBossManager instance
	{
		get
		{
			return mInstance;
		}
	}

	public Enums.VelKozActions nextAction
	{
		get
		{
			return _nextAction;
		}
		set
		{
			_nextAction = value;
		}
	}

	private void Awake()
	{
		mInstance = this;
		summon = GetComponent<VelKozSummonPorosBehavior> ();
		plasmaFission = GetComponent<VelKozPlasmaFissionBehavior> ();
		voidRift = GetComponent<VelKozVoidRiftBehavior> ();
		lifeformDisintegrationRay = GetComponent<VelKozLifeformDisintegrationRayBehavior> ();
		poroMovement = GetComponent<VelKozMoveTowardsPlayerBehavior> ();
		collision = GetComponent<VelKozCollisionBehavior> ();
	}

	private void OnEnable()
	{
		mInstance = this;
		currentHealth = maxHealth;
		// The phase is reset to 0 so that IncrementPhase moves it to 1, the first entry of phases,
		// before the first action is queued.
		currentPhase = 0;
		IncrementPhase ();
		SetNewAction ();

		ControlsManager.StartInitialControlSequence ();

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher)
	{
		// None means nothing is pending, either because an attack is running or because the queue
		// is idle, and in that state the countdown does not run.
		if (nextAction != Enums.VelKozActions.None) {
			currentTime -= Time.deltaTime;
			if (currentTime <= 0.0f) {
				ExecuteAction ();
			}
		}
	}

	public override void SetNewAction()
	{
		if (enabled) {
			// currentPhase is 1-based.
			VelKozActionPhase phase = phases[currentPhase - 1];
			// After the last action of a phase, the index wraps to 0 and a new cycle is counted,
			// and the recursive call then picks again from the start.
			if (currentActionIndex >= phase.Length) {
				currentActionIndex = 0;
				numCyclesInPhase++;
				SetNewAction ();
			} else {
				nextAction = phase [currentActionIndex];
				// SummonPoros runs only in a phase's first cycle. Take a phase [SummonPoros,
				// VoidRift]: in the first cycle SummonPoros is queued with timeBeforeNewPhase and
				// VoidRift with timeBeforeVoidRift. In later cycles SummonPoros is skipped, so
				// VoidRift is queued at index 1, still with timeBeforeVoidRift. A phase that holds
				// only SummonPoros leaves nothing pending.
				if (numCyclesInPhase > 0 && nextAction == Enums.VelKozActions.SummonPoros) {
					if (phase.Length > 1) {
						currentActionIndex++;
						SetNewAction ();
					} else {
						nextAction = Enums.VelKozActions.None;
					}
				} else {
					// The first action of a cycle waits timeBeforeNewPhase, and every later action
					// waits the delay set for its own kind.
					if (currentActionIndex != 0) {
						switch (nextAction) {
						case Enums.VelKozActions.SummonPoros:
							currentTime = timeBeforeSummon;
							break;
						case Enums.VelKozActions.PlasmaFission:
							currentTime = timeBeforePlasmaFission;
							break;
						case Enums.VelKozActions.VoidRift:
							currentTime = timeBeforeVoidRift;
							break;
						case Enums.VelKozActions.LifeformDisintegrationRay:
							currentTime = timeBeforeLifeformDisintegrationRay;
							break;
						}
					} else {
						currentTime = timeBeforeNewPhase;
					}

					// The index moves past the queued action, so the next call picks the action
					// after it.
					collision.ReenableBox ();
					currentActionIndex++;
				}
			}
		}
	}

	protected override void ExecuteAction()
	{
		// Clearing nextAction after enabling the attack stops the countdown in SoftUpdate until
		// that attack calls SetNewAction.
		if (nextAction != Enums.VelKozActions.None) {
			switch (nextAction) {
			case Enums.VelKozActions.SummonPoros:
				summon.enabled = true;
				break;
			case Enums.VelKozActions.PlasmaFission:
				plasmaFission.enabled = true;
				break;
			case Enums.VelKozActions.VoidRift:
				voidRift.enabled = true;
				break;
			case Enums.VelKozActions.LifeformDisintegrationRay:
				lifeformDisintegrationRay.enabled = true;
				break;
			}

			nextAction = Enums.VelKozActions.None;
		}
	}

	public override void TakeHit()
	{
		// A hit moves to the next phase before health drops, and health is floored at 0. Clearing
		// nextAction and the timer leaves nothing queued until a later SetNewAction call.
		IncrementPhase ();
		currentHealth--;
		if (currentHealth < 0)
		{
			currentHealth = 0;
		}
		isBeingHit = true;

		nextAction = Enums.VelKozActions.None;
		currentTime = 0.0f;
	}

	public override void IncrementPhase()
	{
		StopAttacks ();

		currentPhase++;
		// The phase is capped at phases.Length, so hits past the last phase restart the last
		// phase's action list.
		if (currentPhase > phases.Length) {
			currentPhase = phases.Length;
		}

		currentActionIndex = 0;
		numCyclesInPhase = 0;
		nextAction = Enums.VelKozActions.None;

		// The approach component is restarted with the new phase's grab count, so phase 2 reads
		// numPorosToGrabPerPhase[1].
		if (poroMovement != null) {
			poroMovement.enabled = true;
			poroMovement.shouldMove = true;
			poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase [currentPhase - 1];
		}
	}

	public override void StopAttacks()
	{
		// Disables the three timed attacks, returns their projectiles, reticles and rays to their
		// pools, stops their sounds and switches back to the running animation.
		if (currentPhase >= 1) {
			nextAction = Enums.VelKozActions.None;
		}
		plasmaFission.enabled = false;
		voidRift.enabled = false;
		this.lifeformDisintegrationRay.enabled = false;

		PrefabManager.instance.ObjectPool ("plasmaFission").UnspawnAll ();
		PrefabManager.instance.ObjectPool ("plasmaFissionVertical").UnspawnAll ();
		PrefabManager.instance.ObjectPool ("plasmaFissionReticle").UnspawnAll ();
		PrefabManager.instance.ObjectPool ("voidRift").UnspawnAll ();
		BPRSoundManager.instance.StopSound (Constants.instance.VELKOZ_VOID_RIFT_SOUND);

		// The active ray clone is found by name so that its hit effect is destroyed before the ray
		// pool is emptied.
		GameObject lifeformDisintegrationRay = GameObject.Find ("lifeformDisintegrationRay(Clone)");
		if (lifeformDisintegrationRay != null) {
			lifeformDisintegrationRay.GetComponent<LifeformDisintegrationRayCollisionBehavior> ().DestroyHitEffect ();
		}
		PrefabManager.instance.ObjectPool ("lifeformDisintegrationRay").UnspawnAll ();
		BPRSoundManager.instance.StopSound (Constants.instance.VELKOZ_DISINTEGRATION_RAY_SOUND);
		VelKozAnimationController.instance.PlayRunningAnimation ();
	}

	public bool PhaseContains(Enums.VelKozActions action)
	{
		// The lookup uses currentPhase - 1, so it needs currentPhase to be at least 1, which
		// OnEnable ensures.
		return phases [currentPhase - 1].Contains (action);
	}
}
