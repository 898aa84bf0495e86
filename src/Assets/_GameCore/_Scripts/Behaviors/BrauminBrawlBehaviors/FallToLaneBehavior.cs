/*
 * Moves the object from where it was when enabled onto the lane set by currentLane over
 * timeToReachEdge seconds, with its collider off during the fall. When the time is up it raises
 * OnFinished and disables itself. OnDisable then hands control to the lane movement, shadow and
 * depth components and turns the collider back on. That hand-off runs on any disable, not only at
 * the end.
 */
using UnityEngine;

public class FallToLaneBehavior : MonoBehaviour
{
	public float timeToReachEdge;

	public AnimationCurve xPositionCurve;
	public AnimationCurve yPositionCurve;

	Transform myTransform;
	Transform cameraTransform;
	Transform laneTransform;

	float currentTime;
	float originalXRelativeToCamera;

	FollowTargetScript follow;
	MoveToLaneBehavior move;
	ShadowBehavior shadow;

	public delegate void EventHandler (GameObject e);

	public event EventHandler OnFinished;
	public float shadowY;

	void Awake ()
	{
		myTransform = transform;
		cameraTransform = CameraManager.instance.main.transform;

		follow = GetComponent<FollowTargetScript> ();
		move = GetComponent<MoveToLaneBehavior> ();
		shadow = GetComponent<ShadowBehavior> ();
	}

	void OnEnable ()
	{
		currentTime = 0.0f;
		originalXRelativeToCamera = myTransform.position.x - cameraTransform.position.x;
		// currentLane has to be set before enabling, because it indexes LaneManager's lanes here.
		laneTransform = LaneManager.instance.lanes [currentLane].transform;

		GetComponent<BoxCollider> ().enabled = false;

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable ()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
		GetComponent<BoxCollider> ().enabled = true;

		if (follow != null)
		{
			follow.enabled = false;
		}
		if (move != null)
		{
			move.enabled = true;
		}
		if (shadow != null)
		{
			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = shadowY;
		}

		AdjustZPositionBasedOnYPosition azpbyp = GetComponent<AdjustZPositionBasedOnYPosition> ();
		if (azpbyp != null)
		{
			azpbyp.enabled = true;
		}
	}

	public int currentLane;

	void SoftUpdate (GameObject dispatcher)
	{
		currentTime += Time.deltaTime;

		float ratio = currentTime / timeToReachEdge;

		// The start x is stored relative to the camera and rebuilt each tick, so the whole path
		// moves with the camera.
		float originalX = originalXRelativeToCamera + cameraTransform.position.x;
		float newX = laneTransform.position.x - 0.5f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;

		float xRatio = xPositionCurve.Evaluate (ratio);
		// Example: a start x of 2, a target of 6 and a curve value of 0.25 give an x of 3.
		float x = ((newX - originalX) * xRatio) + originalX;

		float baseY = laneTransform.position.y;
		float yRatio = yPositionCurve.Evaluate (ratio);
		// The y curve gives a height above the lane, not a ratio.
		float y = baseY + yRatio;

		myTransform.position = new Vector3 (x, y, laneTransform.position.z - 0.025f);

		if (currentTime >= timeToReachEdge)
		{
			if (OnFinished != null)
			{
				OnFinished (gameObject);
			}

			enabled = false;
		}
	}
}
