/*
 * Animates Veigar's entrance. He waits timeToDelayEntrance, drifts down at a constant balloon
 * speed for timeToStartFalling, then falls with increasing speed until he reaches the centre
 * lane's y, all while moving left toward a point offset from the camera. OnEnable derives the
 * three speeds from the start position and the timing fields, and forces the player into lane 3,
 * the same lane used for the landing height. It also starts the camera shake, records the
 * encounter and schedules the boss music. OnDisable snaps Veigar to his final spot and enables the
 * title card, so the card follows whether the entrance finishes or is cut short.
 */
using UnityEngine;

public class VeigarEntranceBehavior : MonoBehaviour {
	public float timeToDelayEntrance;
	public float cameraShakeSpeed;
	public float timeToShakeCamera;
	public float destinationCameraOffset;
	public float timeToArriveAtDestination;
	public float fallingDestinationY;
	public float timeToStartFalling;
	public float fallingGravity;
	private Transform myTransform;
	private Transform cameraTransform;
	private float speed;
	private float balloonFallSpeed;
	private float fallSpeed;
	private float currentTime;
	private BossTitleCardBehavior titleCard;
	private float centerPosition;
	private bool hasStartedFalling;
	private bool hasStartedRunning;

	private void Awake() {
		myTransform = transform;
		cameraTransform = CameraManager.instance.main.transform;
		titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
	}

	private void OnEnable() {
		centerPosition = LaneManager.instance.lanes[3].transform.position.y;
		// Horizontal speed covers the distance to the target in timeToArriveAtDestination. For
		// example, x = 20 with a target at camera x 0 plus offset 5 over 3 s gives 5 units/s to
		// the left.
		speed = (myTransform.position.x - (cameraTransform.position.x + destinationCameraOffset)) / timeToArriveAtDestination;
		balloonFallSpeed = (myTransform.position.y - fallingDestinationY) / timeToStartFalling;
		// Starting fall speed is the average needed to cover the remaining height in the remaining
		// time; fallingGravity then adds to it on every update.
		fallSpeed = (fallingDestinationY - centerPosition) / (timeToArriveAtDestination - timeToStartFalling);
		currentTime = 0;
		ControlsManager.forcedLane = 3;
		CameraManager.instance.ShakeCameras(0.02f, false, true, false, 0, cameraShakeSpeed, 0, timeToShakeCamera, cameraShakeSpeed, false, false, true);
		StatisticsManager.IncrementStatistic(StatisticsManager.numVeigarEncountersKey, false);
		EventManager.instance.QueueEvent(new BossEncounteredEvent(BossManager.instance.currentBoss));
		// The music delay is the sum of the entrance delay, the travel time and the title card's
		// delay and arrival time.
		BossManager.instance.StartBossMusic(timeToDelayEntrance + timeToArriveAtDestination + titleCard.timeToDelayEntrance + titleCard.timeToArriveOnScreen);
		hasStartedFalling = false;
		hasStartedRunning = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		if (myTransform != null && cameraTransform != null) {
			myTransform.position = new Vector3(cameraTransform.position.x + destinationCameraOffset, centerPosition, myTransform.position.z);
		}
		if (titleCard != null) {
			titleCard.enabled = true;
		}
	}

	private void SoftUpdate(GameObject e) {
		currentTime += Time.deltaTime;
		if (currentTime >= timeToDelayEntrance) {
			float usedMovement = 0;
			if (currentTime < timeToDelayEntrance + timeToStartFalling) {
				usedMovement = balloonFallSpeed;
			}
			else {
				fallSpeed += fallingGravity;
				usedMovement = fallSpeed;
				if (!hasStartedFalling) {
					VeigarAnimationController.instance.PlayEntranceFallAnimation();
					hasStartedFalling = true;
				}
			}
			myTransform.Translate(-speed * Time.deltaTime, -usedMovement * Time.deltaTime, 0);
			// Clamps Veigar to the centre-lane height and starts the running animation only once,
			// on the first update that lands.
			if (myTransform.position.y <= centerPosition) {
				myTransform.position = new Vector3(myTransform.position.x, centerPosition, myTransform.position.z);
				if (!hasStartedRunning) {
					VeigarAnimationController.instance.PlayRunningAnimation();
					hasStartedRunning = true;
				}
			}
			// The target is recomputed from the camera every update, so a moving camera moves the
			// end point too.
			if (myTransform.position.x <= cameraTransform.position.x + destinationCameraOffset) {
				enabled = false;
			}
		}
	}
}
