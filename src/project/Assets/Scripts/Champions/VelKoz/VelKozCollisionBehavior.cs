/*
 * Handles the grab-and-toss cycle for the VelKoz boss. PrepSqueeze counts a hit, stops the lane,
 * run and chase behaviors, and parents the boss to the grab transform with a narrower box.
 * SqueezeSelf and PullSelf only record progress, and PullSelf also plays an animation. Once a
 * squeeze has started, touching a "poro hit box" trigger calls TossSelf. TossSelf detaches the
 * boss, restores its box width and running, resumes player animations and clears every flag so the
 * cycle can repeat. The collider stays off after a toss until ReenableBox or SetBoxEnabled turns
 * it back on.
 */
using UnityEngine;

public class VelKozCollisionBehavior : BossCollisionBehavior 
{
	public bool hasStartedSqueeze;
	public bool hasBeenSqueezed;
	public bool hasBeenPulled;
	
	private Transform myTransform;
	private Transform playerTransform;
	
	private BoxCollider box;
	/// <summary>
	/// Only the x size is stored. PrepSqueeze narrows x to 0.4 and TossSelf puts this value back,
	/// leaving y and z untouched.
	/// </summary>
	private float originalBoxSize;
	
	/// <summary>
	/// OnTriggerStay fires on every physics step while the triggers overlap, so this flag limits it
	/// to one toss per contact. It is cleared on trigger exit or by TossSelf.
	/// </summary>
	private bool hasCollided;
	
	private RunAlongTrackBehavior run;
	private VelKozMoveTowardsPlayerBehavior movement;
	private AdjustZPositionBasedOnYPosition zAdjustment;
	private ShadowBehavior shadow;
	
	private void Awake () 
	{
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
		movement = GetComponent<VelKozMoveTowardsPlayerBehavior>();
		zAdjustment = GetComponent<AdjustZPositionBasedOnYPosition>();
		shadow = GetComponent<ShadowBehavior>();
	}
	
	#region Event Handlers (Monobehavior)
	
	private void OnTriggerStay (Collider trig) 
	{
		if (trig.name.Contains("poro hit box") && 
			!hasCollided &&
			hasStartedSqueeze) 
		{
			hasCollided = true;
			// TossSelf runs before the box is disabled and clears hasStartedSqueeze. From then on,
			// further stays cannot toss again until PrepSqueeze starts a new squeeze.
			TossSelf();
			box.enabled = false;
		}
	}
	
	private void OnTriggerExit (Collider trig) 
	{
		if (trig.name.Contains("poro hit box")) 
		{
			hasCollided = false;
		}
	}
	
	#endregion
	
	#region Event Handlers
	
	public override void PrepSqueeze (Transform grab) 
	{
		// Repeated grab calls during one squeeze therefore report only a single TakeHit to the
		// boss manager.
		if (!hasStartedSqueeze) 
		{
			hasStartedSqueeze = true;
			
			VelKozBossManager.instance.TakeHit();
			GetComponent<MoveToLaneBehavior>().ClearEventListener();
			GetComponent<MoveToLaneBehavior>().enabled = false;
			VelKozAnimationController.instance.PlayGrabbedAnimation();
			
			run.enabled = false;
			movement.enabled = false;
			
			shadow.followParent = false;
			shadow.followBlitz = true;
			
			// Parenting to the grab transform makes the boss move with it, and the shadow switches
			// from following its parent to following the grabber.
			myTransform.parent = grab;
			myTransform.localPosition = new Vector3(0, 0, 0.01f);
			box.size = new Vector3(0.4f, box.size.y, box.size.z);
		}
	}
	
	public override void SqueezeSelf () 
	{
		if (!hasBeenSqueezed) 
		{
			hasBeenSqueezed = true;
		}
	}
	
	public override void PullSelf (bool fromPowerup=false) 
	{
		hasBeenPulled = true;
		VelKozAnimationController.instance.PlayPulledAnimation();
	}
	
	#endregion
	
	protected override void TossSelf () 
	{
		if (playerTransform.name.Contains("nautilus")) 
		{
			Vector3 pos = myTransform.localPosition;
			myTransform.parent = playerTransform.Find("grab");
			myTransform.localPosition = pos;
		}
		
		myTransform.parent = null;
		
		shadow.followParent = false;
		shadow.followBlitz = false;
		
		// After the throw the shadow's base height is taken from the player animation controller
		// instead of from a parent.
		shadow.baseY = PlayerAnimationController.instance.ShadowY(false);
		
		run.enabled = true;
		box.size = new Vector3(originalBoxSize, box.size.y, box.size.z);
		
		VelKozAnimationController.instance.PlayTossedAnimation();
		
		SpeedManager.instance.ResetSpeed();
		
		PlayerAnimationController.instance.ResumeAllAnimations();
		PlayerAnimationController.instance.PlayBossUppercutAnimation(null);
		
		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
	}
	
	public void SetBoxEnabled (bool enabled) 
	{
		box.enabled = enabled;
	}
	
	public override void ReenableBox () 
	{
		// Both references are null-checked because this can be called before Awake has cached
		// them.
		if (box != null) 
		{
			box.enabled = true;
		}
		if (zAdjustment != null) 
		{
			zAdjustment.enabled = true;
		}
	}
}
