/*
 * Schedules Katarina's attacks phase by phase. SetNewAction picks the next action from the current
 * phase's cycle and sets a delay. SoftUpdate counts that delay down, and ExecuteAction enables the
 * matching behavior, which calls SetNewAction again when it finishes. TakeHit advances the phase
 * through IncrementPhase, which stops running attacks and resets both the cycle and her poro-based
 * approach. KatarinaActionPhase wraps a serialized array with a length and an indexer.
 */
using UnityEngine;

[System.Serializable]
public class KatarinaActionPhase
{
    /// <summary>
    /// This field is public so the inspector can serialize it. The property below only reads it.
    /// </summary>
    public Enums.KatarinaActions[] _actionCycle;
    public Enums.KatarinaActions[] actionCycle
    {
        get
        {
            return _actionCycle;
        }
    }

    public int Length
    {
        get
        {
            return _actionCycle.Length;
        }
    }

    public Enums.KatarinaActions this[int i]
    {
        get
        {
            return _actionCycle[i];
        }

		set
		{
			_actionCycle[i] = value;
		}
    }
}

public class KatarinaBossManager : BossAttackManager
{
	private static KatarinaBossManager mInstance;
	public float timeBeforeNewPhase;
	public float timeBeforeSummon;
	public float timeBeforeDaggers;
	public float timeBeforeShunpo;
	public float timeBeforeDeathLotus;
	
	/// <summary>
	/// There is one entry per phase, read at currentPhase-1, so it needs at least as many entries
	/// as phases.
	/// </summary>
	public int[] numPorosToGrabPerPhase;
	
	public KatarinaActionPhase[] phases;
	
	public KatarinaSummonPorosBehavior summon;
	public KatarinaDaggerTossBehavior dagger;
	public KatarinaShunpoBehavior shunpo;
	public KatarinaDeathLotusBehavior deathLotus;
	
	private KatarinaMoveTowardsPlayerBehavior poroMovement;
	private KatarinaCollisionBehavior collision;
	
	/// <summary>
	/// Index of the next entry to schedule within the current phase's cycle. It is reset to 0 on
	/// each phase change.
	/// </summary>
	private int currentActionIndex;
	
	private Enums.KatarinaActions _nextAction;
	private float currentTime;
	
	#region properties
	public static KatarinaBossManager instance
	{
		get{return mInstance;}
	}
	
	public Enums.KatarinaActions nextAction
	{
		get {return _nextAction;}
		set {_nextAction = value;}
	}
	#endregion
	
	#region initializations
	void Awake()
	{
		mInstance = this;
		summon = GetComponent<KatarinaSummonPorosBehavior>();
		dagger = GetComponent<KatarinaDaggerTossBehavior>();
		shunpo = GetComponent<KatarinaShunpoBehavior>();
		deathLotus = GetComponent<KatarinaDeathLotusBehavior>();
		poroMovement = GetComponent<KatarinaMoveTowardsPlayerBehavior>();
		collision = GetComponent<KatarinaCollisionBehavior>();
	}
	#endregion
    #region OnEnable/OnDisable
	void OnEnable()
	{
		mInstance = this;
		
		currentHealth = maxHealth;
		// Phase numbers start at 1. Setting 0 and then calling IncrementPhase makes it 1, so
		// phases[0] is used first.
		currentPhase = 0;
		IncrementPhase();
		SetNewAction();
		ControlsManager.StartInitialControlSequence();
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }
    #endregion
	
	#region updates
    void SoftUpdate(GameObject dispatcher)
	{
		// None means nothing is queued, so the delay counts down only while an action waits to
		// run.
		if(nextAction != Enums.KatarinaActions.None)
		{
			currentTime -= Time.deltaTime;
			if(currentTime <= 0)
			{
				ExecuteAction();
			}
		}
	}
	#endregion
	
	public override void SetNewAction()
	{
		// While disabled this does nothing, so a behavior finishing after the fight has ended
		// schedules nothing.
		if(this.enabled)
		{
			KatarinaActionPhase currentActionCycle = phases[currentPhase-1];
			// At the end of the cycle the index wraps and the cycle count increases, then the
			// recursive call schedules entry 0. For example, length 3 and index 3 becomes index 0
			// with numCyclesInPhase 1.
			if(currentActionIndex >= currentActionCycle.Length)
			{
				//reset the count, try again
				currentActionIndex = 0;
				numCyclesInPhase++;
				SetNewAction();
			}
			else
			{
				nextAction = currentActionCycle[currentActionIndex];
				//there is a limit to the number of times she can summon porotions
				if(numCyclesInPhase > 0 && nextAction == Enums.KatarinaActions.SummonPoros)
				{
					// After the first pass, SummonPoros is skipped by moving to the next entry. If
					// the cycle holds only SummonPoros, nextAction stays None, and nothing runs
					// until the phase changes.
					if(currentActionCycle.Length > 1)
					{
						currentActionIndex++;
						SetNewAction();
					}
					else
					{
						nextAction = Enums.KatarinaActions.None;
					}
				}
				else
				{
					// Entry 0 of every pass waits timeBeforeNewPhase whatever its action is. Later
					// entries use their own action's delay.
					if(currentActionIndex != 0)
					{
						switch(nextAction)
						{
							case Enums.KatarinaActions.SummonPoros:
								currentTime = timeBeforeSummon;
								break;
							case Enums.KatarinaActions.Daggers:
								currentTime = timeBeforeDaggers;
								break;
							case Enums.KatarinaActions.Shunpo:
								currentTime = timeBeforeShunpo;
								break;
							case Enums.KatarinaActions.DeathLotus:
								currentTime = timeBeforeDeathLotus;
								break;
						}
					}
					else
					{
						currentTime = timeBeforeNewPhase;
					}
					
					if(collision != null)
					{
						collision.ReenableBox();	
					}
					// The index advances only after an action is scheduled, so the next call takes
					// the following entry.
					currentActionIndex++;
				}
			}		
		}
	}
	
	protected override void ExecuteAction()
	{
		if(nextAction != Enums.KatarinaActions.None)
		{
			switch(nextAction)
			{
			case Enums.KatarinaActions.SummonPoros:
				summon.enabled = true;
				break;
			case Enums.KatarinaActions.Daggers:
				dagger.enabled = true;
				break;
			case Enums.KatarinaActions.Shunpo:
				shunpo.enabled = true;
				break;
			case Enums.KatarinaActions.DeathLotus:
				deathLotus.enabled = true;
				break;
			}
			
			// Clearing nextAction stops the SoftUpdate countdown, so the action runs once.
			nextAction = Enums.KatarinaActions.None;
		}
	}
	
	public override void TakeHit()
	{
		// The phase advances first, which stops current attacks and resets the cycle. Health then
		// drops by one and is held at zero.
		IncrementPhase();
		currentHealth--;
		if(currentHealth < 0) {currentHealth = 0;}
		isBeingHit = true;
		nextAction = Enums.KatarinaActions.None;
		currentTime = 0;
	}
	
	public override void IncrementPhase()
	{
		StopAttacks();
		currentPhase++;
		// Hits beyond the last phase keep her in the final phase.
		if(currentPhase > phases.Length)
		{
			currentPhase = phases.Length;
		}
		//go through each phase's action cycle in an index, so that each action is performed in the cycle before any actions are repeated within a phase
		currentActionIndex = 0;
		numCyclesInPhase = 0;
		nextAction = Enums.KatarinaActions.None; 
		if(poroMovement != null)
		{
			poroMovement.enabled = true;
			poroMovement.shouldMove = true;
			// Each phase sets how many grabbed poros bring her all the way in.
			poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase-1];
		}
	}
	
	public override void StopAttacks()
	{
		// This guard applies before the first phase has started, when currentPhase is still 0.
		if(currentPhase >= 1)
		{
			nextAction = Enums.KatarinaActions.None;
		}
		//for removing death lotus, shunpo, and dagger action to replicate behavior of summoning attack
		dagger.enabled = false;
		shunpo.enabled = false;
		deathLotus.enabled = false;
		
		PrefabManager.instance.ObjectPool("katarinaDagger").UnspawnAll();
		PrefabManager.instance.ObjectPool("deathLotusDagger").UnspawnAll();
	}
}
