/*
 * Moves a tossed body at a constant horizontal speed. A curve-driven vertical offset is added to
 * the y captured at enable, sampled by elapsed time over verticalMovementDuration. The body holds
 * still while the animation controller is paused.
 */
using UnityEngine;

public class LissandraTossedBodyMovementBehavior : MonoBehaviour {
	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;

	Transform myTransform;
	float currentTime;
	float originalYRelativeToCamera;

	void Awake() {
		myTransform = transform;
	}

	void OnEnable() {
		currentTime = 0;
		originalYRelativeToCamera = myTransform.position.y;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		if(!LissandraAnimationController.instance.isPaused) {
			// Time advances only while unpaused, so the arc resumes where it stopped.
			currentTime += Time.deltaTime;

			float x = myTransform.position.x + speed * Time.deltaTime;
			float verticalTimeRatio = currentTime / verticalMovementDuration;
			float initialHeight = originalYRelativeToCamera;
			float heightOffset = verticalMovementCurve.Evaluate(verticalTimeRatio);
			float y = initialHeight + heightOffset;
			myTransform.position = new Vector3(x, y, myTransform.position.z);
		}
	}
}
