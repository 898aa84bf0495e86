/*
 * Makes a boss object grabbable. PrepSqueeze attaches it to the grab, marks the Lulu boss as being
 * hit and stops its attacks, and narrows the collider to 0.75 wide. SqueezeSelf marks it squeezed
 * only after a grab has started. A squeezed object that touches a poro hit box, on enter or stay,
 * is tossed: it is detached, its collider width restored and the collider disabled, speed reset,
 * the uppercut played and every flag cleared. ReenableBox is how the collider comes back on.
 */
using UnityEngine;

public class PixCollisionBehavior : BossCollisionBehavior
{
	//	VARIABLES
	//*************************************************************************************
	public bool hasStartedSqueeze;
	public bool hasBeenSqueezed;
	public bool hasBeenPulled;
	
	private Transform myTransform;
	
	private BoxCollider box;
	private float originalBoxSize;
	
	private bool hasCollided;
	
	//	FUNCTIONS
	//*************************************************************************************
	private void Awake()
	{
		myTransform = transform;
		
		box = GetComponent<BoxCollider>();
		// Saved so TossSelf can restore the width after PrepSqueeze narrows it.
		originalBoxSize = box.size.x;
		
		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
	}
	
	//	--------------------------------------------------------
	private void OnTriggerStay( Collider trig )
	{
		// Stay and enter share one handler, so a contact already under way when the squeeze
		// completes still triggers the toss.
		TriggerCollision( trig );
	}
	
	//	--------------------------------------------------------
	private void OnTriggerEnter( Collider trig )
	{
		TriggerCollision( trig );
	}
	
	//	--------------------------------------------------------
	private void TriggerCollision( Collider trig )
	{		
		if( trig.name.Contains( "poro hit box" ) )
		{
			if( hasBeenSqueezed )
			{
				if( !hasCollided )
				{
					hasCollided = true;
					TossSelf();
					box.enabled = false;
				}
			}
		}
	}
	
	//	--------------------------------------------------------
	private void OnTriggerExit( Collider trig )
	{
		if( trig.name.Contains( "poro hit box" ) )
		{
			hasCollided = false;
		}
	}
	
	//	--------------------------------------------------------
	public override void PrepSqueeze( Transform grab )
	{
		if( !hasStartedSqueeze )
		{
			hasStartedSqueeze = true;
			PixAnimationController.instance.PlayGrabbedAnimation();
			// Marks the boss as being hit and stops its attacks as soon as the grab begins.
			LuluBossManager.instance.isBeingHit = true;
			LuluBossManager.instance.StopAttacks();
			
			myTransform.parent = grab;
			myTransform.localPosition = new Vector3( 0, 0,
				0.01f );
				
			// Only the x size changes; y and z keep their current values.
			box.size = new Vector3( 0.75f, box.size.y, box.size.z );
		}
	}
	
	//	--------------------------------------------------------
	public override void SqueezeSelf()
	{
		// A squeeze that arrives before PrepSqueeze is ignored.
		if( hasStartedSqueeze )
		{
			if( !hasBeenSqueezed )
			{
				hasBeenSqueezed = true;
			}
		}
	}
	
	//	--------------------------------------------------------
	public override void PullSelf( bool fromPowerup = false )
	{
		hasBeenPulled = true;
		PixAnimationController.instance.PlayPulledAnimation();
	}
	
	//	--------------------------------------------------------
	protected override void TossSelf()
	{
		myTransform.parent = null;
		GetComponent<RunAlongTrackBehavior>().enabled = true;
		// Restores the width saved in Awake, then disables the collider until ReenableBox runs.
		box.size = new Vector3( originalBoxSize, box.size.y, box.size.z );
		box.enabled = false;
		hasCollided = false;
		
		PixAnimationController.instance.PlayTossedAnimation();
		SpeedManager.instance.ResetSpeed();
		PlayerAnimationController.instance.ResumeAllAnimations();
		
		#region UPPERCUT
		System.Collections.Generic.List<UnityEngine.GameObject> lists = new System.Collections.Generic.List<GameObject>();
		lists.Add( gameObject );
		PlayerAnimationController.instance.PlayBossUppercutAnimation( lists );
		#endregion
		
		hasCollided = false;
		// All flags are cleared, so the next grab has to begin with PrepSqueeze again.
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
	}
	
	//	--------------------------------------------------------
	public override void ReenableBox()
	{
		// box is null if Awake has not run or found no BoxCollider.
		if( box != null )
		{
			box.enabled = true;
		}
	}
}
