/*
 * Runs Singed's attack loop as a singleton boss manager. SoftUpdate counts down the delay for the
 * pending action, and ExecuteAction then enables the matching attack component. Each attack
 * component calls SetNewAction when it finishes, which picks the next entry in the current phase's
 * action list. TakeHit advances the 1-based phase, stops attacks and clears the pending action.
 * Nothing more is scheduled until SetNewAction is called again.
 */
using UnityEngine;

public class SingedBossManager : BossAttackManager {

    private static SingedBossManager mInstance;
    public static SingedBossManager instance { get { return mInstance; } }

    public float timeBeforeNewPhase;
    public float timeBeforeSummon;
    public float timeBeforePoisonTrail;
    public float timeBeforeFling;
    public float timeBeforeInsanityPotion;

    /// <summary>
    /// This array is indexed by the same 1-based phase as phases, so it needs an entry for every
    /// phase that can be reached.
    /// </summary>
    public int[] numPorosToGrabPerPhase;

    public SingedActionPhase[] phases;

    public SingedSummonPorosBehavior summon;

    private SingedPoisonTrailBehavior poisonTrail;
    private SingedFlingBehavior fling;
    private SingedInsanityPotionBehavior insanityPotion;
    private SingedMoveTowardsPlayerBehavior poroMovement;
    private SingedCollisionBehavior collision;

    /// <summary>
    /// This is the index of the next action to schedule within phases[currentPhase - 1].
    /// IncrementPhase resets it to 0.
    /// </summary>
    private int currentActionIndex;
    private Enums.SingedActions _nextAction;
    public Enums.SingedActions nextAction {
        get { return _nextAction; }
        set { _nextAction = value; }
    }

    /// <summary>
    /// Holds the seconds left before the pending action runs. SoftUpdate counts it down, and
    /// SetNewAction refills it.
    /// </summary>
    private float currentTime;

    private void Awake() {
        mInstance = this;

        summon = GetComponent<SingedSummonPorosBehavior>();
        poisonTrail = GetComponent<SingedPoisonTrailBehavior>();
        fling = GetComponent<SingedFlingBehavior>();
        insanityPotion = GetComponent<SingedInsanityPotionBehavior>();
        poroMovement = GetComponent<SingedMoveTowardsPlayerBehavior>();
        collision = GetComponent<SingedCollisionBehavior>();
    }

    private void OnEnable() {
        mInstance = this;

        currentHealth = maxHealth;

        // IncrementPhase must bring the phase to 1 before SetNewAction runs, because SetNewAction
        // reads phases[currentPhase - 1].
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
        // When nextAction is None the timer is frozen, so the boss is idle until SetNewAction
        // schedules something.
        if (nextAction != Enums.SingedActions.None) {
            currentTime -= Time.deltaTime;
            if (currentTime <= 0) {
                ExecuteAction();
            }
        }
    }

    /// <summary>
    /// The boss stays idle while the manager is disabled. After the first cycle of a phase,
    /// SummonPoros and InsanityPotion entries are skipped. Example with [SummonPoros, Fling]: the
    /// first call picks Summon with timeBeforeNewPhase, and the next call picks Fling with
    /// timeBeforeFling. The call after that wraps to cycle 1, skips Summon and picks Fling again
    /// with timeBeforeFling.
    /// </summary>
    public override void SetNewAction() {
        if (this.enabled) {
            SingedActionPhase currentPhaseActions = phases[currentPhase - 1];
            // When the list is exhausted, the index wraps to 0 and the cycle count increases. The
            // recursion then picks from the start of the list.
            if (currentActionIndex >= currentPhaseActions.Length) {
                currentActionIndex = 0;
                numCyclesInPhase++;
                SetNewAction();
                return;
            } else {
                nextAction = currentPhaseActions[currentActionIndex];

                if (numCyclesInPhase > 0 && (nextAction == Enums.SingedActions.SummonPoros || nextAction == Enums.SingedActions.InsanityPotion)) {
                    if (currentPhaseActions.Length > 1) {
                        currentActionIndex++;
                        SetNewAction();
                        return;
                    } else {
                        nextAction = Enums.SingedActions.None;
                        return;
                    }
                } else if (currentActionIndex != 0) {
                    switch (nextAction) {
                        case Enums.SingedActions.SummonPoros:
                            currentTime = timeBeforeSummon;
                            break;
                        case Enums.SingedActions.PoisonTrail:
                            currentTime = timeBeforePoisonTrail;
                            break;
                        case Enums.SingedActions.Fling:
                            currentTime = timeBeforeFling;
                            break;
                        case Enums.SingedActions.InsanityPotion:
                            currentTime = timeBeforeInsanityPotion;
                            break;
                    }
                } else {
                    currentTime = timeBeforeNewPhase;
                }

                // The collision box is re-enabled each time an action is actually scheduled.
                collision.ReenableBox();
                currentActionIndex++;
            }
        }
    }

    protected override void ExecuteAction() {
        if (nextAction != Enums.SingedActions.None) {
            switch (nextAction) {
                case Enums.SingedActions.SummonPoros:
                    summon.enabled = true;
                    break;
                case Enums.SingedActions.PoisonTrail:
                    poisonTrail.enabled = true;
                    break;
                case Enums.SingedActions.Fling:
                    fling.enabled = true;
                    break;
                case Enums.SingedActions.InsanityPotion:
                    insanityPotion.enabled = true;
                    break;
            }

            nextAction = Enums.SingedActions.None;
        }
    }

    /// <summary>
    /// The phase advances before health drops, and IncrementPhase also stops all running attacks.
    /// Health is floored at 0. isBeingHit stays true until something else clears it, such as
    /// SingedBlinkAndDestroyBehavior.OnDisable.
    /// </summary>
    public override void TakeHit() {
        IncrementPhase();

        currentHealth--;
        if (currentHealth < 0) {
            currentHealth = 0;
        }
        isBeingHit = true;

        nextAction = Enums.SingedActions.None;
        currentTime = 0;
    }

    public override void IncrementPhase() {
        StopAttacks();

        currentPhase++;
        // The phase is clamped to the last one, so further hits keep replaying the final phase's
        // list.
        if (currentPhase > phases.Length) {
            currentPhase = phases.Length;
        }
        currentActionIndex = 0;
        numCyclesInPhase = 0;
        nextAction = Enums.SingedActions.None;

        // Each new phase restarts the approach toward the player, with that phase's poro target.
        if (poroMovement != null) {
            poroMovement.enabled = true;
            poroMovement.shouldMove = true;
            poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase - 1];
        }
    }

    /// <summary>
    /// Summon is not switched off here. Pooled trail hit boxes and reticles are unspawned so that
    /// none outlive the stopped attack.
    /// </summary>
    public override void StopAttacks() {
        if (currentPhase >= 1) {
            nextAction = Enums.SingedActions.None;
        }
        poisonTrail.enabled = false;
        fling.enabled = false;
        insanityPotion.enabled = false;

        PrefabManager.instance.ObjectPool("singedPoisonTrailHitBox").UnspawnAll();
        PrefabManager.instance.ObjectPool("reticle").UnspawnAll();
    }

}
