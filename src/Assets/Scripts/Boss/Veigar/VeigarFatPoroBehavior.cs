/*
 * Turns the poros of one lane into fat poros. After timeToWaitBeforeCast it scans lanes 1 to
 * NUM_LANES, and only when every lane has contents does it collect the lanes whose front object is
 * a non-fat poro that has not started squeezing. If there is such a lane and fewer than
 * maxLanesWithFatPoros lanes already have a fat or non-poro front, the boss moves to a random one
 * of them. ChangeLane then converts every object in that lane and attaches a following effect to
 * each. Otherwise the boss manager picks a new action at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class VeigarFatPoroBehavior : MonoBehaviour {

    public float timeToWaitBeforeCast;
    public int maxLanesWithFatPoros;

    private SpawnManager[] spawns;
    private MoveToLaneBehavior laneMovement;
    private List<int> validLanes;
    private float currentTime;
    private int lane;
    private GameObjectPool effectPool;

    void Awake()
    {
        spawns = LaneManager.instance.spawns;
        laneMovement = GetComponent<MoveToLaneBehavior>();
        effectPool = PrefabManager.instance.ObjectPool("veigarFatPoroEffect");
    }

    void OnEnable()
    {
        validLanes = new List<int>();
        currentTime = 0;
        lane = 0;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        currentTime += Time.deltaTime;
        if(currentTime >= timeToWaitBeforeCast)
        {
            bool valid = true;
            int numLanesWithFatPoros = 0;
            validLanes.Clear();
            for(int i = 1; i <= Constants.instance.NUM_LANES; i++)
            {
                List<GameObject> thisLane = spawns[i].laneContents;
                // An empty lane makes the whole scan invalid; the component stays enabled and
                // scans again on the next update, since currentTime stays past the wait.
                if(thisLane.Count <= 0)
                {
                    valid = false;
                    break;
                }

                // A lane counts toward numLanesWithFatPoros when its front object is not a poro or
                // is already fat; a squeezing non-fat poro counts toward neither.
                if(thisLane[0].name.Contains("poro(Clone)") && thisLane[0].GetComponent<RunAwayFromPlayerBehavior>().speedType != Enums.PoroSpeed.Fat)
                {
                    if(!thisLane[0].GetComponent<PoroCollisionBehavior>().hasStartedSqueeze)
                    {
                        validLanes.Add(i);
                    }
                }
                else
                {
                    numLanesWithFatPoros++;
                }
            }

            if(valid)
            {
                if(validLanes.Count > 0 && numLanesWithFatPoros < maxLanesWithFatPoros)
                {
                    // After shuffling, the first entry is a random pick among the valid lanes.
                    validLanes = ExtensionMethods.ShuffleIntList(validLanes);
                    lane = validLanes[0];
                    laneMovement.OnArrival += ChangeLane;
                    laneMovement.overrideJump = true;
                    laneMovement.forceMovement = true;
                    laneMovement.currentLane = lane;
                    laneMovement.overrideInitialPlacement = true;
                    laneMovement.overrideAdjustZ = true;
                    laneMovement.enabled = true;
                }
                else
                {
                    VeigarBossManager.instance.SetNewAction();
                }
                
                enabled = false;
            }
        }
    }

    private void ChangeLane(GameObject e)
    {
        // While the boss is hit or has an action queued, nothing changes and the handler stays
        // subscribed for a later arrival.
        if (!VeigarBossManager.instance.isBeingHit && VeigarBossManager.instance.nextAction == Enums.VeigarActions.None)
        {
            laneMovement.OnArrival -= ChangeLane;
            laneMovement.overrideJump = true;
            laneMovement.overrideAdjustZ = false;
            List<GameObject> thisLane = spawns[lane].laneContents;
            for (int i = 0; i < thisLane.Count; i++)
            {
                thisLane[i].GetComponent<RunAwayFromPlayerBehavior>().SetType(Enums.SpecialPoroType.Fat, true);

                Transform thisPoro = thisLane[i].transform;
                GameObject effect = effectPool.Spawn(thisPoro.position);
                effect.transform.Translate(0, 0, -3.1f);
                FollowTargetScript followPoro = effect.GetComponent<FollowTargetScript>();
                followPoro.target = thisPoro;
                // The off/on cycle makes the follower's OnEnable run again with the new target.
                followPoro.enabled = false;
                followPoro.enabled = true;
                effect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
            }

            VeigarAnimationController.instance.PlaySpellAnimation();
            BPRSoundManager.instance.PlaySound(Constants.instance.VEIGAR_CHANGE_PORO_TYPE_SOUND, 0.5f);

            VeigarBossManager.instance.SetNewAction();
        }
    }
    
}
