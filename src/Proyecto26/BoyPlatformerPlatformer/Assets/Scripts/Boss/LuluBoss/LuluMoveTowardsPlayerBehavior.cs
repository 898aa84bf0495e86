/*
 * Moves Lulu horizontally relative to the camera according to how many poros have been grabbed.
 * Each grab brings her closer to the camera and each decrement pushes her back. Each early soft
 * update moves her toward a target set by the grabbed count, and when shouldMoveBackOverTime is
 * set the count also drops after timeToDecrementPoro seconds without a change.
 */
using UnityEngine;

public class LuluMoveTowardsPlayerBehavior : MonoBehaviour {

	public int numPorosToGrabbableRange;
	public float towardsSpeed;
	public float awaySpeed;

	public bool shouldMoveBackOverTime;
	public float timeToDecrementPoro;

	private Transform myTransform;
	private Transform cameraTransform;
	private int numPorosGrabbed;
	private float initialPosition;
	private float currentTime;
	private bool movingBackDueToDecrement;
	
	void Awake() {
		this.myTransform = this.transform;
		this.cameraTransform = CameraManager.instance.main.transform;
		this.ResetNumPorosGrabbed();
	}

	public void ResetNumPorosGrabbed() {
		this.numPorosGrabbed = 0;
		this.movingBackDueToDecrement = false;
	}

	public void GrabPoro() {
		this.currentTime = 0.0f;
		this.numPorosGrabbed = Mathf.Min(this.numPorosGrabbed + 1, this.numPorosToGrabbableRange);
	}

	public void DecrementPoro() {
		this.currentTime = 0.0f;
		this.movingBackDueToDecrement = true;
		this.numPorosGrabbed = Mathf.Max(this.numPorosGrabbed - 1, 0);
	}
	
	void OnEnable() {
		// The offset from the camera is taken only while it is still zero, so later enables keep
		// the first recorded offset.
		if (this.myTransform != null && this.cameraTransform != null && this.initialPosition == 0.0f) {
			this.initialPosition = this.myTransform.position.x - this.cameraTransform.position.x;
		}

		this.currentTime = 0.0f;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, this.SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, this.SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		float trueInitialPosition = this.cameraTransform.position.x + this.initialPosition;
		float maxPosition = this.cameraTransform.position.x + 0.325f;
		// The target is interpolated from the start offset toward camera x + 0.325. For example,
		// with a start offset of 2, range 4 and 2 grabbed, the target is camera + 2 - 1.675 × 0.5
		// = camera + 1.1625.
		float targetPosition = trueInitialPosition - 
			((trueInitialPosition - maxPosition) * ((float)this.numPorosGrabbed / (float)this.numPorosToGrabbableRange));

		if (this.myTransform.position.x > targetPosition) {
			this.myTransform.Translate(-this.towardsSpeed * Time.deltaTime, 0.0f, 0.0f);
			if (this.myTransform.position.x < targetPosition) {
				this.myTransform.position = new Vector3(targetPosition, this.myTransform.position.y, this.myTransform.position.z);
			}
		}
		else if (this.myTransform.position.x < targetPosition) {
			// Moving back after a decrement uses a quarter of towardsSpeed instead of awaySpeed,
			// until she reaches the target.
			float moveSpeed = this.movingBackDueToDecrement ? this.towardsSpeed / 4.0f : this.awaySpeed;
			this.myTransform.Translate(moveSpeed * Time.deltaTime, 0.0f, 0.0f);
			if (this.myTransform.position.x > targetPosition) {
				this.myTransform.position = new Vector3(targetPosition, this.myTransform.position.y, this.myTransform.position.z);
				this.movingBackDueToDecrement = false;
			}
		}

		if (this.shouldMoveBackOverTime) {
			this.currentTime = this.currentTime + Time.deltaTime;
			// DecrementPoro resets currentTime, so with no grabs the count drops by one every
			// timeToDecrementPoro seconds until it reaches 0.
			if (this.currentTime >= this.timeToDecrementPoro) {
				this.DecrementPoro();
			}
		}
	}
}
