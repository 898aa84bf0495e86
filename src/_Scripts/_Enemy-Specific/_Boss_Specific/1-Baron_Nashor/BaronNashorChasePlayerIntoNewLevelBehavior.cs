/*
 * Runs a timed chase scene once this component is enabled. It roars, shakes the camera, puts
 * Nashor just behind the player and stops automatic speed updates. SoftUpdate, registered on
 * enable and removed on disable, counts elapsed time. It multiplies the player's speed once and,
 * after a delay, slides the camera toward the player and starts the title card. After the camera's
 * arrival callback and a hold time, Nashor and the camera are sent off and the component disables
 * itself. The camera's second arrival callback restores speed, lane and Braum, then schedules
 * poros.
 */
using UnityEngine;

public class BaronNashorChasePlayerIntoNewLevelBehavior : MonoBehaviour {

	public float timeToRoarFor;
	public float speedMultiplier;
	public float timeToSpeedBlitzUp;
	public float timeToDelayCameraMovement;
	public float timeToHaveNashorAppear;
	public float timeForCameraToArriveInMiddle;
	public float timeToStayInMiddle;
	public float timeToHaveNashorDisappear;
	public float timeForCameraToReturn;
	public float cameraReturnDelay;
	public float poroDelay;

	private Transform player;
	private Transform baronNashor;
	private MoveToPositionRelativeToTargetBehavior nashorMovement;
	private MoveToPositionRelativeToTargetBehavior cameraMovement;
	/// <summary>
	/// Seconds since OnEnable, summed in SoftUpdate; each timing field is compared against it, so
	/// OnEnable resets it to replay the sequence.
	/// </summary>
	private float currentTime;
	private bool hasMovedCameraIn;
	private bool hasSpedBlitzUp;
	/// <summary>
	/// Set only by the camera's first arrival callback; the exit branch in SoftUpdate waits on it.
	/// </summary>
	private bool cameraHasArrivedInMiddle;
	private LevelTitleCardBehavior levelTitleCard;
	private GameObject braum;

	private void Awake() {
		player = ChampionManager.instance.playerTransform;
		baronNashor = transform;
		nashorMovement = GetComponent<MoveToPositionRelativeToTargetBehavior>();
		cameraMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		levelTitleCard = GameObject.Find("levelTitleCard").GetComponent<LevelTitleCardBehavior>();
	}

	private void OnEnable() {

		BPRSoundManager.instance.PlaySound(Constants.instance.BARON_ROAR_SOUND);

		CameraManager.instance.ShakeCameras(0, false, true, false, 0, 0.01f, 0, timeToRoarFor, 0.01f);

		ControlsManager.forcedLane = 3;

		SpeedManager.instance.shouldUpdate = false;

		currentTime = 0;
		hasMovedCameraIn = false;
		hasSpedBlitzUp = false;
		cameraHasArrivedInMiddle = false;

		// Nashor goes 1.2 units left of the player plus distanceToAdd, with y forced to 0; a
		// player at x = 10 with distanceToAdd 0.5 puts Nashor at 8.3.
		baronNashor.position = new Vector3(player.position.x - 1.2f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0, baronNashor.position.z);

		SpeedManager.instance.shouldUpdate = false;

		BaronNasherAnimationController.instance.PlayRunningAnimation(true, 1.5f);

		for (var j = 0; j < BackgroundManager.instance.backgroundChunks.Length; j++) { // Turn on all of the background chunks
			BackgroundManager.instance.backgroundChunks[j].enabled = true;
		}

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}


	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		currentTime += Time.deltaTime;

		// The flag makes the multiplication one-shot; without it a multiplier of 1.5 would
		// compound every frame.
		if (!hasSpedBlitzUp && currentTime >= timeToSpeedBlitzUp) {
			hasSpedBlitzUp = true;
			SpeedManager.instance.currentSpeed *= speedMultiplier;
			PlayerAnimationController.instance.PlayRunningAnimation(false, 0, true, 2);
			PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Panic, Enums.ExpressionPriority.NashorChasing);

			if (player.name.Contains("blitz")) {
				BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_OVERDRIVE_SOUND);
			}
		}

		if (!hasMovedCameraIn) {
			if (currentTime >= timeToDelayCameraMovement) {
				hasMovedCameraIn = true;

				cameraMovement.relativeDestination = new Vector3(-0.3f, 0, 0);
				cameraMovement.timeToArriveAtDestination = timeForCameraToArriveInMiddle;
				cameraMovement.target = player;
				// CameraHasArrived unsubscribes itself, so this handler fires for only the first
				// arrival.
				cameraMovement.OnArrival += CameraHasArrived;
				cameraMovement.enabled = true;

				if (!GameManager.instance.isInfiniteMode) {
					levelTitleCard.startDelay = 2.25f;
					levelTitleCard.enabled = true;

				}

				braum = GameObject.FindGameObjectWithTag("standBehindBraum");
				if (braum != null) {
					braum.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = false;
					var sprite = braum.GetComponent<tk2dSpriteAnimator>();
					sprite.PlayFromFrame("stand_behind_braum_panic_run", sprite.CurrentFrame);

				}



			}
		} else if (cameraHasArrivedInMiddle && currentTime >= timeToDelayCameraMovement + timeForCameraToArriveInMiddle + timeToStayInMiddle) {
			// Reached only after the arrival callback and once elapsed time passes delay plus
			// travel plus hold, e.g. 1 + 2 + 1.5 = 4.5 seconds.
			nashorMovement.relativeDestination = new Vector3(-4f, 0, 0);
			nashorMovement.timeToArriveAtDestination = timeToHaveNashorDisappear;
			nashorMovement.target = player;
			nashorMovement.enabled = true;

			cameraMovement.relativeDestination = new Vector3(0.9f, 0, 0);
			cameraMovement.timeToArriveAtDestination = timeForCameraToReturn;
			cameraMovement.target = player;
			// The delay holds the camera in the middle briefly while Nashor starts moving off to
			// the left.
			cameraMovement.delay = cameraReturnDelay;
			cameraMovement.OnArrival += FinishSequence;
			cameraMovement.enabled = true;

			// Disabling runs OnDisable, which removes SoftUpdate, so this branch runs once;
			// FinishSequence still arrives through the camera's event.
			enabled = false;

		}
	}

	private void CameraHasArrived(GameObject e) {
		cameraMovement.OnArrival -= CameraHasArrived;

		cameraHasArrivedInMiddle = true;
	}

	private void FinishSequence(GameObject e) {
		cameraMovement.OnArrival -= FinishSequence;

		// Resetting to the unaltered speed drops the multiplier applied in SoftUpdate before
		// normal speed updates resume.
		SpeedManager.instance.currentSpeed = SpeedManager.instance.currentUnalteredSpeed;
		SpeedManager.instance.shouldUpdate = true;

		PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None);
		PlayerAnimationController.instance.PlayRunningAnimation(false, -1);
		BaronNasherAnimationController.instance.PlayRunningAnimation(true);
		baronNashor.position = new Vector3(player.position.x - 4f, baronNashor.position.y, baronNashor.position.z);

		if (braum != null) {
			braum.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = true;
			var sprite = braum.GetComponent<tk2dSpriteAnimator>();
			sprite.PlayFromFrame("stand_behind_braum_idle", sprite.CurrentFrame);
		}
		braum = null;

		BossDefeatEffectManager.instance.hasStartedNewLevel = true;

		ControlsManager.forcedLane = 0;

		// Invoke looks the method up by its name string, so renaming SpawnPoros breaks this call
		// without a compile error.
		Invoke("SpawnPoros", poroDelay);
	}

	private void SpawnPoros() {
		BackgroundManager.instance.SpawnNewPoros();
	}
}
