/*
 * Puts Baron Nashor just behind the player and pans the shared main-camera mover to show him.
 * OnEnable does all its work in one pass and then disables the component. After that, only
 * OnCameraMovementDone runs, reached through the camera's arrival event. movingOut picks the
 * camera offset and whether Nashor is sent away again when the pan ends.
 */
using UnityEngine;

public class BaronNashorStunnedBehavior : MonoBehaviour {

	public float timeToShowNashor;
	public bool movingOut;

	private Transform myTransform;
	private Transform playerTransform;
	private MoveToPositionRelativeToTargetBehavior cameraMovement;
	private FollowTargetScript follow;

	private void Awake() {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		cameraMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		follow = GetComponent<FollowTargetScript>();

	}

	private void OnEnable() {
		myTransform.position = new Vector3(playerTransform.position.x - 1.2f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, playerTransform.position.y, myTransform.position.z);
		cameraMovement.timeToArriveAtDestination = timeToShowNashor;
		cameraMovement.target = playerTransform;
		cameraMovement.relativeDestination = new Vector3((movingOut) ? 0.9f : 0.7f, 0, 0);
		// Clearing the shared mover's events drops any arrival handler another sequence left
		// subscribed before this one is added.
		cameraMovement.ClearEvents();
		cameraMovement.OnArrival += OnCameraMovementDone;
		// Switching the mover off and on makes it rerun its enable logic even if it was already
		// running.
		cameraMovement.enabled = false;
		cameraMovement.enabled = true;

		follow.target = playerTransform;
		follow.enabled = true;

		if (!movingOut) {
			var braum = GameObject.FindGameObjectWithTag("standBehindBraum");
			if (braum != null) {
				braum.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = false;
			}
		}

		enabled = false;
	}

	private void OnCameraMovementDone(GameObject e) {
		cameraMovement.OnArrival -= OnCameraMovementDone;

		// Nashor is moved 4 units behind the player and released only when moving out with lives
		// left; otherwise he keeps following the player.
		if (movingOut && HealthManager.instance.lives > 0) {
			myTransform.position = new Vector3(playerTransform.position.x - 4f, 0, 0);
			follow.enabled = false;

			var braum = GameObject.FindGameObjectWithTag("standBehindBraum");
			if (braum != null) {
				braum.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = true;
			}
		}
	}
}
