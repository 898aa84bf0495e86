/*
 * Sequences Annie's boss fight. Each phase is a list of actions, and the manager queues one at a
 * time, counts down that action's delay in SoftUpdate, then enables the matching attack component.
 * The attack components call SetNewAction when they finish, which queues the next action and wraps
 * to the start of the phase when the list runs out. Each hit moves to the next phase, clamped at
 * the last one, stopping running attacks and resetting the action index and cycle count.
 */
using UnityEngine;

public class AnnieBossManager : BossAttackManager {
	
	private static AnnieBossManager mInstance;
	
	public float timeBeforeNewPhase;
	public float timeBeforeSummon;
	public float timeBeforeDisintegrate;
	public float timeBeforeTibbers;
	public float timeBeforeShield;
	public float timeBeforeHop;
	public float timeBeforeIncinerate;
	
	public int[] numPorosToGrabPerPhase;

	public AnnieActionPhase[] phases;
	
	public AnnieSummonPorosBehavior summon;
	
	private AnnieDisintegrateBehavior disintegrate;
	
	private AnnieTibbersBehavior tibbers;
	
	private AnnieMoltenShieldChargeBehavior shield;
	
	private AnnieScreenHopBehavior hop;
	
	private AnnieIncinerateBehavior incinerate;
	
	private AnnieMoveTowardsPlayerBehavior poroMovement;
	private AnnieCollisionBehavior collision;

	private int currentActionIndex;
	
	private Enums.AnnieActions _nextAction;
	
	private float currentTime;
	
	public static AnnieBossManager instance {
		get {
			return mInstance;
		}
	}
	
	public Enums.AnnieActions nextAction {
		get {
			return _nextAction;
		}
		set {
			_nextAction = value;
		}
	}
	
	private void Awake() {
		mInstance = this;
		
		summon = GetComponent<AnnieSummonPorosBehavior>();
		disintegrate = GetComponent<AnnieDisintegrateBehavior>();
		tibbers = GetComponent<AnnieTibbersBehavior>();
		shield = GetComponent<AnnieMoltenShieldChargeBehavior>();
		hop = GetComponent<AnnieScreenHopBehavior>();
		incinerate = GetComponent<AnnieIncinerateBehavior>();
		
		poroMovement = GetComponent<AnnieMoveTowardsPlayerBehavior>();
		collision = GetComponent<AnnieCollisionBehavior>();
	}
	
	private void OnEnable() {
		mInstance = this;
		
		currentHealth = maxHealth;
		// currentPhase is set to 0 first so IncrementPhase lands on phase 1, and its StopAttacks
		// call does nothing because the phase check fails.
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
		// The countdown only runs while an action is queued; ExecuteAction clears nextAction, so
		// each queued action fires once.
		if(nextAction != Enums.AnnieActions.None) {
			currentTime -= Time.deltaTime;
			
			if(currentTime <= 0f) {
				ExecuteAction();
			}
		}
	}
	
	public override void SetNewAction() {
		if(this.enabled) {
			// currentPhase is 1-based, so phase 1 is phases[0].
			AnnieActionPhase phase = phases[currentPhase - 1];
			
			// Past the end of the phase: wrap to the first action, count a completed cycle and try
			// again.
			if(currentActionIndex >= phase.Length) {
				currentActionIndex = 0;
				numCyclesInPhase++;
				
				SetNewAction();
			}
			else {
				nextAction = phase[currentActionIndex];
			
				//Allow for poro summoning and tibbers to only happen once during a phase, but further times can be skipped
				if(numCyclesInPhase > 0 && (nextAction == Enums.AnnieActions.SummonPoros || nextAction == Enums.AnnieActions.TibbersBack || nextAction == Enums.AnnieActions.TibbersFront)) {
					// A single-action phase whose only action is skippable has nothing else to
					// queue, so the boss idles with no action.
					if(phase.Length > 1) {
						currentActionIndex++;
						
						SetNewAction();
					}
					else {
						nextAction = Enums.AnnieActions.None;
					}
					
					return;
				}
				
				// Checked before currentActionIndex is incremented, so the first action of every
				// cycle waits timeBeforeNewPhase, not just the first of a new phase; after a wrap
				// the index is 0 again.
				if(currentActionIndex != 0) {
					//Set the time to wait based on the action
					switch(nextAction) {
						case Enums.AnnieActions.SummonPoros:
							currentTime = timeBeforeSummon;
							break;
						case Enums.AnnieActions.Disintegrate:
							currentTime = timeBeforeDisintegrate;
							break;
						case Enums.AnnieActions.TibbersFront:
						case Enums.AnnieActions.TibbersBack:
							currentTime = timeBeforeTibbers;
							break;
						case Enums.AnnieActions.MoltenShield:
							currentTime = timeBeforeShield;
							break;
						case Enums.AnnieActions.Hop:
							currentTime = timeBeforeHop;
							break;
						case Enums.AnnieActions.Incinerate:
							currentTime = timeBeforeIncinerate;
							break;
					}
				}
				else {
					currentTime = timeBeforeNewPhase;
				}
			
				// Re-enables Annie's collision box whenever the current phase has no TibbersFront
				// action.
				if(!CurrentPhaseContains(Enums.AnnieActions.TibbersFront)) {
					collision.ReenableBox();
				}
			
				currentActionIndex++;
			}
		}
	}
	
	protected override void ExecuteAction() {
		if(nextAction != Enums.AnnieActions.None) {
			//Start the action based on the enum
			switch(nextAction) {
				case Enums.AnnieActions.SummonPoros:
					summon.enabled = true;
					break;
				case Enums.AnnieActions.Disintegrate:
					disintegrate.enabled = true;
					break;
				case Enums.AnnieActions.TibbersBack:
					tibbers.tibbersRelativeX = -1.2f;
					tibbers.enabled = true;
					break;
				case Enums.AnnieActions.TibbersFront:
					tibbers.tibbersRelativeX = 1.5f;
					tibbers.enabled = true;
					break;
				case Enums.AnnieActions.MoltenShield:
					shield.enabled = true;
					break;
				case Enums.AnnieActions.Hop:
					hop.enabled = true;
					break;
				case Enums.AnnieActions.Incinerate:
					incinerate.enabled = true;
					break;
			}
			
			nextAction = Enums.AnnieActions.None;
		}
	}
	
	/// <summary>
	/// A hit advances the phase before lowering health, which is floored at 0, and clears
	/// nextAction so no attack starts until SetNewAction is called again.
	/// </summary>
	public override void TakeHit() {
		IncrementPhase();
		
		currentHealth--;
		
		if(currentHealth < 0) {
			currentHealth = 0;
		}
		
		isBeingHit = true;
		
		nextAction = Enums.AnnieActions.None;
		currentTime = 0f;
	}
	
	public override void IncrementPhase() {
		// Runs before the increment, so StopAttacks works on the phase being left.
		StopAttacks();
		
		currentPhase++;
		
		// Clamped so extra hits replay the last phase: with 3 phases, a hit in phase 3 keeps
		// currentPhase at 3 and restarts its sequence at index 0.
		if(currentPhase > phases.Length) {
			currentPhase = phases.Length;
		}
		
		currentActionIndex = 0;
		
		numCyclesInPhase = 0;
		
		nextAction = Enums.AnnieActions.None;
		
		AnnieActionPhase phase = phases[currentPhase - 1];
		
		if(poroMovement != null) {
			//Turned off when hops are spawned so she can instead center on top of powers
			poroMovement.enabled = !phase.Contains(Enums.AnnieActions.Hop);
		
			// numPorosToGrabPerPhase is indexed like phases, so it needs at least as many entries.
			poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase - 1];
		}
	}
	
	public override void StopAttacks() {
		//Only disable on further actions
		if(currentPhase >= 1) {
			if(disintegrate.enabled) {
				disintegrate.enabled = false;
			}
			
			if(this.tibbers.enabled) {
				this.tibbers.enabled = false;
			}
			
			if(shield.enabled) {
				shield.enabled = false;
			}
			
			if(hop.enabled) {
				hop.enabled = false;
			}
			
			if(incinerate.enabled) {
				incinerate.enabled = false;
			}
			
			GetComponent<AnnieMoltenShieldBehavior>().isOn = false;
		
			nextAction = Enums.AnnieActions.None;
		
			// If a Tibbers clone exists, its own behavior is stopped. When the phase being left
			// uses TibbersBack, Tibbers is also sent along X to the player-relative point from
			// TibbersGrowingMovementBehavior, arriving in 0.5 seconds.
			GameObject tibbers = GameObject.Find("tibbers(Clone)");
		
			if(tibbers != null) {
				tibbers.GetComponent<TibbersBehavior>().enabled = false;
				
				AnnieActionPhase phase = phases[currentPhase - 1];
				
				if(phase.Contains(Enums.AnnieActions.TibbersBack)) {
					MoveToPositionRelativeToTargetBehavior tibbersMovement = tibbers.GetComponent<MoveToPositionRelativeToTargetBehavior>();
			
					tibbersMovement.target = ChampionManager.instance.playerTransform;
					tibbersMovement.timeToArriveAtDestination = 0.5f;
			
					tibbersMovement.relativeDestination = new Vector3(tibbers.GetComponent<TibbersGrowingMovementBehavior>().destinationXRelativeToPlayer, 0f, 0f);
			
					tibbersMovement.moveX = true;
					tibbersMovement.moveY = false;
					tibbersMovement.moveZ = false;
			
					tibbersMovement.enabled = true;
				}
			}
		
			// Removes any disintegrate shots and warnings still on screen.
			PrefabManager.instance.ObjectPool("disintegrateShot").UnspawnAll();
			PrefabManager.instance.ObjectPool("warning").UnspawnAll();
		}
	}
	
	public bool CurrentPhaseContains(Enums.AnnieActions action) {
		// Needs currentPhase to be at least 1, which OnEnable guarantees.
		return phases[currentPhase - 1].Contains(action);
	}
	
}
