/*
 * Schedules the boss's attacks. Each phase is a list of actions taken in order: SetNewAction picks
 * the next action and its delay, SoftUpdate counts the delay down, and ExecuteAction enables the
 * matching attack component. Attack components such as the summon and, in some phases, the barrage
 * call SetNewAction back, so scheduling loops between this class and them. TakeHit and
 * IncrementPhase stop running attacks and restart the list in the next phase, never going past the
 * last entry of phases.
 */
using UnityEngine;

public class GangplankBossManager : BossAttackManager
{
	private static GangplankBossManager mInstance;
	
	public float timeBeforeNewPhase;
	public float timeBeforeSummon;
	public float timeBeforeParrley;
	public float timeBeforeCannonBarrage;
	/// <summary>
	/// Indexed by currentPhase - 1, like phases, so it needs an entry for every phase.
	/// </summary>
	public int[] numPorosToGrabPerPhase;
	public GangplankActionPhase[] phases;
	public GangplankSummonPorosBehavior summon;
	private GangplankParrleyBehavior parrley;
	private GangplankCannonBarrageBehavior cannonBarrage;
	private GangplankMoveTowardsPlayerBehavior poroMovement;
	private GangplankCollisionBehavior collision;
	private int currentActionIndex;
	private Enums.GangplankActions _nextAction;
	private float currentTime;
	
	public static GangplankBossManager instance
	{
		get
		{
			return mInstance;
		}
	}
	
	public Enums.GangplankActions nextAction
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
		summon = this.GetComponent<GangplankSummonPorosBehavior>();
		this.parrley = GetComponent<GangplankParrleyBehavior>();
		this.cannonBarrage = this.GetComponent<GangplankCannonBarrageBehavior>();
		this.poroMovement = this.GetComponent<GangplankMoveTowardsPlayerBehavior>();
		this.collision = this.GetComponent<GangplankCollisionBehavior>();
	}
	
	private void OnEnable()
	{
		mInstance = this;
		// With currentPhase at 0, StopAttacks inside IncrementPhase does nothing and the boss
		// lands on phase 1.
		currentHealth = maxHealth;
		this.currentPhase = 0;
		IncrementPhase();
		SetNewAction();
		ControlsManager.StartInitialControlSequence();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject e)
	{
		if (this.nextAction != Enums.GangplankActions.None)
		{
			// The delay only runs while an action is pending. Once it reaches zero, ExecuteAction
			// is retried every frame until the attack component is free.
			this.currentTime -= Time.deltaTime;
			if (this.currentTime <= 0)
			{
				ExecuteAction();
			}
		}
	}
	
	public override void SetNewAction()
	{
		if (this.enabled)
		{
			// currentPhase is 1-based, so IncrementPhase must have run first.
			GangplankActionPhase phaseActions = phases[currentPhase - 1];
			if (this.currentActionIndex >= phaseActions.Length)
			{
				this.currentActionIndex = 0;
				numCyclesInPhase++;
				SetNewAction();
			}
			else
			{
				this.nextAction = phaseActions[currentActionIndex];
				// SummonPoros only runs in a phase's first cycle. Later it is skipped, or nothing
				// is scheduled if it is the phase's only action.
				if (this.numCyclesInPhase > 0 && this.nextAction == Enums.GangplankActions.SummonPoros)
				{
					if (phaseActions.Length > 1)
					{
						this.currentActionIndex++;
						SetNewAction();
					}
					else
					{
						nextAction = Enums.GangplankActions.None;
					}
				}
				else
				{
					// Example: for [SummonPoros, CannonBarrage], cycle 0 waits timeBeforeNewPhase
					// for SummonPoros, then timeBeforeCannonBarrage. Cycle 1 skips SummonPoros and
					// still uses timeBeforeCannonBarrage, because that action's index is 1.
					if (currentActionIndex == 0)
					{
						currentTime = this.timeBeforeNewPhase;
					}
					else
					{
						switch (this.nextAction)
						{
							case Enums.GangplankActions.SummonPoros:
								currentTime = this.timeBeforeSummon;
									break;
							case Enums.GangplankActions.Parrley:
								currentTime = this.timeBeforeParrley;
									break;
							case Enums.GangplankActions.CannonBarrage:
								currentTime = this.timeBeforeCannonBarrage;
									break;
						}
					}
					if (this.collision != null)
					{
						this.collision.ReenableBox();
					}
					this.currentActionIndex++;
				}
			}
		}
	}
	
	protected override void ExecuteAction()
	{
		if (this.nextAction != Enums.GangplankActions.None)
		{
			bool executedAction = false;
			switch (this.nextAction)
			{
				case Enums.GangplankActions.SummonPoros:
					// An attack that is still enabled is not restarted; the action stays pending
					// and is tried again next frame.
					if (!this.summon.enabled)
					{
						this.summon.enabled = true;
						executedAction = true;
					}
							break;
				case Enums.GangplankActions.Parrley:
					if (!this.parrley.enabled)
					{
						this.parrley.enabled = true;
						executedAction = true;
					}
							break;
				case Enums.GangplankActions.CannonBarrage:
					if (!this.cannonBarrage.enabled)
					{
						GangplankActionPhase phaseActions = phases[currentPhase - 1];
						// In phases that also contain Parrley, the barrage asks for the next
						// action as soon as its marker fade-in ends.
						this.cannonBarrage.shouldChangeActionEarly = phaseActions.Contains(Enums.GangplankActions.Parrley);
						this.cannonBarrage.enabled = true;
						executedAction = true;
					}
							break;
			}
			if (executedAction)
			{
				this.nextAction = Enums.GangplankActions.None;
			}
		}
	}
	
	public override void TakeHit()
	{
		// A hit advances the phase before health drops, and health is kept at 0 or above.
		IncrementPhase();
		this.currentHealth--;
		if (this.currentHealth < 0)
		{
			this.currentHealth = 0;
		}
		this.isBeingHit = true;
		this.nextAction = Enums.GangplankActions.None;
		this.currentTime = 0;
	}
	
	public override void IncrementPhase()
	{
		StopAttacks();
		this.currentPhase++;
		if (this.currentPhase > this.phases.Length)
		{
			this.currentPhase = this.phases.Length;
		}
		this.currentActionIndex = 0;
		numCyclesInPhase = 0;
		this.nextAction = Enums.GangplankActions.None;
		if (this.poroMovement != null)
		{
			this.poroMovement.enabled = true;
			this.poroMovement.numPorosToGrabbableRange = this.numPorosToGrabPerPhase[this.currentPhase - 1];
		}
		this.parrley.hasPlayedClickSoundThisPhase = false;
		this.cannonBarrage.hasShownMarker = false;
	}
	
	public override void StopAttacks()
	{
		// Skipped before the first phase, so the first IncrementPhase from OnEnable leaves the
		// pools alone.
		if (this.currentPhase >= 1)
		{
			this.nextAction = Enums.GangplankActions.None;
			if (this.parrley.enabled)
			{
				this.parrley.enabled = false;
			}
			if (this.cannonBarrage.enabled)
			{
				this.cannonBarrage.enabled = false;
			}
			PrefabManager.instance.ObjectPool("parrley").UnspawnAll();
			PrefabManager.instance.ObjectPool("cannonballMarker").UnspawnAll();
			PrefabManager.instance.ObjectPool("cannonball").UnspawnAll();
		}
	}
	
	public bool CurrentPhaseContains(Enums.GangplankActions action)
	{
		return this.phases[this.currentPhase - 1].Contains(action);
	}
}
