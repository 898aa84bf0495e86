/*
 * Moves a tossed body right at a constant speed. Its y follows verticalMovementCurve as an offset
 * from the y recorded on enable, with time normalized by verticalMovementDuration. It has no
 * slowdown and plays no sounds, and nothing advances while KatarinaAnimationController reports
 * paused.
 */
using UnityEngine;

public class KatarinaTossedBodyMovementBehavior : MonoBehaviour {

	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;

	private Transform myTransform;

	private float currentTime;
	private float originalYRelativeToCamera;

	void Awake() {
		myTransform = transform;
	}
	
	void OnEnable() {
		currentTime = 0;
		originalYRelativeToCamera = myTransform.position.y;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void SoftUpdate(GameObject dispatcher) {
		if(!KatarinaAnimationController.instance.isPaused) {
			currentTime += Time.deltaTime;
			
			// X position
			float newX = myTransform.position.x + speed * Time.deltaTime;
			
			// Y position
			float normalizedTime = currentTime / verticalMovementDuration;

			float originalY = originalYRelativeToCamera;
			float yOffset = verticalMovementCurve.Evaluate(normalizedTime);
			float newY = originalY + yOffset;
			
			myTransform.position = new Vector3(newX, newY, myTransform.position.z);
		}
	}
}
