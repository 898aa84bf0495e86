/*
 * On enable, stops the chase movement and points two mover components at the player. The boss's
 * own mover heads 1.1 to the player's left, and the main camera's mover heads to the player
 * itself, both within timeToGetBehindPlayer. After that same time, the behavior requests a new
 * boss action and disables itself. OnDisable then restarts the chase with playerIsInMiddle set,
 * re-enables the collision box and resumes the running animation.
 */
using UnityEngine;

public class LissandraBumpPlayerToMiddleBehavior : MonoBehaviour {

	public float timeToDelayMovement;
	public float timeToGetBehindPlayer;
	public float cameraXOffset;

	LissandraMoveTowardsPlayerBehavior poroMovement;
	MoveToPositionRelativeToTargetBehavior movement;
	Transform playerTransform;
	MoveToPositionRelativeToTargetBehavior cameraMovement;

	float currentTime;

	void Awake() {
		poroMovement = GetComponent<LissandraMoveTowardsPlayerBehavior>();
		movement = GetComponent<MoveToPositionRelativeToTargetBehavior>();
		playerTransform = ChampionManager.instance.playerTransform;

		cameraMovement = CameraManager.instance.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
	}

	void OnEnable() {
		poroMovement.enabled = false;

		movement.target = playerTransform;
		movement.timeToArriveAtDestination = timeToGetBehindPlayer;
		// Only the boss's x is driven toward the destination. moveZ is not set here and keeps
		// whatever value it had before.
		movement.moveY = false;
		movement.relativeDestination = new Vector3(-1.1f, 0, 0);
		movement.enabled = true;
		
		cameraMovement.target = playerTransform;
		cameraMovement.timeToArriveAtDestination = timeToGetBehindPlayer;
		cameraMovement.relativeDestination = new Vector3(0, 0, 0);
		cameraMovement.enabled = true;

		currentTime = 0;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

		// These lookups are null-checked because OnDisable can run while objects are being
		// destroyed.
		if(poroMovement != null) {
			poroMovement.playerIsInMiddle = true;
			poroMovement.enabled = true;
		}

		if(GetComponent<LissandraCollisionBehavior>() != null) {
			GetComponent<LissandraCollisionBehavior>().ReenableBox();
		}

		if(LissandraAnimationController.instance != null) {
			LissandraAnimationController.instance.PlayRunningAnimation();
		}
	}

	void SoftUpdate(GameObject dispatcher) {
		currentTime += Time.deltaTime;

		// The wait equals the travel time given to both movers, so the next action starts when
		// they should have arrived.
		if(currentTime >= timeToGetBehindPlayer) {
			LissandraBossManager.instance.SetNewAction();
			this.enabled = false;
		}
	}
}
