/*
 * Schedules Jinx's attacks. Each phase is a list of actions: SetNewAction picks the next action
 * and its delay, the soft-update tick counts the delay down, and ExecuteAction turns on the
 * matching behaviour and clears nextAction. The countdown then stays idle until SetNewAction is
 * called again. TakeHit moves to the next phase and stops running attacks. Phases count from 1,
 * and per-phase arrays are read at currentPhase - 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class JinxBossManager : BossAttackManager {

    private static JinxBossManager mInstance;
	
	public float timeBeforeNewPhase;
	public float timeBeforeSummon;
	public float timeBeforeStunGun;
	public float timeBeforeChompersSlow;
    public float timeBeforeChompersFast;
    public float timeBeforeMovement;
    /// <summary>
    /// Read at currentPhase - 1, so this needs one entry per phase, as does stunGunSpeedModifiers.
    /// </summary>
    public int[] numPorosToGrabPerPhase;
	
    public JinxActionPhase[] phases;
	public float[] stunGunSpeedModifiers;
    
	//Scripts
	private JinxSummonPorosBehavior summon;
	private JinxShootingBehavior shoot;
	private JinxTossChomperBehavior chomper;
	private JinxMoveIntoGrabbableRangeBehavior move;
	private JinxMoveTowardsPlayerBehavior poroMovement;

	private int currentActionIndex;
	private Enums.JinxActions nextAction;
	private float currentTime;

    public static JinxBossManager instance
    {
        get
        {
            return mInstance;
        }
    }

	void Awake()
	{
        mInstance = this;
		summon = GetComponent<JinxSummonPorosBehavior>();
		shoot = GetComponent<JinxShootingBehavior>();
		chomper = GetComponent<JinxTossChomperBehavior>();
        move = GetComponent<JinxMoveIntoGrabbableRangeBehavior>();
        poroMovement = GetComponent<JinxMoveTowardsPlayerBehavior>();
	}

	void OnEnable()
	{
        mInstance = this;

        currentHealth = maxHealth;
        // Starting at 0 lets IncrementPhase move to phase 1 and reset the action index and cycle
        // count before the first action is chosen.
        currentPhase = 0;

        IncrementPhase();
        SetNewAction();

        if (poroMovement != null)
        {
            poroMovement.enabled = true;
        }

        ControlsManager.StartInitialControlSequence();
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

    private void SoftUpdate(GameObject dispatcher)
    {
        // While nextAction is None the countdown is frozen. This holds from executing an action
        // until the next SetNewAction call.
        if (nextAction != Enums.JinxActions.None)
        {
            currentTime -= Time.deltaTime;
            if (currentTime <= 0)
            {
                ExecuteAction();
            }
        }
    }

	public override void SetNewAction()
	{
        // Does nothing while disabled, so late calls from behaviours leave the schedule unchanged.
        if (enabled)
        {
            JinxActionPhase phase = phases[currentPhase - 1];

            // At the end of the list the index goes back to 0, numCyclesInPhase counts one
            // finished cycle, and the first action is chosen again.
            if (currentActionIndex >= phase.Length)
            {
                currentActionIndex = 0;
                numCyclesInPhase++;
                SetNewAction();
            }
            else
            {
                nextAction = phase[currentActionIndex];
                // SummonPoros runs only in a phase's first cycle. Later cycles skip it, or have no
                // action at all if it is the phase's only entry.
                if (numCyclesInPhase > 0 && nextAction == Enums.JinxActions.SummonPoros)
                {
                    //Make sure that there's still another action to perform.
                    if (phase.Length > 1)
                    {
                        currentActionIndex++;
                        SetNewAction();
                    }
                    else
                    {
                        nextAction = Enums.JinxActions.None;
                    }
                }
                else
                {
                    // The first action of each cycle waits timeBeforeNewPhase whatever its type;
                    // later actions wait the delay set for their type.
                    if (currentActionIndex == 0)
                    {
                        currentTime = timeBeforeNewPhase;
                    }
                    else
                    {
                        switch (nextAction)
                        {

                            case Enums.JinxActions.SummonPoros:
                                currentTime = timeBeforeSummon;
                                break;
                            case Enums.JinxActions.ShootStunGun:
                                currentTime = timeBeforeStunGun;
                                break;
                            case Enums.JinxActions.SummonChompers:
                                currentTime = currentPhase == 2 ? timeBeforeChompersSlow : timeBeforeChompersFast;
                                break;
                            case Enums.JinxActions.MoveIntoRange:
                                currentTime = timeBeforeMovement;
                                break;
                        }
                    }
                    currentActionIndex++;
                }
            }
        }
	}

	protected override void ExecuteAction()
	{
		if(nextAction != Enums.JinxActions.None)
		{
			switch (nextAction)
			{
				case Enums.JinxActions.SummonPoros:
					summon.enabled = true;
					break;
				case Enums.JinxActions.ShootStunGun:
					shoot.modifier = stunGunSpeedModifiers[currentPhase - 1];
					shoot.enabled = true;
					break;
				case Enums.JinxActions.SummonChompers:
					chomper.lanes = new List<int>();	
					// Chompers always aim at the lane nearest the player; after phase 2 a second
					// lane next to it is added.
					int lane = LaneManager.instance.ClosestLaneIndexToObject(ChampionManager.instance.playerTransform, 0, false);
					chomper.lanes.Add(lane);
                    if (BossManager.instance.currentBoss == Enums.BossType.Jinx && currentPhase > 2)
					{
						// Lanes 1 and 5 get their one inner neighbour. Any other lane gets the
						// lane one lower if the player last moved up, otherwise the lane one
						// higher.
						if(lane == 1)
						{
							chomper.lanes.Add(2);
						}
						else if(lane == 5)
						{
							chomper.lanes.Add(4);
						}
						else
						{
						    chomper.lanes.Add(lane + (ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>().lastDirectionWasUp ? -1 : 1));
						}
					}
					chomper.enabled = true;
					break;
				case Enums.JinxActions.MoveIntoRange:
                    // From phase 2 on she stays in grab range for 1 second; in phase 1 she stays
                    // for 0.
                    move.timeToStayInRange = currentPhase > 1 ? 1 : 0;
					move.enabled = true;
					break;
			}
		
			nextAction = Enums.JinxActions.None;
		}
	}

	public override void TakeHit()
	{
		// The phase moves on before health drops, and health stops at 0 however many hits land.
		IncrementPhase();
		
		currentHealth --;
		
		if(currentHealth < 0)
		{
			currentHealth = 0;
		}
		
		isBeingHit = true;
		// Jinx is left idle. JinxMoveBackToEdgeOfScreenBehavior calls SetNewAction once she is
		// back at the edge after a punch.
		nextAction = Enums.JinxActions.None;
		currentTime = 0;
		StopAttacks();
	}

	public override void IncrementPhase()
	{
		currentPhase++;
		
		// The phase stops at the last one, so later hits restart the final phase from its first
		// action.
		if(currentPhase > phases.Length)
		{
			currentPhase = phases.Length;
		}
		
		currentActionIndex = 0;
		numCyclesInPhase = 0;
		nextAction = Enums.JinxActions.None;

        if (poroMovement != null)
        {
            // Phases 1 to 5 remove a grabbed poro every 2 seconds; later phases remove one every
            // second.
            poroMovement.timeToDecrementPoro = currentPhase <= 5 ? 2 : 1;
            poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase - 1];
        }
	}

	public override void StopAttacks()
	{
		if(shoot.enabled)
		{
			shoot.enabled = false;
		}
		
		if(chomper.enabled)
		{
			chomper.enabled = false;
		}

		if(move.enabled)
		{
			move.enabled = false;
		}

		nextAction = Enums.JinxActions.None;
		
		PrefabManager.instance.ObjectPool("missile").UnspawnAll();
		
		// Chompers already in play are handed to their unspawn-after-animation behaviour instead
		// of being removed at once.
		GameObject[] chompers = GameObject.FindGameObjectsWithTag("chomper");
		
		for(int i = 0; i < chompers.Length; i ++)
		{
			chompers[i].GetComponent<TossedChomperMovementBehavior>().enabled = false;
			chompers[i].GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
		}
	}

	public static void ClearInstance()
	{
		mInstance = null;
	}
}
