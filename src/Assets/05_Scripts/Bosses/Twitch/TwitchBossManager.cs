/*
 * Singleton scheduler for the boss's attacks. phases holds one TwitchActionPhase per phase, each
 * an ordered list of actions, and currentPhase is 1-based, so phases[currentPhase - 1] is the
 * active one. SetNewAction picks the next action and its delay, SoftUpdate counts the delay down,
 * and ExecuteAction enables the matching attack behaviour, which calls SetNewAction again when it
 * finishes. TakeHit moves to the next phase through IncrementPhase, which stops attacks and resets
 * the action index and cycle count.
 */
using UnityEngine;

public class TwitchBossManager : BossAttackManager {
	private static TwitchBossManager		mInstance;

	public float 					timeBeforeNewPhase;
	public float					timeBeforeManholeAttack;
	public float					timeBeforeSummon;
	public float					timeBeforeVenomCask;
	public float					timeBeforeAmbush;
	public float					timeBeforeRatTaTatTat;

	/// <summary>
	/// Indexed with currentPhase - 1, so it needs an entry for each phase.
	/// </summary>
	public int[] 					numPorosToGrabPerPhase;
	public TwitchActionPhase[] 		phases;

	public TwitchSummonPorosBehavior	summon;
	private TwitchManholeAttackBehavior	manhole;
	private TwitchVenomCaskBehavior		venomCask;
	private TwitchAmbushBehavior		ambush;
	private TwitchRatTaTatTatBehavior	ratTaTatTat;
	private TwitchMoveTowardsPlayerBehavior poroMovement;
	private TwitchCollisionBehavior		collision;
	private TwitchInvisibilityBehavior invisibility;

	private int currentActionIndex;
	private Enums.TwitchActions _nextAction;
	private float currentTime;

	#region Singleton Methods
	public static TwitchBossManager instance {
		get {
			return mInstance;
		}
	}

	public Enums.TwitchActions nextAction {
		get {
			return _nextAction;
		}
		set {
			_nextAction = value;
		}
	}
	#endregion
	private void Awake () {
		mInstance = this;

		summon = GetComponent<TwitchSummonPorosBehavior>();
		manhole = GetComponent<TwitchManholeAttackBehavior>();
		venomCask = GetComponent<TwitchVenomCaskBehavior>();
		ambush = GetComponent<TwitchAmbushBehavior>();
		ratTaTatTat = GetComponent<TwitchRatTaTatTatBehavior>();
		poroMovement = GetComponent<TwitchMoveTowardsPlayerBehavior>();
		collision = GetComponent<TwitchCollisionBehavior>();
		invisibility = GetComponent<TwitchInvisibilityBehavior>();
	}

	private void OnEnable() {
		mInstance = this;

		currentHealth = maxHealth;

		currentPhase = 0;
		// currentPhase goes from 0 to 1 here, and IncrementPhase also resets the action index, the
		// cycle count and the poro range.
		IncrementPhase();

		SetNewAction();

		ControlsManager.StartInitialControlSequence();

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		// None means no action is pending, so the timer runs only while an action is queued.
		if (nextAction != Enums.TwitchActions.None) {
			currentTime -= Time.deltaTime;
			if (currentTime <= 0) {
				ExecuteAction();
			}
		}
	}

	public override void SetNewAction() {
		if (this.enabled) {
			TwitchActionPhase currentPhaseObject = phases[currentPhase - 1];
			// At the end of the phase's list the index wraps to 0 and a cycle is counted, then the
			// call repeats to pick the first action again.
			if (currentActionIndex >= currentPhaseObject.Length) {
				currentActionIndex = 0;
				numCyclesInPhase++;
				SetNewAction();
			}
			else {
				nextAction = currentPhaseObject[currentActionIndex];
				// After the first cycle, manhole, summon and rat-tat-tat actions are skipped.
				// Example with phase [ManholeAttack, VenomCask]: the first cycle runs both; later
				// cycles skip index 0 and run VenomCask each time. A one-action phase with a
				// skipped action leaves nextAction as None, so nothing more is scheduled.
				if (numCyclesInPhase > 0 &&
				    (
						nextAction == Enums.TwitchActions.ManholeAttack ||
					    nextAction == Enums.TwitchActions.SummonPoros ||
						nextAction == Enums.TwitchActions.RatTaTatTat ||
						nextAction == Enums.TwitchActions.ManholeAttackX3)
					) {
					if (currentPhaseObject.Length > 1) {
						currentActionIndex++;
						SetNewAction();
					}
					else {
						nextAction = Enums.TwitchActions.None;
					}
				}
				else {
					// The first action of a cycle waits timeBeforeNewPhase; every other action
					// waits its own delay.
					if (currentActionIndex != 0) {
						switch (nextAction) {
							case Enums.TwitchActions.ManholeAttack:		currentTime = timeBeforeManholeAttack;	break;
							case Enums.TwitchActions.ManholeAttackX3:	currentTime = timeBeforeManholeAttack;	break;
							case Enums.TwitchActions.SummonPoros:		currentTime = timeBeforeSummon;			break;
							case Enums.TwitchActions.VenomCask:			currentTime = timeBeforeVenomCask;		break;
							case Enums.TwitchActions.Ambush:			currentTime = timeBeforeAmbush;			break;
							case Enums.TwitchActions.RatTaTatTat:		currentTime = timeBeforeRatTaTatTat;	break;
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
		if (nextAction != Enums.TwitchActions.None) {
			switch (nextAction) {
			// Rows of poros per phase: phase 1 gets 1, phase 2 gets an integer from 2 to 4 because
			// the upper bound is excluded, and later phases get 4 or 5.
			case Enums.TwitchActions.ManholeAttack:		manhole.numPoroRowsToSpawnManhole = (currentPhase <= 1) ? 1 : ((currentPhase == 2) ? Random.Range(2, 5) : Random.Range(4, 6));	manhole.enabled = true;		break;
			case Enums.TwitchActions.ManholeAttackX3:	manhole.numPoroRowsToSpawnManhole = (currentPhase <= 1) ? 1 : ((currentPhase == 2) ? Random.Range(2, 5) : Random.Range(4, 6));	manhole.enabled = true;		break;
			case Enums.TwitchActions.SummonPoros:		summon.enabled = true;																															break;
			// The cask fires from where the boss stands when the current phase also contains
			// Ambush.
			case Enums.TwitchActions.VenomCask:			venomCask.fireFromCurrentSpot = phases[currentPhase - 1].Contains(Enums.TwitchActions.Ambush);													venomCask.enabled = true;	break;
			case Enums.TwitchActions.Ambush:			ambush.enabled = true;																															break;
			case Enums.TwitchActions.RatTaTatTat:		ratTaTatTat.enabled = true;																														break;
			}
			// Clearing the action stops the SoftUpdate countdown until SetNewAction queues
			// another.
			nextAction = Enums.TwitchActions.None;
		}
	}

	/// <summary>
	/// IncrementPhase runs first and stops all attacks. Health is clamped at 0, and nextAction
	/// stays None, so no action runs until SetNewAction is called again.
	/// </summary>
	public override void TakeHit() {
		IncrementPhase();
		currentHealth--;
		if (currentHealth < 0) {
			currentHealth = 0;
		}
		isBeingHit = true;

		ratTaTatTat.EndSelf();
		invisibility.enabled = false;
		nextAction = Enums.TwitchActions.None;
		currentTime = 0;
	}

	public override void IncrementPhase() {
		StopAttacks();
		currentPhase++;
		// Extra hits past the last phase keep the final phase, so phases and
		// numPorosToGrabPerPhase are never indexed past their ends.
		if (currentPhase > phases.Length) {
			currentPhase = phases.Length;
		}
		currentActionIndex = 0;
		numCyclesInPhase = 0;
		nextAction = Enums.TwitchActions.None;
		if (poroMovement != null) {
			poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase - 1];
		}
	}

	public override void StopAttacks() {
		if (currentPhase >= 1) {
			nextAction = Enums.TwitchActions.None;
		}
		manhole.enabled = false;
		venomCask.enabled = false;
		ambush.enabled = false;

		PrefabManager.instance.ObjectPool("venomCask").UnspawnAll();
		PrefabManager.instance.ObjectPool("venomCaskGoop").UnspawnAll();
		GameObject[] snapTraps = GameObject.FindGameObjectsWithTag("yordleSnapTrap");
		if (snapTraps != null && snapTraps.Length > 0) {
			// Each object tagged yordleSnapTrap is removed through its RemovePastBoundaryBehavior,
			// so each one must carry that component.
			for (int i = snapTraps.Length - 1; i >= 0; i--) {
				snapTraps[i].GetComponent<RemovePastBoundaryBehavior>().RemoveObject(false, false, false);
			}
		}

		BPRSoundManager.instance.StopSound(Constants.instance.TWITCH_VENOM_CASK_SOUND);
	}

	/// <summary>
	/// Valid only once currentPhase is at least 1.
	/// </summary>
	public bool CurrentPhaseContains(Enums.TwitchActions action) {
		return phases[currentPhase - 1].Contains(action);
	}
}
