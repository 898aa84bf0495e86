/*
 * Drives Annie's reactions to the player's grab. PrepSqueeze attaches her to the grabbing
 * transform and stops her own movement. A poro hit box touching her after that tosses her free,
 * restoring her run, box width and shadow and clearing every grab flag. While she is not grabbed,
 * the same contact during her shield charge stuns the player instead. The hasCollided latch,
 * cleared on exit or toss, keeps one overlap from acting more than once.
 */
using UnityEngine;

public class AnnieCollisionBehavior : BossCollisionBehavior {
    public bool hasStartedSqueeze;
    public bool hasBeenSqueezed;
    public bool hasBeenPulled;

    Transform myTransform;
    Transform playerTransform;
    BoxCollider box;
    float originalBoxSize;
    
    /// <summary>
    /// Set on the first qualifying poro contact, so OnTriggerStay, which fires every physics step,
    /// acts only once per overlap.
    /// </summary>
    bool hasCollided;

    RunAlongTrackBehavior run;
    AnnieMoltenShieldChargeBehavior charge;
    AnnieMoveTowardsPlayerBehavior movement;
    AdjustZPositionBasedOnYPosition zAdjustment;

    ShadowBehavior shadow;

    void Awake () {
    	myTransform = transform;
    	GameObject player = ChampionManager.instance.player;
    	playerTransform = player.transform;
    	box = GetComponent<BoxCollider>();
        originalBoxSize = box.size.x;

		hasCollided = false;
        hasStartedSqueeze = false;
        hasBeenSqueezed = false;
        hasBeenPulled = false;
		run = GetComponent<RunAlongTrackBehavior>();
		charge = GetComponent<AnnieMoltenShieldChargeBehavior>();
		movement = GetComponent<AnnieMoveTowardsPlayerBehavior>();
        zAdjustment = GetComponent<AdjustZPositionBasedOnYPosition>();

		shadow = GetComponent<ShadowBehavior>();
    }

    void OnTriggerStay (Collider trig) {
    	if (trig.name.Contains("poro hit box") && !hasCollided) {
            if (hasStartedSqueeze) {
                hasCollided = true;
                TossSelf();
                // The box stays off after the toss until ReenableBox turns it back on.
                box.enabled = false;
            } else if (charge.enabled) {
        		hasCollided = true;
        		// Only a contact during the charge stuns the player; with neither case the latch
        		// stays clear.
        		ChampionManager.instance.player.GetComponent<StunnedBehavior>().enabled = true;
        	}
    	}
    }

    void OnTriggerExit (Collider trig) {
    	if (trig.name.Contains("poro hit box")) {
    		hasCollided = false;
    	}
    }

    /// <summary>
    /// The body runs only on the first call per grab, so TakeHit counts once until TossSelf clears
    /// hasStartedSqueeze.
    /// </summary>
    public override void PrepSqueeze (Transform grab) {
        if (!hasStartedSqueeze) {
            hasStartedSqueeze = true;

            AnnieBossManager.instance.TakeHit();
            GetComponent<MoveToLaneBehavior>().forceMovement = false;
            GetComponent<MoveToLaneBehavior>().enabled = false;
            AnnieAnimationController.instance.PlayGrabbedAnimation();
            run.enabled = false;
            movement.enabled = false;

            shadow.followParent = false;
            shadow.followBlitz = true;

            // She is parented to the grab point and pinned just in front of it on z, and her box
            // is narrowed to 0.4 wide while held.
            myTransform.parent = grab;
            myTransform.localPosition = new Vector3(0, 0, 0.01f);
            box.size = new Vector3(0.4f, box.size.y, box.size.z);
        }
    }

    public override void SqueezeSelf () {
        if (!hasBeenSqueezed) {
            hasBeenSqueezed = true;
        }
    }

    public override void PullSelf (bool fromPowerup = false) {
         hasBeenPulled = true;
         AnnieAnimationController.instance.PlayPulledAnimation();
    }

    protected override void TossSelf () {
        // For a player whose name contains nautilus, the current local offset is first re-applied
        // under the player's grab child, so the world position kept on unparenting below is that
        // offset from the grab child.
        if (playerTransform.name.Contains("nautilus")) {
            Vector3 original = myTransform.localPosition;
            myTransform.parent = playerTransform.Find("grab");
            myTransform.localPosition = original;
        }
        
        myTransform.parent = null;

        shadow.followParent = false;
        shadow.followBlitz = false;
        // The shadow goes back to its own tracking at the player's ground shadow height.
        shadow.baseY = PlayerAnimationController.instance.ShadowY(false);

        run.enabled = true;
        // Restores the width saved in Awake, undoing the 0.4 narrowing from PrepSqueeze.
        box.size = new Vector3(originalBoxSize, box.size.y, box.size.z);
        AnnieAnimationController.instance.PlayTossedAnimation();
        SpeedManager.instance.ResetSpeed();
        PlayerAnimationController.instance.ResumeAllAnimations();
        PlayerAnimationController.instance.PlayBossUppercutAnimation();
		hasCollided = false;
        hasStartedSqueeze = false;
        hasBeenSqueezed = false;
        hasBeenPulled = false;
    }

    public void SetBoxEnabled (bool enabled) {
        box.enabled = enabled;
    }

    public override void ReenableBox () {
        // Both references are null-checked, so a missing component is skipped.
        if (box != null) {
            box.enabled = true;
        }
        if (zAdjustment != null) {
            zAdjustment.enabled = true;
        }
    }
}
