/*
 * Handles the boss holding and throwing a venom cask. On enable a cask is spawned from a pool,
 * parented to the boss's front arm and shown as held, with its toss, unspawn and track-running
 * components off. SoftUpdate waits timeToWaitBeforeCast, or no time when fireFromCurrentSpot is
 * set. It then either throws at once or moves the boss to the lane nearest the player and throws
 * on arrival. ThrowCask unparents the cask, enables its toss movement and asks the boss manager
 * for a new action.
 */
using UnityEngine;

public class TwitchVenomCaskBehavior : MonoBehaviour {

    public float timeToWaitBeforeCast;
    public bool fireFromCurrentSpot;

    private Transform myTransform;
    private MoveToLaneBehavior laneMovement;
    private float currentTime;
    private GameObjectPool venomCaskPool;

    private GameObject venomCask;

    void Awake()
    {
        myTransform = transform;
        laneMovement = GetComponent<MoveToLaneBehavior>();
        venomCaskPool = PrefabManager.instance.ObjectPool("venomCask");
    }

    void OnEnable()
    {
        currentTime = 0;

        TwitchAnimationController.instance.PlayHoldVenomCaskAnimation();

        venomCask = venomCaskPool.Spawn(myTransform.position);
        Transform flaskTransform = venomCask.transform;
        Transform frontArm = myTransform.FindChildRecursive("front arm");

        flaskTransform.parent = frontArm;
        flaskTransform.localPosition = new Vector3(0.05001906f, -0.06876031f, -0.005f);

        // While held, the cask shows its glow but not its shadow; the toss component turns the
        // shadow back on.
        flaskTransform.Find("shadow").GetComponent<MeshRenderer>().enabled = false;
        flaskTransform.Find("glow").GetComponent<MeshRenderer>().enabled = true;

        flaskTransform.GetComponent<tk2dSpriteAnimator>().Play("venom_cask_held");
        flaskTransform.GetComponent<VenomCaskTossedMovementBehavior>().enabled = false;
        flaskTransform.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
        flaskTransform.GetComponent<RunAlongTrackBehavior>().enabled = false;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        currentTime += Time.deltaTime;
        // With fireFromCurrentSpot the threshold is 0, so the first update already passes.
        if(currentTime >= (fireFromCurrentSpot ? 0f : timeToWaitBeforeCast))
        {
            if(fireFromCurrentSpot)
            {
                ThrowCask(null);
            }
            else
            {
                int closestLaneIndex = LaneManager.instance.ClosestLaneIndexToObject(ChampionManager.instance.playerTransform);
                // The handler is subscribed before the mover is enabled, so the arrival event
                // reaches ThrowCask.
                laneMovement.OnArrival += ThrowCask;
                laneMovement.overrideJump = true;
                laneMovement.forceMovement = true;
                laneMovement.currentLane = closestLaneIndex;
                laneMovement.overrideInitialPlacement = true;
                laneMovement.timeToArriveAtDestinationLane = 0.25f;
                laneMovement.overrideAdjustZ = true;
                laneMovement.enabled = true;
            }
            // Disabling here means the cast starts only once per enable.
            enabled = false;
        }
    }

    void ThrowCask(GameObject e)
    {
        // If the boss is being hit or another action is queued, nothing is thrown and the handler
        // stays subscribed, so a later arrival can try again.
        if (!TwitchBossManager.instance.isBeingHit && TwitchBossManager.instance.nextAction == Enums.TwitchActions.None)
        {
            laneMovement.OnArrival -= ThrowCask;
            laneMovement.overrideJump = true;

            TwitchAnimationController.instance.PlayThrowVenomCaskAnimation();

            venomCask.transform.parent = null;
            VenomCaskTossedMovementBehavior toss = venomCask.GetComponent<VenomCaskTossedMovementBehavior>();
            // This is the cask's horizontal travel over the toss: 0.25 units left when the current
            // boss is Twitch, 2.5 units right otherwise.
            toss.relativeLandXPos = BossManager.instance.currentBoss == Enums.BossType.Twitch ? -0.25f : 2.5f;
            toss.enabled = true;

            TwitchBossManager.instance.SetNewAction();
        }
    }
}
