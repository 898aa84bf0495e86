/*
 * Drives Singed's fling attack as a state machine stepped on soft updates. Singed picks a poro
 * leading a lane, walks to it and grabs it, runs from the player while tracking, then hands off to
 * the charge and fire behaviours. The fire behaviour calls StartNewSequence when the thrown poro
 * disappears; that counts the fling and resets the grab state. After numPorosToFling flings it
 * waits, asks the boss manager for a new action and disables itself. OnDisable puts a poro still
 * held back into the lanes, or removes one already thrown.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingedFlingBehavior : MonoBehaviour{

    public int numPorosToFling;

    public float timeToTrack;

    public float runSpeed;

    public float timeToWaitAfterFlings;

    /// <summary>
    /// This flag is cleared when the charge starts and set again by StartNewSequence, so tracking
    /// runs once per grabbed poro.
    /// </summary>
    [HideInInspector]
    public bool ableToPerformFling;

    public float modifier;
    private float modifiedTimeToTrack;

    private Transform myTransform;
    
    private MoveAwayFromPlayerBehavior moveAway;
    private SingedChargeFlingBehavior charge;
    private MoveToPositionRelativeToTargetBehavior moveToTarget;

    private SingedMoveTowardsPlayerBehavior poroMovement;

    private SpawnManager[] spawns;

    private List<int> lanes;

    private int numTimesFlung;

    private float currentTimeTracked;
    private float currentTimeWaiting;

    private Transform poroToGrab;
    public bool hasGrabbedPoro;

    private GameObject poroPrefab;

    private Transform cameraTransform;
    public GameObject reticle;
    private GameObjectPool reticlePool;
    /// <summary>
    /// The horizontal offset from the camera where a flung poro lands, read from the poro prefab's
    /// flung movement.
    /// </summary>
    private float reticleX;

    private void Awake ()
    {
        myTransform = transform;
        moveAway = GetComponent <MoveAwayFromPlayerBehavior> ();
        charge = GetComponent <SingedChargeFlingBehavior> ();
        moveToTarget = GetComponent <MoveToPositionRelativeToTargetBehavior> ();

        poroMovement = GetComponent <SingedMoveTowardsPlayerBehavior> ();

        spawns = LaneManager.instance.spawns;
        lanes = new List<int> ();
        // Lane numbers run from 1 to NUM_LANES and are used directly as indexes into the spawner
        // array.
        for (int i = 1; i <= Constants.instance.NUM_LANES; i++){
            lanes.Add (i);
        }

        poroPrefab = PrefabManager.instance.ObjectPool ("poro").GetPrefab ();

        cameraTransform = Camera.main.transform;
        reticlePool = PrefabManager.instance.ObjectPool ("reticle");
        reticleX = poroPrefab.GetComponent <PoroFlungMovementBehavior> ().relativeLandXPos;
    }

    private void OnEnable ()
    {
        poroToGrab = null;
        hasGrabbedPoro = false;
        ableToPerformFling = true;

        reticlePool.UnspawnAll ();

        numTimesFlung = 0;
        currentTimeTracked = 0f;
        currentTimeWaiting = 0f;

        // For example, modifier 0.25 with timeToTrack 2 gives 1.5 s of tracking at 1.25 times
        // runSpeed.
        modifiedTimeToTrack = timeToTrack * (1f - modifier);
        moveAway.speed = runSpeed * (1f + modifier);

        moveAway.enabled = false;
        charge.enabled = false;

        SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable ()
    {
        SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);

        if (moveAway != null){
            moveAway.enabled = false;
        }
        if (charge != null){
            charge.enabled = false;
        }

        // A poro still attached to Singed is found by name even when poroToGrab has already been
        // cleared.
        if (poroToGrab != null || myTransform.FindChildRecursive ("poro(Clone)") != null){

            if (poroToGrab == null){
                poroToGrab = myTransform.FindChildRecursive ("poro(Clone)");
            }

            // A poro still under Singed is released: its running resumes, it snaps to the nearest
            // lane's height, and its shadow base is reset from the prefab. A poro already in
            // flight is instead removed through its boundary behaviour.
            if (poroToGrab.FindUppermostParent () == myTransform){
                poroToGrab.parent = null;
                poroToGrab.GetComponent <RunAwayFromPlayerBehavior> ().enabled = true;
                poroToGrab.GetComponent <PoroRunFramerateBehavior> ().enabled = true;
                if (LaneManager.instance != null){
                    poroToGrab.position = new Vector3 (poroToGrab.position.x, LaneManager.instance.ClosestLaneToObject (poroToGrab, -0.21f).position.y, poroToGrab.position.z);
                }
                
                ShadowBehavior shadow = poroToGrab.GetComponent <ShadowBehavior> ();
                shadow.baseY = poroPrefab.transform.Find ("shadow").localPosition.y;

            } else if (poroToGrab.GetComponent <PoroFlungMovementBehavior> ().enabled){
                poroToGrab.GetComponent <RemovePastBoundaryBehavior> ().RemoveObject (false, false, false);
            } else {
                Debug.LogError ("poroToGrab ???", poroToGrab);
            }
            poroToGrab = null;
        }
    }

    private void SoftUpdate (GameObject dispatcher)
    {
        if (numTimesFlung < numPorosToFling){

            if (!hasGrabbedPoro){

                // A new target is sought when none is chosen or the chosen poro has been
                // deactivated.
                if (poroToGrab == null || !poroToGrab.gameObject.activeSelf){
                    
                    if (!moveToTarget.enabled){

                        // Shuffling the lane order decides which of two equally far poros wins,
                        // because ties keep the earlier one.
                        lanes.ShuffleIntList ();

                        List<Transform> possiblePoroTransforms = new List<Transform> ();

                        for (int i = 0; i < lanes.Count; i++){

                            int lane = lanes[ i ];

                            // Only the first object in each lane is considered.
                            List<GameObject> laneContents = spawns[ lane ].laneContents;

                            if (laneContents.Count > 0){

                                Transform temp = laneContents[ 0 ].transform;

                                // find poro transform not already being run back
                                if (temp.name.Contains ("poro") 
                                     && ! temp.GetComponent <RunBackToRightSideBehavior> ().enabled){

                                    // if poro transform is a certain distance ahead, add it to possible poro transforms
                                    if (temp.position.x > myTransform.position.x + 0.3f
                                         && temp.GetComponent <IAmPoroBehavior> ().poroType != Enums.SpecialPoroType.Angel){
                                        possiblePoroTransforms.Add (temp);
                                    }
                                }
                            } else {
                                // if any of the lanes are empty, clear possible poro transforms and stop checking lanes
                                possiblePoroTransforms.Clear ();
                                break;
                            }
                        }

                        // The candidate with the smallest x is chosen, which is the nearest one
                        // ahead of Singed. For example, with candidates at x 2.1 and 1.4, the poro
                        // at 1.4 wins.
                        if (possiblePoroTransforms.Count > 0){
                            int closestIndex = 0;
                            for (int i = 1; i < possiblePoroTransforms.Count; i++){
                                if (possiblePoroTransforms[ i ].position.x < possiblePoroTransforms[ closestIndex ].position.x){
                                    closestIndex = i;
                                }
                            }

                            poroToGrab = possiblePoroTransforms[ closestIndex ];

                            // The move is disabled before retargeting and re-enabled after, so it
                            // starts fresh on the new target.
                            moveToTarget.enabled = false;

                            moveToTarget.target = poroToGrab;
                            moveToTarget.timeToArriveAtDestination = 0.5f;
                            moveToTarget.relativeDestination = new Vector3 (-0.2f, 0f, 0f);
                            moveToTarget.OnArrival += OnPoroLaneArrival;

                            moveToTarget.enabled = true;

                            // Poro movement is stopped while Singed walks to the poro, and
                            // GrabPoro turns it back on.
                            poroMovement.shouldMove = false;
                        }
                    } else {

                        // A move still running toward a target that vanished is cancelled and poro
                        // movement resumes. The search itself happens on a later update.
                        moveToTarget.enabled = false;

                        poroMovement.shouldMove = true;
                    }
                }
            } else {
                // With a poro held, Singed runs away for modifiedTimeToTrack, then switches to the
                // charge step and waits for StartNewSequence.
                if (ableToPerformFling){
                    
                    if (!moveAway.enabled){
                        moveAway.enabled = true;
                        currentTimeTracked = 0f;
                    } else if (moveAway.enabled){
                        currentTimeTracked += Time.deltaTime;
                        if (currentTimeTracked >= modifiedTimeToTrack){
                            moveAway.enabled = false;
                            charge.enabled = true;
                            ableToPerformFling = false;
                        }
                    }
                }
            }
        } else {
            // All flings are done, so it waits timeToWaitAfterFlings and then hands control back
            // to the boss manager.
            currentTimeWaiting += Time.deltaTime;
            if (currentTimeWaiting >= timeToWaitAfterFlings){
                SingedBossManager.instance.SetNewAction ();
                enabled = false;
            }
        }
    }

    private void OnPoroLaneArrival (GameObject e)
    {
        moveToTarget.OnArrival -= OnPoroLaneArrival;

        // The target may have been cleared by the time the move arrives, and in that case nothing
        // is grabbed.
        if (poroToGrab != null){
            GrabPoro ();
        } 
    }

    private void GrabPoro ()
    {
        // The poro's running and depth behaviours are turned off before it is parented to Singed's
        // front arm, so it moves with the arm.
        poroToGrab.GetComponent <RunBackToRightSideBehavior> ().enabled = false;

        poroToGrab.GetComponent <RunAwayFromPlayerBehavior> ().enabled = false;

        poroToGrab.GetComponent <AdjustZPositionBasedOnYPosition> ().enabled = false;

        poroToGrab.parent = myTransform.Find ("sprites/front arm");

        ShadowBehavior shadow = poroToGrab.GetComponent <ShadowBehavior> ();
        // The shadow base is stored as Singed's shadow height minus the poro's held height.
        shadow.baseY = myTransform.Find ("sprites/shadow").position.y - poroToGrab.position.y;

        int lane = poroToGrab.GetComponent <MoveToLaneBehavior> ().currentLane;
        // Removing the poro from its lane's contents stops later searches from selecting it. A
        // lane left empty spawns a new row.
        spawns[ lane ].laneContents.Remove (poroToGrab.gameObject);
        if (spawns[ lane ].laneContents.Count <= 0){
            spawns[ lane ].SpawnNewRow ();
        }

        PoisonPoroBehavior poison = poroToGrab.GetComponent <PoisonPoroBehavior> ();
        poison.isOn = false;
        poison.enabled = false;

        SingedAnimationController.instance.PlayFlingPickUpAnimation ();

        PlayerAnimationController.instance.PlayExpression (Enums.ExpressionType.Panic, Enums.ExpressionPriority.SingedFling, 2f);

        hasGrabbedPoro = true;

        BPRSoundManager.instance.PlaySound (Constants.instance.SINGED_FLING_GRAB_PORO_SOUND, 1f);

        poroMovement.shouldMove = true;
    }

    /// <summary>
    /// Spawns the reticle at the landing offset from the camera, at Singed's height, then makes it
    /// follow Singed. The follow script is disabled while its target is changed.
    /// </summary>
    public void MakeReticle ()
    {
        reticle = reticlePool.Spawn ();
        reticle.transform.position = new Vector3 (cameraTransform.position.x + reticleX, myTransform.position.y, 0.00001f);
        FollowTargetScript followTarget = reticle.GetComponent <FollowTargetScript> ();
        followTarget.enabled = false;
        followTarget.target = myTransform;
        followTarget.enabled = true;
        reticle.GetComponent <tk2dSpriteAnimator> ().Play ("reticle_steady");
    }

    /// <summary>
    /// The fire step calls this once the thrown poro is caught or removed. It counts the fling and
    /// clears the grab, so the next update searches for a new poro.
    /// </summary>
    public void StartNewSequence ()
    {
        numTimesFlung++;
        poroToGrab = null;
        hasGrabbedPoro = false;
        ableToPerformFling = true;

        PrefabManager.instance.ObjectPool ("reticle").UnspawnAll ();
    }

}
