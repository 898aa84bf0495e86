using UnityEngine;

/// <summary>
/// Entrance sequence: waits timeToDelayEntrance, then moves Baron and the camera to offsets from
/// the player while the camera shakes.
/// </summary>
public class BaronNasherEntranceBehavior : MonoBehaviour {
	public float timeToDelayEntrance = 2.5f; // time to wait before starting Baron's entrance
	public float cameraShakeSpeed = 0.005f; // the speed of the shake for camera top and bottom
	public float timeToShakeCamera = 3.5f; // the amount of time the camera shakes for the entrance push
	public float destinationPlayerOffset = 0.5f; // the offset Baron needs from the player to begin the entrance
	public float cameraOffset = 0.05f; // the offset the camera needs from the player to begin the movement
	public float cameraTimeToArriveAtDestination = 0.6f; // the time it takes both movements to move
	
	private Transform myTransform; // optimization variable
	private Transform cameraTransform; // optimization variabl
	private float currentTime = 0.0f; // current time; no need for real time, as Baron will be waiting on screen
	private BossTitleCardBehavior titleCard; // title card for Baron Nasher
	private MoveToPositionRelativeToTargetBehavior myMovement; // movement script for Baron
	private MoveToPositionRelativeToTargetBehavior cameraMovement; // movement script for the camera
	private Transform playerTransform; // transform for the player
	private bool hasMadeBraumRunAway;
	
	void Awake() {
		myTransform = transform;
		cameraTransform = CameraManager.instance.main.transform;
		titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
		myMovement = myTransform.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		cameraMovement = cameraTransform.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		playerTransform = ChampionManager.instance.playerTransform;
	}
	
	void OnEnable() {
		currentTime = 0.0f;
		// Forces the player into lane 3 for the entrance.
		ControlsManager.forcedLane = 3;
		CameraManager.instance.ShakeCameras (0.02f, false, true, false, 0.0f, cameraShakeSpeed, 0.0f, timeToShakeCamera, cameraShakeSpeed, false, false, true);
		
		StatisticsManager.IncrementStatistic(StatisticsManager.numBaronNashorEncountersKey, false);
		EventManager.instance.QueueEvent(new BossEncounteredEvent(BossManager.instance.currentBoss));
		
		// Start up the boss music
		BossManager.instance.StartBossMusic(timeToDelayEntrance + timeToShakeCamera + titleCard.timeToDelayEntrance + titleCard.timeToArriveOnScreen);
		
		hasMadeBraumRunAway = false;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		// reset position to what's expected going into attack
		if (myTransform != null && playerTransform != null) {
			// Snaps Baron to destinationPlayerOffset, so the attack starts from the same spot even
			// if the movement has not finished.
			myTransform.position = new Vector3(playerTransform.position.x + destinationPlayerOffset, myTransform.position.y, myTransform.position.z);
		}
		
		if (titleCard != null) titleCard.enabled = true;
	}
	
	void SoftUpdate(GameObject e) {
		currentTime += Time.deltaTime; // update the current (non-real) time
		
		if (currentTime >= timeToDelayEntrance) { // if this time is up, start off the enter sequence
			// set movement properties
			if (!myMovement.enabled) {
				myMovement.target = playerTransform;
				myMovement.timeToArriveAtDestination = cameraTimeToArriveAtDestination;
				myMovement.relativeDestination = new Vector3(destinationPlayerOffset, 0.0f, 0.0f);
				myMovement.moveX = true;
				myMovement.moveY = false;
				myMovement.enabled = true;
			}
			
			// set camera properties
			if (!cameraMovement.enabled) {
				cameraMovement.target = playerTransform;
				cameraMovement.timeToArriveAtDestination = cameraTimeToArriveAtDestination;
				cameraMovement.relativeDestination = new Vector3(cameraOffset, 0.0f, 0.0f);
				cameraMovement.moveX = true;
				cameraMovement.moveY = false;
				cameraMovement.enabled = true;
			}
			
			// make Braum run
			if (!hasMadeBraumRunAway && currentTime >= timeToDelayEntrance + 0.875f) {
				MakeBraumRunAway();
				hasMadeBraumRunAway = true;
			}
			
			// if time to shake camera is up, deactivate this script
			if (currentTime >= timeToDelayEntrance + timeToShakeCamera) {
				this.enabled = false;
			}
		}
	}
	
	#region Helper Methods
	
	private void MakeBraumRunAway() {
		GameObject braumBehind = GameObject.FindGameObjectWithTag("standBehindBraum");
		if (braumBehind != null) {
			braumBehind.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = false;
			MoveToPositionRelativeToTargetBehavior movement = braumBehind.GetComponent<MoveToPositionRelativeToTargetBehavior>();
			// The destination is 3.5 plus the aspect-ratio distance, so Braum runs past the right
			// edge on any screen width.
			movement.relativeDestination.x = 3.5f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
			movement.timeToArriveAtDestination = 2.0f;
			// Earlier arrival handlers are cleared, so only OnBraumOffScreen fires.
			movement.ClearEvents();
			movement.OnArrival += OnBraumOffScreen;
			movement.enabled = true;
			tk2dSpriteAnimator anim = braumBehind.GetComponent<tk2dSpriteAnimator>();
			anim.PlayFromFrame("stand_behind_braum_panic_run", anim.CurrentFrame);
			braumBehind.GetComponent<BoxCollider>().enabled = false; // to hide him
		}
	}
	
	private void OnBraumOffScreen(GameObject e) {
		e.GetComponent<MoveToPositionRelativeToTargetBehavior>().OnArrival -= OnBraumOffScreen;
		StayInPositionRelativeToTargetBehavior stayToRight = e.GetComponent<StayInPositionRelativeToTargetBehavior>();
		// Hands Braum to the stay behavior at the same offset, so he remains off screen after the
		// move.
		stayToRight.relativeDestination.x = 3.5f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
		stayToRight.enabled = true;
	}
	
	#endregion
}
