/*
 * Handles Gangplank being grabbed and thrown in his boss fight. PrepSqueeze registers a hit, stops
 * his lane and chase movement, attaches him to the grab point and narrows his collider. While
 * grabbed, staying in the poro hit box calls TossSelf. TossSelf detaches him, restores the
 * collider width and his running, resumes the player's animations and clears all squeeze flags.
 * After a toss the box stays disabled until ReenableBox or SetBoxEnabled turns it back on.
 */
using UnityEngine;

public class GangplankCollisionBehavior : BossCollisionBehavior {
	public bool hasStartedSqueeze;
	public bool hasBeenSqueezed;
	public bool hasBeenPulled;
	Transform myTransform;
	Transform playerTransform;
	BoxCollider box;
	/// <summary>
	/// Collider width taken in Awake; TossSelf restores it after PrepSqueeze narrows it to 0.4.
	/// </summary>
	float originalBoxSize;
	bool hasCollided;

	RunAlongTrackBehavior run;
	GangplankMoveTowardsPlayerBehavior movement;
	AdjustZPositionBasedOnYPosition zAdjustment;
	ShadowBehavior shadow;

	void Awake() {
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
		movement = GetComponent<GangplankMoveTowardsPlayerBehavior>();
		zAdjustment = GetComponent<AdjustZPositionBasedOnYPosition>();
		shadow = GetComponent<ShadowBehavior>();
	}
	
	void OnTriggerStay(Collider trig) {
		// Only a grabbed Gangplank is tossed, and hasCollided stops repeat tosses during a single
		// contact.
		if(trig.name.Contains("poro hit box") && !hasCollided && hasStartedSqueeze) {
			hasCollided = true;
			TossSelf();
			box.enabled = false;
		}
	}

	void OnTriggerExit(Collider trig) {
		if(trig.name.Contains("poro hit box")) {
			hasCollided = false;
		}
	}

	public override void PrepSqueeze (Transform grab) {
		if(!hasStartedSqueeze) {
			hasStartedSqueeze = true;
			// The guard makes TakeHit run once per grab.
			GangplankBossManager.instance.TakeHit();
			GetComponent<MoveToLaneBehavior>().forceMovement = false;
			GetComponent<MoveToLaneBehavior>().enabled = false;
			GangplankAnimationController.instance.PlayGrabbedAnimation();
			run.enabled = false;
			movement.enabled = false;
			shadow.followParent = false;
			shadow.followBlitz = true;
			myTransform.parent = grab;
			myTransform.localPosition = new Vector3(0f, 0f, 0.01f);
			box.size = new Vector3(0.4f, box.size.y, box.size.z);
		}
	}
	
	public override void SqueezeSelf ()
	{
		if(!hasBeenSqueezed) {
			hasBeenSqueezed = true;
		}
	}
	
	public override void PullSelf(bool fromPowerup = false) {
		hasBeenPulled = true;
		GangplankAnimationController.instance.PlayPulledAnimation();
	}

	protected override void TossSelf() {
		// For a nautilus player, he is first attached to that player's grab child, keeping his
		// local position, and is then detached.
		if(playerTransform.name.Contains("nautilus")) {
			Vector3 pos = myTransform.localPosition;
			myTransform.parent = playerTransform.Find("grab");
			myTransform.localPosition = pos;
		}

		myTransform.parent = null;
		shadow.followParent = false;
		shadow.followBlitz = false;
		// The shadow stops following anything and takes its base y from the player's shadow.
		shadow.baseY = PlayerAnimationController.instance.ShadowY();
		run.enabled = true;
		box.size = new Vector3(originalBoxSize, box.size.y, box.size.z);
		GangplankAnimationController.instance.PlayTossedAnimation();
		SpeedManager.instance.ResetSpeed();
		PlayerAnimationController.instance.ResumeAllAnimations();
		PlayerAnimationController.instance.PlayBossUppercutAnimation();
		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
	}

	public void SetBoxEnabled(bool enabled) {
		box.enabled = enabled;
	}

	public override void ReenableBox() {
		// The null checks let this run even if these components were never cached.
		if(box != null) {
			box.enabled = true;
		}
		if(zAdjustment != null) {
			zAdjustment.enabled = true;
		}
	}
}
