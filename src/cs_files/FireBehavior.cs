/*
 * Applies a burning status to the player. It clears stun, whimsy transform and frozen, and flags
 * the PlayerMovementBehavior as on fire. During early soft updates it pushes the player up or down
 * by movementMultiplier, picking a random direction every timeIntervalToChangeDirection seconds.
 * After timeToWearOff seconds it disables itself, which clears the flag and plays the running
 * animation.
 */
using UnityEngine;

public class FireBehavior : MonoBehaviour {

	private PlayerMovementBehavior movement;
	private bool movingDown;

	private float currentTime;
	private float currentIntervalTime;

	public float timeToWearOff;
	public float timeIntervalToChangeDirection;
	public float movementMultiplier;

	void Awake() {
		movement = GetComponent<PlayerMovementBehavior>();
	}

	void OnEnable() {
		// Fire overrides the other status effects, so each one is switched off before the player
		// is set on fire.
		if(GetComponent<StunnedBehavior>().enabled) {
			GetComponent<StunnedBehavior>().enabled = false;
		}

		if(GetComponent<WhimsyTransformBehavior>().enabled) {
			GetComponent<WhimsyTransformBehavior>().enabled = false;
		}

		if(GetComponent<FrozenBehavior>().enabled) {
			GetComponent<FrozenBehavior>().enabled = false;
		}

		movement.isOnFire = true;

		// Reset everything
		currentTime = 0;

		// Picks the first direction and zeroes the interval timer.
		ChangeDirection();

		PlayerAnimationController.instance.PlayStunnedAnimation(false);

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);

		if(movement != null) {
			movement.isOnFire = false;
		}

		if(PlayerAnimationController.instance != null) {
			PlayerAnimationController.instance.PlayRunningAnimation(false);
		}
	}

	void SoftUpdate(GameObject dispatcher) {
		// Increase timer:
		currentTime += Time.deltaTime;
		currentIntervalTime += Time.deltaTime;

		// OnDisable runs at once, but the rest of this tick still executes, so the player moves
		// one last time.
		if(currentTime >= timeToWearOff) {
			this.enabled = false;
		}
		
		if(currentIntervalTime >= timeIntervalToChangeDirection) {
			ChangeDirection();
		}
		
		if(ControlsManager.PlayerCanMove(false)) {
			// Check where to move:
			if(movingDown) {
				movement.MoveDown(movementMultiplier);
			} else {
				movement.MoveUp(movementMultiplier);
			}
		}
	}

	void ChangeDirection() {
		// The int overload of Random.Range excludes its upper bound, so this yields 0 or 1 and
		// each direction has an even chance.
		movingDown = Random.Range(0, 2) >= 1;
		
		currentIntervalTime = 0f;
	}
}
