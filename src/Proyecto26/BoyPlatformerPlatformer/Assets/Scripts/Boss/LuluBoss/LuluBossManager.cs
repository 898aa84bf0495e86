/*
 * Runs Lulu's attack cycle. Each phase is a LuluActionPhase, a list of actions. SetNewAction picks
 * the next entry and its delay, SoftUpdate counts the delay down, and ExecuteAction enables the
 * matching behavior component. That behavior calls SetNewAction again when it finishes, as
 * LuluSummonPorosBehavior does. TakeHit moves on to the next phase, which stops running attacks
 * and resets the cycle.
 */
using UnityEngine;

public class LuluBossManager : BossAttackManager {

	private static LuluBossManager mInstance;

	public static LuluBossManager instance {
		get {
			return mInstance;
		}
	}

	public float timeBeforeNewPhase;
	public float timeBeforeSummon;
	public float timeBeforeWhimsy;
	public float timeBeforeShield;

	public int[] numPorosToGrabPerPhase;

	public LuluActionPhase[] phases;

	private LuluSummonPorosBehavior summon;
	private LuluWhimsyShootingBehavior whimsy;
	private LuluShieldPorosBehavior shield;
	private LuluSlowBlitzBehavior slow;

	public int[] shieldsPerPhase;

	private LuluMoveTowardsPlayerBehavior poroMovement;
	private LuluCollisionBehavior collision;

	private int currentActionIndex;
	private Enums.LuluActions nextAction;
	private float currentTime;

	private PlayerMovementBehavior playerMovement;
	
	void Awake() {
		LuluBossManager.mInstance = this;
		this.summon = this.GetComponent<LuluSummonPorosBehavior>();
		this.whimsy = this.GetComponent<LuluWhimsyShootingBehavior>();
		this.shield = this.GetComponent<LuluShieldPorosBehavior>();
		this.slow = this.GetComponent<LuluSlowBlitzBehavior>();
		this.poroMovement = this.GetComponent<LuluMoveTowardsPlayerBehavior>();
		this.collision = this.GetComponent<LuluCollisionBehavior>();
		
		this.playerMovement = ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>();
	}
	
	void OnEnable() {
		LuluBossManager.mInstance = this;

		this.currentHealth = this.maxHealth;
	
		this.currentPhase = 0;
		// currentPhase is set to 0 first so that IncrementPhase brings it to 1, the first entry of
		// phases.
		this.IncrementPhase();
		this.SetNewAction();

		if (this.poroMovement != null) {
			this.poroMovement.enabled = true;
		}

		ControlsManager.StartInitialControlSequence();

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		if (this.nextAction != Enums.LuluActions.None) {
			this.currentTime = this.currentTime - Time.deltaTime;
			if (this.currentTime <= 0.0f) {
				this.ExecuteAction();
			}
		}
	}

	public override void SetNewAction() {
		if (this.enabled) {
			// From phase 2 on, a slow blitz is added alongside the chosen action when pix has not
			// been punched this phase and the player is at full speed.
			if (!PixAnimationController.instance.hasBeenPunchedThisPhase && this.currentPhase > 1 && this.playerMovement.speedFactor >= 1.0f) {
				this.SlowBlitz();
			}

			LuluActionPhase phase = this.phases[this.currentPhase - 1];
			// Past the end of the list, the index wraps to 0 and the cycle count goes up. The call
			// then repeats itself to pick from the start.
			if (this.currentActionIndex >= phase.Length) {
				this.currentActionIndex = 0;
				this.numCyclesInPhase++;
				this.SetNewAction();
			}
			else {
				this.nextAction = phase[this.currentActionIndex];
				// SummonPoros runs only in a phase's first cycle. On later cycles it is skipped,
				// or, if it is the phase's only action, nothing is queued.
				if (this.numCyclesInPhase > 0 && this.nextAction == Enums.LuluActions.SummonPoros) {
					if (phase.Length > 1) {
						this.currentActionIndex++;
						this.SetNewAction();
					}
					else {
						this.nextAction = Enums.LuluActions.None;
					}
				}
				else {
					// The first action of a cycle keeps the current timer value. After TakeHit
					// that value is 0, so the action fires on the next update.
					if (this.currentActionIndex != 0) {
						switch (this.nextAction) {
							case Enums.LuluActions.SummonPoros:
								this.currentTime = this.timeBeforeSummon;
								break;
							case Enums.LuluActions.Whimsy:
								this.currentTime = this.timeBeforeWhimsy;
								break;
							case Enums.LuluActions.ShieldPoros:
								// Shields wait three times longer in the first cycle: with
								// timeBeforeShield 2 that is 6 seconds, then 2.
								this.currentTime = this.timeBeforeShield * (this.numCyclesInPhase == 0 ? 3 : 1);
								break;
						}
					}
					
					this.collision.ReenableBox();
					this.currentActionIndex++;
				}
			}
		}
	}

	protected override void ExecuteAction() {
		if (this.nextAction != Enums.LuluActions.None) {
			switch (this.nextAction) {
				case Enums.LuluActions.SummonPoros:
					this.summon.enabled = true;
					break;
				case Enums.LuluActions.Whimsy:
					this.whimsy.enabled = true;
					break;
				case Enums.LuluActions.ShieldPoros:
					this.shield.numShields = this.shieldsPerPhase[this.currentPhase - 1];
					this.shield.enabled = true;
					break;
			}
			
			this.nextAction = Enums.LuluActions.None;
		}
	}

	public void SlowBlitz() {
		if (this.currentPhase >= 2 && this.slow != null) {
			this.slow.enabled = true;
		}
	}
	
	public override void TakeHit() {
		this.IncrementPhase();
		
		// Health stops at 0 and never goes negative.
		this.currentHealth--;
		if (this.currentHealth < 0) {
			this.currentHealth = 0;
		}
		
		this.isBeingHit = true;
		
		this.nextAction = Enums.LuluActions.None;
		this.currentTime = 0.0f;

		PixAnimationController.instance.hasBeenPunchedThisPhase = false;
	}
	
	public override void IncrementPhase() {
		this.StopAttacks();
		
		this.currentPhase++;
		// After the last phase the boss stays on it. numPorosToGrabPerPhase and shieldsPerPhase
		// are read at currentPhase - 1, so each needs at least phases.Length entries.
		if (this.currentPhase > this.phases.Length) {
			this.currentPhase = this.phases.Length;
		}
		
		this.currentActionIndex = 0;
		this.numCyclesInPhase = 0;
		this.nextAction = Enums.LuluActions.None;

		if (this.poroMovement != null) {
			this.poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[this.currentPhase - 1];
		}
	}
	
	public override void StopAttacks() {
		if (this.whimsy.enabled) {
			this.whimsy.enabled = false;
		}
		
		if (this.shield.enabled) {
			this.shield.enabled = false;
		}
		
		if (this.slow.enabled) {
			this.slow.enabled = false;
		}
		
		if (!PixAnimationController.instance.hasBeenPunchedThisPhase) {
			LuluAnimationController.instance.MovePixToLulu();
		}
		
		this.nextAction = Enums.LuluActions.None;
		
		// This undoes any player slowdown and removes the whimsy shots and missiles still in play.
		ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>().speedFactor = 1.0f;
		PlayerAnimationController.instance.PlayPixSlowDownSequence(false);

		PrefabManager.instance.ObjectPool("whimsyShot").UnspawnAll();
		PrefabManager.instance.ObjectPool("missile").UnspawnAll();
	}
}
