/*
 * Animates a vertical jump. Each unpaused frame y is set to the y at enable plus
 * verticalMovementCurve(elapsed / verticalMovementDuration), with x and z kept. When the duration
 * is reached it plays the landing animation and disables itself.
 */
using UnityEngine;

public class TwitchManholeJumpMovementBehavior : MonoBehaviour {
	public AnimationCurve	verticalMovementCurve;
	public float			verticalMovementDuration;

	private Transform		myTransform;

	private float			currentTime;
	private float			originalYRelativeToCamera;

	private void Awake() {
		myTransform = transform;
	}

	private void OnEnable() {
		currentTime = 0f;
		// Despite the name, this holds the world y at enable time.
		originalYRelativeToCamera = myTransform.position.y;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		if (!TwitchAnimationController.instance.isPaused) {
			currentTime += Time.deltaTime;

			float currentTimeRatio = currentTime / verticalMovementDuration;
			float currentStartingY = originalYRelativeToCamera;
			// The curve gives an offset, not a position. Example with a duration of 0.5: at 0.25
			// seconds the ratio is 0.5, and y is the start y plus the curve value at 0.5.
			float currentChangeInY = verticalMovementCurve.Evaluate(currentTimeRatio);
			float newY = currentStartingY + currentChangeInY;

			myTransform.position = new Vector3(myTransform.position.x, newY, myTransform.position.z);

			if (currentTime >= verticalMovementDuration) {
				TwitchAnimationController.instance.PlayManholeShotLandingAnimation();
				this.enabled = false;
			}
		}
	}
}
