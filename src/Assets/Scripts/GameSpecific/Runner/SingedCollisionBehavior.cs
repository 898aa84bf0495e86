/*
 * Carries the boss through a grab-and-toss cycle. PrepSqueeze runs once per grab: it records a
 * hit, stops lane, track and chase movement, and parents the boss to the grab point with the box
 * narrowed to 0.4. While grabbed, poro hit box contact tosses it: it is unparented, its movement
 * and original box width are restored, speed resets and animations play. The box is then disabled
 * until ReenableBox or SetBoxEnabled.
 */
using System;
using UnityEngine;

public class SingedCollisionBehavior : BossCollisionBehavior
{
	public bool hasStartedSqueeze;

	public bool hasBeenSqueezed;

	public bool hasBeenPulled;

	private Transform myTransform;

	private Transform playerTransform;

	private BoxCollider box;

	private float originalBoxSize;

	private bool hasCollided;

	private RunAlongTrackBehavior run;

	private SingedMoveTowardsPlayerBehavior movement;

	private AdjustZPositionBasedOnYPosition zAdjustment;

	private ShadowBehavior shadow;

	private void Awake()
	{
		this.myTransform = base.transform;
		GameObject player = ChampionManager.instance.player;
		this.playerTransform = player.transform;
		this.box = base.GetComponent<BoxCollider>();
		// The width recorded here is what TossSelf restores after the narrowing in PrepSqueeze.
		this.originalBoxSize = this.box.size.x;
		this.hasCollided = false;
		this.hasStartedSqueeze = false;
		this.hasBeenSqueezed = false;
		this.hasBeenPulled = false;
		this.run = base.GetComponent<RunAlongTrackBehavior>();
		this.movement = base.GetComponent<SingedMoveTowardsPlayerBehavior>();
		this.zAdjustment = base.GetComponent<AdjustZPositionBasedOnYPosition>();
		this.shadow = base.GetComponent<ShadowBehavior>();
	}

	private void OnTriggerStay(Collider trig)
	{
		// Requiring hasStartedSqueeze means only a grabbed boss is tossed.
		if (trig.name.Contains("poro hit box") && !this.hasCollided && this.hasStartedSqueeze)
		{
			this.hasCollided = true;
			this.TossSelf();
			// Disabling the box stops further trigger calls, even though TossSelf has cleared
			// hasCollided.
			this.box.enabled = false;
		}
	}

	private void OnTriggerExit(Collider trig)
	{
		if (trig.name.Contains("poro hit box"))
		{
			this.hasCollided = false;
		}
	}

	public override void PrepSqueeze(Transform grab)
	{
		if (!this.hasStartedSqueeze)
		{
			this.hasStartedSqueeze = true;
			SingedBossManager.instance.TakeHit();
			// The listener is cleared before the lane mover is disabled.
			base.GetComponent<MoveToLaneBehavior>().ClearEventListener();
			base.GetComponent<MoveToLaneBehavior>().enabled = false;
			SingedAnimationController.instance.PlayGrabbedAnimation();
			this.run.enabled = false;
			this.movement.enabled = false;
			this.shadow.followParent = false;
			this.shadow.followBlitz = true;
			this.myTransform.parent = grab;
			this.myTransform.localPosition = new Vector3(0f, 0f, 0.01f);
			this.box.size = new Vector3(0.4f, this.box.size.y, this.box.size.z);
		}
	}

	public override void SqueezeSelf()
	{
		if (!this.hasBeenSqueezed)
		{
			this.hasBeenSqueezed = true;
		}
	}

	public override void PullSelf(bool fromPowerup = false)
	{
		this.hasBeenPulled = true;
		SingedAnimationController.instance.PlayPulledAnimation();
	}

	protected override void TossSelf()
	{
		if (this.playerTransform.name.Contains("nautilus"))
		{
			// For the nautilus player, the boss takes the same local offset under the "grab" child
			// before unparenting, so the toss starts from that point.
			Vector3 localPosition = this.myTransform.localPosition;
			this.myTransform.parent = this.playerTransform.Find("grab");
			this.myTransform.localPosition = localPosition;
		}
		this.myTransform.parent = null;
		this.shadow.followParent = false;
		this.shadow.followBlitz = false;
		// The shadow goes back to a fixed baseline from the player controller.
		this.shadow.baseY = PlayerAnimationController.instance.ShadowY(false);
		this.run.enabled = true;
		this.box.size = new Vector3(this.originalBoxSize, this.box.size.y, this.box.size.z);
		SingedAnimationController.instance.PlayTossedAnimation();
		SpeedManager.instance.ResetSpeed();
		PlayerAnimationController.instance.ResumeAllAnimations();
		PlayerAnimationController.instance.PlayBossUppercutAnimation(null);
		this.hasCollided = false;
		this.hasStartedSqueeze = false;
		// Clearing every flag lets the next PrepSqueeze start a new grab.
		this.hasBeenSqueezed = false;
		this.hasBeenPulled = false;
	}

	public void SetBoxEnabled(bool enabled)
	{
		this.box.enabled = enabled;
	}

	public override void ReenableBox()
	{
		// Each component is null-checked before it is enabled.
		if (this.box != null)
		{
			this.box.enabled = true;
		}
		if (this.zAdjustment != null)
		{
			this.zAdjustment.enabled = true;
		}
	}
}
