/*
 * Performs Katarina's dagger toss in three steps. Enabling stops her poro-based movement and plays
 * the toss animation. ExecuteHop picks a random camera-relative destination and starts the
 * position mover. When she arrives, FinishHop starts a wait, after which the component disables
 * itself and asks the boss manager for the next action. Disabling clears the mover's events and
 * stops it.
 */
using UnityEngine;

public class KatarinaDaggerTossBehavior : MonoBehaviour
{
    //Defines Katarina's dagger toss
	public float timeToWaitAfterHop;
	public float minBoundRelativeToCamera;
	public float maxBoundRelativeToCamera;
	
	public float minDistanceToMove;
	
	private Transform myTransform;
	private Transform cameraTransform;
	private MoveToPositionRelativeToTargetBehavior move;
	private KatarinaMoveTowardsPlayerBehavior poroMovement;
	private BoundedMovement playerBounds;
	
	private float currentTime;
	/// <summary>
	/// Stays false until the hop arrives, so the post-hop wait never starts early.
	/// </summary>
	private bool isReadyToCountdown;
	#region initializations
	void Awake()
	{
		myTransform = transform;
		cameraTransform = Camera.main.transform;
		move = GetComponent<MoveToPositionRelativeToTargetBehavior>();
		poroMovement = GetComponent<KatarinaMoveTowardsPlayerBehavior>();
		playerBounds = ChampionManager.instance.player.GetComponent<BoundedMovement>();
	}
	#endregion
	
	#region OnEnable / OnDisable
	void OnEnable()
	{
		isReadyToCountdown = false;
		if(poroMovement != null) {poroMovement.enabled = false;}
		
		StartProcess();
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		move.ClearEvents();
		move.enabled = false;
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	#endregion
	#region updates
    void SoftUpdate(GameObject e)
	{
		if(isReadyToCountdown)
		{
			currentTime += Time.deltaTime;
			if(currentTime >= timeToWaitAfterHop)
			{
				this.enabled = false;
				//report to boss manager current action has been performed
				KatarinaBossManager.instance.SetNewAction();
			}
		}
	}
	#endregion
	
	public void StartProcess()
	{
		KatarinaAnimationController.instance.PlayDaggerTossAnimation();
	}
	
	public void ExecuteHop()
	{
		float destX, destY;
		bool destIsInFrontOfPlayer = false;
		float camBottomBound;
		
		// destX starts as her current offset from the camera's x, and the bounds below use the
		// same frame.
		destX = myTransform.position.x - cameraTransform.position.x;
		
		// For other bosses destX keeps her current offset, so only the vertical position is
		// randomized.
		if(BossManager.instance.currentBoss == Enums.BossType.Katarina)
		{
			// Once enough poros are grabbed, the lower bound is minBoundRelativeToCamera.
			// Otherwise it is interpolated from maxBound-minDistance-0.2 toward 0.35 by the
			// fraction grabbed. For example, max 1.5, minDistance 0.4 and 1 of 4 grabbed give
			// Lerp(0.9, 0.35, 0.25) = 0.7625. A range of zero takes the first branch, so no
			// division happens.
			camBottomBound = poroMovement.numPorosGrabbed >= poroMovement.numPorosToGrabbableRange ? minBoundRelativeToCamera : Mathf.Lerp(maxBoundRelativeToCamera - minDistanceToMove - 0.2f, 0.35f, poroMovement.numPorosGrabbed/(float)poroMovement.numPorosToGrabbableRange);
			
			// The integer Range excludes its upper end and returns 0, 1 or 2. She therefore hops
			// toward lower x two times in three.
			destIsInFrontOfPlayer = Random.Range(0, 3) >= 1;
			
			// Near either bound the direction is forced. Without minDistanceToMove of room below
			// she hops toward higher x; without it above she hops toward lower x.
			if(destX - minDistanceToMove < camBottomBound)
			{
				destIsInFrontOfPlayer = false;
			}
			else if(destX + minDistanceToMove > maxBoundRelativeToCamera)
			{
				destIsInFrontOfPlayer = true;
			}
			
			if(destIsInFrontOfPlayer)
			{
				destX = Random.Range(camBottomBound, destX - minDistanceToMove);
			}
			else
			{
				destX = Random.Range(destX + minDistanceToMove, maxBoundRelativeToCamera);
			}
		}
		
		
		// The vertical target lies inside the player's movement bounds, so she lands in a
		// reachable lane area.
		destY = Random.Range(playerBounds.BOTTOM_BOUND, playerBounds.TOP_BOUND);
		
		move.timeToArriveAtDestination = 0.50f;
		move.relativeDestination = new Vector3(destX, destY, 0);
		move.target = cameraTransform;
		move.moveX = true;
		move.moveY = true;
		move.moveZ = false;
		// A handler is added on every hop and FinishHop removes it, so it fires once per hop.
		// ClearEvents in OnDisable drops it if she is disabled mid-hop.
		move.OnArrival += FinishHop;
		move.enabled = true;
	}
	
	void FinishHop(GameObject e)
	{
		
		move.OnArrival -= FinishHop;
		isReadyToCountdown = true;
		currentTime = 0;
	}
}
