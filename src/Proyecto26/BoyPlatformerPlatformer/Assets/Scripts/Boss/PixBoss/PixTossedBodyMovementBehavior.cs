/*
 * Moves Pix's body after a toss. x advances at a constant speed and y follows
 * verticalMovementCurve over verticalMovementDuration. It keeps moving until it is disabled and
 * freezes while PixAnimationController is paused.
 */
using UnityEngine;

public class PixTossedBodyMovementBehavior : MonoBehaviour {

	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;

	private Transform myTransform;
	private float currentTime;
	
	private float originalYRelativeToCamera;
	
	void Awake() {
		this.myTransform = this.transform;
	}
	
	void OnEnable() {
		this.currentTime = 0.0f;
		this.originalYRelativeToCamera = this.myTransform.position.y;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		if (!PixAnimationController.instance.isPaused) {
			this.currentTime += Time.deltaTime;
			
			float xPosition = this.myTransform.position.x + (this.speed * Time.deltaTime);
			float percent = this.currentTime / this.verticalMovementDuration;
			// The height is the y at enable time plus the curve value at this fraction of the
			// duration.
			float yPosition = (this.originalYRelativeToCamera - 0.0f) + this.verticalMovementCurve.Evaluate(percent);
			
			this.myTransform.position = new Vector3(xPosition, yPosition, this.myTransform.position.z);
		}
	}
}
