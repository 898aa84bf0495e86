/*
 * Runs the boss's side of a grab-and-toss cycle. PrepSqueeze hangs the boss on a grab transform,
 * narrows its box and stops its running and chasing. Once squeezing has started, the first overlap
 * with a trigger whose name contains "poro hit box" calls TossSelf. TossSelf releases the boss,
 * restores its box width and running, plays the toss animations and clears every flag so a later
 * PrepSqueeze can begin again. The box then stays disabled until ReenableBox is called.
 */
using UnityEngine;

public class JinxCollisionBehavior : BossCollisionBehavior {

    public bool hasStartedSqueeze;
    public bool hasBeenSqueezed;
    public bool hasBeenPulled;


    private Transform myTransform;
    private Transform playerTransform;
    private BoxCollider box;
    private float originalBoxSize;
    /// <summary>
    /// Stops repeat tosses while one trigger stays overlapped; it is cleared by OnTriggerExit and
    /// by TossSelf.
    /// </summary>
    private bool hasCollided;
    private RunAlongTrackBehavior run;
    private JinxMoveTowardsPlayerBehavior movement;
    private AdjustZPositionBasedOnYPosition zAdjustment;
    private ShadowBehavior shadow;

    // Use this for initialization
    void Awake() {
        myTransform = this.transform;
        GameObject player = ChampionManager.instance.player;
        playerTransform = player.transform;
        box = GetComponent<BoxCollider>();
        // Width is read once here so TossSelf can undo the .4 narrowing; for example, an original
        // x of 1.2 becomes .4 while held and returns to 1.2 on the toss.
        originalBoxSize = box.size.x;
        hasCollided = false;
        hasStartedSqueeze = false;
        hasBeenSqueezed = false;
        hasBeenPulled = false;
        run = GetComponent<RunAlongTrackBehavior>();
        movement = GetComponent<JinxMoveTowardsPlayerBehavior>();
        zAdjustment = GetComponent<AdjustZPositionBasedOnYPosition>();
        shadow = GetComponent<ShadowBehavior>();
    }

    /// <summary>
    /// Stay is used rather than Enter, so a hit box that already overlaps when the squeeze begins
    /// still causes a toss on the next physics step.
    /// </summary>
    void OnTriggerStay(Collider trig) {
        if (trig.name.Contains("poro hit box") && !hasCollided && hasStartedSqueeze) {
            hasCollided = true;
            TossSelf();
            // The box is turned off after the toss so the boss cannot be caught again until
            // ReenableBox runs.
            box.enabled = false;
        }
    }

    void OnTriggerExit(Collider trig) {
        if (trig.name.Contains("poro hit box")) {
            hasCollided = false;
        }
    }

    public override void PrepSqueeze(Transform grab) {
        // Only the first call in a cycle acts, because TossSelf is the only place that clears this
        // flag.
        if (!hasStartedSqueeze) {
            hasStartedSqueeze = true;
            GetComponent<JinxMoveBackToEdgeOfScreenBehavior>().enabled = false;
            JinxBossManager.instance.TakeHit();
            JinxAnimationController.instance.PlayGrabbedAnimation();
            run.enabled = false;
            movement.enabled = false;
            shadow.followParent = false;
            shadow.followBlitz = true;
            // As a child of the grab transform, the boss moves with it, placed at its origin with
            // a .01 local z offset.
            myTransform.parent = grab;
            myTransform.localPosition = new Vector3(0f, 0f, .01f);
            box.size = new Vector3(.4f, box.size.y, box.size.z);
        }
    }

    public override void SqueezeSelf() {
        if (!hasBeenSqueezed) {
            hasBeenSqueezed = true;
        }
    }

    public override void PullSelf(bool fromPowerup = false) {
        hasBeenPulled = true;
    }

    protected override void TossSelf() {
        // Setting a parent keeps the world position. Moving under the player's "grab" child,
        // restoring the old local offset and then unparenting leaves the boss at that offset from
        // the grab child in world space.
        if (playerTransform.name.Contains("nautilus")) {
            Vector3 boxPos = myTransform.localPosition;
            myTransform.parent = playerTransform.Find("grab");
            myTransform.localPosition = boxPos;
        }
        myTransform.parent = null;
        shadow.followParent = false;
        shadow.followBlitz = false;
        shadow.baseY = PlayerAnimationController.instance.ShadowY();
        run.enabled = true;
        box.size = new Vector3(originalBoxSize, box.size.y, box.size.z);
        JinxAnimationController.instance.PlayTossedAnimation();
        PlayerAnimationController.instance.PlayBossUppercutAnimation();
        hasCollided = false;
        // Once hasStartedSqueeze is false, OnTriggerStay ignores further overlaps until the next
        // PrepSqueeze.
        hasStartedSqueeze = false;
        hasBeenSqueezed = false;
        hasBeenPulled = false;
    }

    public override void ReenableBox() {
        if (box != null) {
            box.enabled = true;
        }
        if (zAdjustment != null) {
            zAdjustment.enabled = true;
        }
    }
}
