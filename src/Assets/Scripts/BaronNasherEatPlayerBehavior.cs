using UnityEngine;

/// <summary>
/// Sequence in which Nashor closes on the player and swallows them, then hands control to
/// BreakOutOfNasherBehavior.
/// </summary>
public class BaronNasherEatPlayerBehavior : MonoBehaviour {
	private MoveToPositionRelativeToTargetBehavior movement; // the Nashor movement;
	private MoveToPositionRelativeToTargetBehavior cameraMovement; // the camera movement
	
	private float currentTime = 0.0f;
	private bool playerInMiddle = false;
	private bool hasEaten = false;
	
	public float timeToDelayCameraArrival = 0.3f; // time to wait after the player arrives before the camera zooms on Nashor
	public float timeToDelayEating = 0.2f; // time to wait after player reaches the lane before he's eaten
	public float timeToEnableTaps = 1.0f; // time to enable taps after the player is eaten
	
	void Awake() {
		movement = GetComponent<MoveToPositionRelativeToTargetBehavior>();
		cameraMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
	}
	
	void OnEnable() {
		ControlsManager.canControl = false;
		// Removed again in OnPlayerArrival, so the handler only ever runs for the first arrival.
		ControlsManager.playerMoveToLane.OnArrival += OnPlayerArrival;
		
		currentTime = 0.0f;
		playerInMiddle = false;
		hasEaten = false;
		
		// if grab is engaged, all the minions go to Pix's feet
		Transform grab = ChampionManager.instance.playerTransform.FindChild("grab");
		GrabExpandBehavior expand = grab.GetComponent<GrabExpandBehavior>();
		GrabRetractBehavior retract = grab.GetComponent<GrabRetractBehavior>();
		if (expand.enabled || retract.enabled) {
			// turn off expansion (if it's on) and start movement
			expand.enabled = false;
			// Turning retract on and then off at once runs its OnEnable and OnDisable back to
			// back.
			retract.enabled = true;
			retract.enabled = false;
			PlayerAnimationController.instance.PlayEndGrabAnimation();
		}
		Transform minion = grab.FindChild("poro(Clone)");
		if (minion != null) {
			minion.GetComponent<PoroCollisionBehavior>().StuffPoro();
		}
		
		// set up the Nashor mouth to take Pix
		movement.relativeDestination = new Vector3(-0.5f, 0.0f, 0.0f);
		cameraMovement.relativeDestination = new Vector3(0.05f, 0.0f, 0.0f);
		
		BaronNasherAnimationController.instance.PlayRunningAnimation(true, 2.0f);
		
		movement.target = cameraMovement.target = ChampionManager.instance.playerTransform;
		// Nashor and the camera both arrive timeToDelayCameraArrival after the player reaches the
		// lane.
		movement.timeToArriveAtDestination = cameraMovement.timeToArriveAtDestination = ControlsManager.playerMoveToLane.timeToArriveAtDestinationLane + timeToDelayCameraArrival;
		movement.enabled = cameraMovement.enabled = true;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void SoftUpdate(GameObject e) {
		if (!hasEaten) {
			currentTime += Time.deltaTime; // increment time
			if (currentTime >= timeToDelayEating) {
				BaronNasherAnimationController.instance.PlayEatingChampionAnimation();
				hasEaten = true;
				SpeedManager.instance.shouldUpdate = false;
				// The timer is reset so the tap delay is counted from the moment of eating. After
				// that it only advances while the player is in the middle.
				currentTime = 0.0f;
			}
		}
		
		if (playerInMiddle && hasEaten) {
			currentTime += Time.deltaTime;
			if (currentTime > timeToEnableTaps) {
				// enable taps
				ChampionManager.instance.player.GetComponent<BreakOutOfNasherBehavior>().enabled = true;
				// Disabling also removes SoftUpdate from the soft pause handler.
				this.enabled = false;
			}
		}
	}
	
	private void OnPlayerArrival(GameObject player) {
		ControlsManager.playerMoveToLane.OnArrival -= OnPlayerArrival;
		playerInMiddle = true;
	}
}
