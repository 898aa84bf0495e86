/*
 * Moves the tossed Veigar body to the right at a constant speed while its y follows
 * verticalMovementCurve from the height it had when enabled. Movement and time stop while
 * VeigarAnimationController reports a pause. There is no end condition: once currentTime passes
 * verticalMovementDuration, the curve is evaluated past 1 according to its wrap mode, and movement
 * continues until something disables this component.
 */
using UnityEngine;

public class VeigarTossedBodyMovementBehavior : MonoBehaviour {
	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;

	private Transform myTransform;
	private float currentTime;
	private float originalYRelativeToCamera;

	private void Awake() {
		myTransform = transform;
	}

	private void OnEnable() {
		currentTime = 0;
		originalYRelativeToCamera = myTransform.position.y;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject e) {
		if (!VeigarAnimationController.instance.isPaused) {
			currentTime += Time.deltaTime;
			float newXPos = myTransform.position.x + speed * Time.deltaTime;

			float percentage = currentTime / verticalMovementDuration;
			float originalY = originalYRelativeToCamera;
			float jumpAmount = verticalMovementCurve.Evaluate(percentage);
			float newYPos = originalY + jumpAmount;
			
			myTransform.position = new Vector3(newXPos, newYPos, myTransform.position.z);
		}
	}
}
