/*
 * Handles a pickup that reacts to the player's poro hit box in two stages. While loose, its first
 * contact knocks it one lane and starts its bump behavior. Once PrepSqueeze has parented it to a
 * grab, the next contact marks it activated. Later contact calls DestroySelf once its x is no
 * further right than the hit box's right edge. DestroySelf frees its lane slot and brings a Braum
 * figure in beside the camera, with two self-removing callbacks that switch it to idle and pin it
 * to the camera. OnEnable and DestroySelf clear the flags so a pooled instance starts fresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class StandBehindBraumPickupCollisionBehavior : GrabbableCollisionBehavior
{
    /// <summary>
    /// Set by the first PrepSqueeze so later calls do nothing until OnEnable or DestroySelf clears
    /// it.
    /// </summary>
    public bool hasStartedSqueeze;

    public bool hasBeenPulled;

    private Transform myTransform;

    private Transform playerTransform;

    private Transform cameraTransform;

    private GameObjectPool pool;

    /// <summary>
    /// Latch so one continuous contact is handled once; OnTriggerExit and PrepSqueeze clear it.
    /// </summary>
    private bool hasCollided;

    /// <summary>
    /// Set only by ActivatePowerup; it switches OnTriggerStay from the bump or activate stage to
    /// the destroy check.
    /// </summary>
    private bool hasActivated;

    private bool hasFinishedActivation;

    private RunAwayFromPlayerBehavior run;

    private PowerupBumpBehavior bump;

    private float currentTime;

    private ShadowBehavior shadow;

    private tk2dSpriteAnimator animator;

    private MoveToLaneBehavior moveToLane;

    private PlayerMovementBehavior playerMovement;

    /// <summary>
    /// Lanes before and after the bump. A value of 0 means no bump happened since enable, and
    /// DestroySelf then falls back to another lane source.
    /// </summary>
    public int oldLane;

    public int newLane;

    private void Awake()
    {
        this.myTransform = base.transform;
        this.playerTransform = ChampionManager.instance.playerTransform;
        this.cameraTransform = Camera.main.transform;
        // Instances carry the "(Clone)" suffix Unity adds on instantiation, so it is stripped to
        // get the pool key. When no pool is found, DestroySelf destroys the object instead of
        // unspawning it.
        this.pool = PrefabManager.instance.ObjectPool(base.gameObject.name.Replace("(Clone)", string.Empty));
        this.run = base.GetComponent<RunAwayFromPlayerBehavior>();
        this.bump = base.GetComponent<PowerupBumpBehavior>();
        this.shadow = base.GetComponent<ShadowBehavior>();
        this.animator = myTransform.Find("sprite").GetComponent<tk2dSpriteAnimator>();
        this.moveToLane = base.GetComponent<MoveToLaneBehavior>();
        this.playerMovement = this.playerTransform.GetComponent<PlayerMovementBehavior>();
    }

    private void OnEnable()
    {
        this.hasStartedSqueeze = false;
        this.hasBeenPulled = false;
        this.hasCollided = false;
        this.hasActivated = false;
        this.oldLane = 0;
        this.newLane = 0;
    }

    private void OnTriggerStay(Collider trig)
    {
        if (trig.name.Contains("poro hit box"))
        {
            // Check if activated
            if (!this.hasActivated)
            {
                // Check for collision
                if (!this.hasCollided)
                {
                    this.hasCollided = true;

                    // A parent exists only after PrepSqueeze attached this to a grab, so contact
                    // now activates instead of bumping.
                    if (this.myTransform.parent != null)
                    {
                        this.ActivatePowerup();
                    }
                    else
                    {
                        // Skips a second bump while the bump behavior from the first is still
                        // enabled.
                        if (!this.bump.enabled)
                        {
                            this.run.enabled = false;
                            this.bump.enabled = true;
                            EventManager.instance.QueueEvent(new PowerupBumpedEvent(base.gameObject));

                            // Lane range the bump may land in. Any object tagged
                            // underConstructionSign in the scene raises the top lane to 2.
                            int top = 1;
                            int bottom = 5;

                            GameObject[] underConstructions = GameObject.FindGameObjectsWithTag("underConstructionSign");
                            if ( underConstructions.Length > 0 )
                            {
                                top = 2;
                            }

                            this.oldLane = this.moveToLane.currentLane;

                            // Edge lanes always move inward: with a sign present, lane 2 goes to
                            // 3, and lane 5 always goes to 4. A middle lane moves by -1 when
                            // lastDirectionWasUp and +1 otherwise, so lane 3 becomes 2 or 4.
                            if (this.moveToLane.currentLane == top)
                            {
                                this.moveToLane.currentLane = top + 1;
                            }
                            else if (this.moveToLane.currentLane == bottom)
                            {
                                this.moveToLane.currentLane = bottom - 1;
                            }
                            else
                            {
                                this.moveToLane.currentLane += this.playerMovement.lastDirectionWasUp ? -1 : 1;
                            }
                            this.newLane = this.moveToLane.currentLane;
                        }
                    }
                }
            }
            else
            {
                // After activation the pickup is consumed once its x is at or left of the hit box
                // x plus its collider width. For example, a hit box at x 2 with width 0.5 triggers
                // at x ≤ 2.5.
                if (this.myTransform.position.x <= trig.transform.position.x + trig.GetComponent<BoxCollider>().size.x)
                {
                    this.DestroySelf();
                }
            }
        }
    }

    private void OnTriggerExit(Collider trig)
    {
        // Clears the latch for any collider leaving, not only the poro hit box, so a fresh contact
        // can bump or activate again.
        this.hasCollided = false;
    }

    /// <summary>
    /// Attaches the pickup to the grab only once. It stops its running, lane and y-based depth
    /// behaviors and makes the shadow follow the grabber. It also clears hasCollided so the next
    /// stay contact reaches ActivatePowerup.
    /// </summary>
    public override void PrepSqueeze(Transform grab)
    {
        if (!this.hasStartedSqueeze)
        {
            this.hasStartedSqueeze = true;

            this.run.enabled = false;
            this.moveToLane.enabled = false;

            base.GetComponent<AdjustZPositionBasedOnYPosition>().enabled = false;
            this.shadow.followParent = false;
            this.shadow.followBlitz = true;

            this.myTransform.parent = grab;
            this.myTransform.localPosition = new Vector3(0, 0, 0.01f);

            this.animator.StopAndResetFrame();

            this.hasCollided = false;
        }
    }

    public override void SqueezeSelf()
    {

    }

    public override void PullSelf(bool fromPowerup = false)
    {
        this.hasBeenPulled = true;
    }

    /// <summary>
    /// Removes the pickup from play, and with activate true also brings in the Braum figure. The
    /// lane spawn manager is indexed by the current MoveToLaneBehavior lane, and a lane left empty
    /// spawns a new row at once.
    /// </summary>
    public void DestroySelf( bool activate = true )
    {
        SpawnManager spawnManager = LaneManager.instance.spawns[base.GetComponent<MoveToLaneBehavior>().currentLane];
        spawnManager.laneContents.Remove(base.gameObject);
        if (spawnManager.laneContents.Count <= 0)
        {
            spawnManager.SpawnNewRow(false, false, false);
        }

        // Detached from the grab before it goes back to the pool or is destroyed.
        this.myTransform.parent = null;

        if ( activate )
        {
            // No bump was recorded, so both lanes take the FallToLaneBehavior lane.
            if (this.oldLane == 0 || this.newLane == 0)
            {
                this.oldLane = this.newLane = base.GetComponent<FallToLaneBehavior>().currentLane;
            }
            // Uses the higher of the two lanes with a floor of 2: old 3 and new 2 use lane 3,
            // while old and new 1 use lane 2.
            Transform laneTransform = LaneManager.instance.lanes[Mathf.Max (2, Mathf.Max (this.oldLane, this.newLane))].transform;

            // Spawns 1.75 units plus the aspect-ratio padding left of the camera, at the lane's y
            // and z.
            GameObject braumEntrance = PrefabManager.instance.ObjectPool("standBehindBraum").Spawn(new Vector3(this.cameraTransform.position.x - 1.75f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, laneTransform.position.y, laneTransform.position.z), Quaternion.identity, new Vector3(), null);
            tk2dSpriteAnimator braumAnimator = braumEntrance.GetComponent<tk2dSpriteAnimator>();
            // The handler removes itself when it runs, so a reused Braum from the pool does not
            // collect duplicate handlers.
            braumAnimator.AnimationCompleted += this.OnBraumEntranceAnimationComplete;
            braumAnimator.Play("stand_behind_braum_entrance");

            BPRSoundManager.instance.PlaySound(Constants.instance.BRAUM_INTRO_SOUND, 1f, null);

            // Update shadow
            Transform shadow = braumEntrance.transform.Find("shadow");
            shadow.localPosition = new Vector3(-0.275f, -0.07f, 0.001f);
            shadow.GetComponent<tk2dSprite>().scale = new Vector3(2.3f, 1f, 1f);

            // Update movement scripts
            StayInPositionRelativeToTargetBehavior stayInPositionBehavior = braumEntrance.GetComponent<StayInPositionRelativeToTargetBehavior>();
            // Camera-following stays off while the move behavior slides the figure from 1.75 to
            // 1.3 left of the camera, 0.45 units in 0.25 seconds. OnBraumArrivedInPlace turns
            // following back on.
            stayInPositionBehavior.enabled = false;

            MoveToPositionRelativeToTargetBehavior moveToPositionBehavior = braumEntrance.GetComponent<MoveToPositionRelativeToTargetBehavior>();
            moveToPositionBehavior.target = cameraTransform;
            moveToPositionBehavior.timeToArriveAtDestination = 0.25f;
            moveToPositionBehavior.relativeDestination = new Vector3(-1.3f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0, 0);
            moveToPositionBehavior.OnArrival += this.OnBraumArrivedInPlace;
            moveToPositionBehavior.enabled = true;
        }

        EventManager.instance.QueueEvent(new PowerupLostEvent(base.gameObject));

        if (this.pool != null)
        {
            this.pool.Unspawn(base.gameObject);
        }
        else
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
                
        PlayerAnimationController.instance.doorState = 3;

        this.hasStartedSqueeze = false;
        this.hasBeenPulled = false;
    }

    /// <summary>
    /// Unsubscribes on the first completed clip, whatever it is, and switches to the idle clip only
    /// when that clip was the entrance.
    /// </summary>
    void OnBraumEntranceAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        animator.AnimationCompleted -= this.OnBraumEntranceAnimationComplete;
        if (clip.name == "stand_behind_braum_entrance")
        {
            animator.Play("stand_behind_braum_idle");
        }
    }

    /// <summary>
    /// Measures the figure's actual x offset from the camera at arrival and gives it to the stay
    /// behavior, so it holds that offset as the camera moves.
    /// </summary>
    void OnBraumArrivedInPlace(GameObject e)
    {
        MoveToPositionRelativeToTargetBehavior moveBehavior = e.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        moveBehavior.OnArrival -= this.OnBraumArrivedInPlace;

        float xDiff = e.transform.position.x - cameraTransform.position.x;
        StayInPositionRelativeToTargetBehavior stayBehavior = e.GetComponent<StayInPositionRelativeToTargetBehavior>();
        stayBehavior.enabled = true;
        stayBehavior.relativeDestination.x = xDiff;
        stayBehavior.target = cameraTransform;
        stayBehavior.enabled = true;
    }

    /// <summary>
    /// Only sets the flag that sends later OnTriggerStay calls to the destroy check.
    /// </summary>
    private void ActivatePowerup()
    {
        this.hasActivated = true;
    }
}
