/*
 * Moves an object vertically onto lane currentLane plus offset; other code changes currentLane, or
 * sets forceMovement, to start a move. The first placement after enabling snaps at once. Later
 * moves run at a speed that covers the distance in timeToArriveAtDestinationLane and snap to the
 * lane when that time ends. A boss first plays its jump animation and waits until it reports
 * jumping, unless overrideJump is set. On arrival lastLane is updated,
 * AdjustZPositionBasedOnYPosition is re-enabled and OnArrival fires; OnDisable removes all
 * OnArrival listeners, so they must be added again after each enable.
 */
using System;
using UnityEngine;

public class MoveToLaneBehavior : MonoBehaviour
{
	public int currentLane;

	public float timeToArriveAtDestinationLane;

	public bool isPlayer;

	public bool isObstacle;

	public bool isBoss;

	public bool isCurrentlyMoving;

	public bool forceMovement;

	public bool overrideInitialPlacement;

	public float offset;

	public bool overrideJump;

	public bool overrideZ;

	public bool overrideAdjustZ;

	private bool isInitialPlacement;

	private Transform myTransform;

	private int lastLane;

	private GameObject[] lanes;

	private float speed;

	private float laneDistance;

	private AdjustZPositionBasedOnYPosition adjustZ;

	private float currentTime;

	private BossAnimationController bossAnimation;

	public event EventHandler OnArrival;

	private void Awake()
	{
		myTransform = base.transform;
		lastLane = -1;
		adjustZ = GetComponent<AdjustZPositionBasedOnYPosition>();
	}

	private void OnEnable()
	{
		lastLane = -1;
		isInitialPlacement = true;
		isCurrentlyMoving = false;
		if (isBoss)
		{
			bossAnimation = GetComponent<BossAnimationController>();
		}
		else
		{
			bossAnimation = null;
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		lastLane = -1;
		isCurrentlyMoving = false;
		ClearEventListener();
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (lanes == null)
		{
			lanes = LaneManager.instance.lanes;
			// Requires at least three lanes; the spacing between lanes 1 and 2 is used for every
			// lane pair.
			laneDistance = lanes[1].transform.position.y - lanes[2].transform.position.y;
		}
		if (currentLane == lastLane && !forceMovement)
		{
			return;
		}
		if (isInitialPlacement && !overrideInitialPlacement)
		{
			// Initial placement takes the lane's z unless overrideZ is set; later moves keep the
			// current z.
			myTransform.position = new Vector3(myTransform.position.x, lanes[currentLane].transform.position.y + offset, (!overrideZ) ? lanes[currentLane].transform.position.z : myTransform.position.z);
			lastLane = currentLane;
			isInitialPlacement = false;
			forceMovement = false;
			if (this.OnArrival != null)
			{
				this.OnArrival(base.gameObject);
			}
			return;
		}
		if (adjustZ != null && !overrideAdjustZ)
		{
			adjustZ.enabled = false;
		}
		if (isBoss && !isCurrentlyMoving && bossAnimation != null && !overrideJump)
		{
			bossAnimation.PlayJumpingAnimation();
		}
		if (!isCurrentlyMoving && isBoss && (!bossAnimation.isJumping && !overrideJump))
		{
			return;
		}
		if (!isCurrentlyMoving)
		{
			float distanceToLane = 0f;
			// Lanes are counted only when lastLane is 1 or more and the object sits exactly at
			// that lane's y; e.g. lane 1 to 3 with spacing 2 gives 4, and a time of 0.5 then gives
			// speed 8. A time of 0 or less uses speed 100.
			if (lastLane >= 1 && myTransform.position.y == lanes[lastLane].transform.position.y)
			{
				distanceToLane = Mathf.Abs(currentLane - lastLane) * laneDistance;
			}
			else
			{
				Vector3 position = lanes[currentLane].transform.position;
				distanceToLane = Mathf.Abs(position.y - myTransform.position.y);
			}
			speed = ((!(timeToArriveAtDestinationLane <= 0f)) ? (distanceToLane / timeToArriveAtDestinationLane) : 100f);
			currentTime = 0f;
		}
		isCurrentlyMoving = true;
		myTransform.position = Vector3.MoveTowards(myTransform.position, new Vector3(myTransform.position.x, lanes[currentLane].transform.position.y + offset, myTransform.position.z), speed * Time.deltaTime);
		currentTime += Time.deltaTime;
		if (currentTime >= timeToArriveAtDestinationLane)
		{
			myTransform.position = new Vector3(myTransform.position.x, lanes[currentLane].transform.position.y + offset, myTransform.position.z);
		}
		// Exact equality holds once MoveTowards reaches the target or the time-out snap above sets
		// it.
		if (!(myTransform.position.y == lanes[currentLane].transform.position.y + offset))
		{
			return;
		}
		lastLane = currentLane;
		isCurrentlyMoving = false;
		forceMovement = false;
		if (adjustZ != null)
		{
			adjustZ.enabled = true;
		}
		if (this.OnArrival != null)
		{
			this.OnArrival(base.gameObject);
		}
	}

	public void ClearEventListener()
	{
		this.OnArrival = null;
	}

	public delegate void EventHandler(GameObject e);
}
