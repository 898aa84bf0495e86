/*
 * Places the boss horizontally in proportion to poros grabbed out of numPorosToGrabbableRange. The
 * position runs from its first camera-relative x at 0 grabbed to 0.25 right of the camera at the
 * maximum. GrabPoro and DecrementPoro keep the count within 0..range. When shouldMoveBackOverTime
 * is set, a timer takes one poro away for every timeToDecrementPoro without a grab. While
 * playerIsInMiddle is set, an even phase with the count at the maximum resets the count and
 * advances the boss manager to the next phase.
 */
using UnityEngine;

public class LissandraMoveTowardsPlayerBehavior : MonoBehaviour {
	public int numPorosToGrabbableRange;
	public float towardsSpeed;
	public float awaySpeed;
	public bool shouldMoveBackOverTime;
	public float timeToDecrementPoro;
	public bool playerIsInMiddle;

	Transform myTransform;
	Transform cameraTransform;
	int numPorosGrabbed;
	float initialPosition;
	float currentTime;
	bool movingBackDueToDecrement;

	void Awake() {
		myTransform = transform;
		cameraTransform = CameraManager.instance.main.transform;
		ResetNumPorosGrabbed();
	}

	public void ResetNumPorosGrabbed() {
		numPorosGrabbed = 0;
		movingBackDueToDecrement = false;
	}

	public void GrabPoro() {
		currentTime = 0;
		numPorosGrabbed = Mathf.Min(numPorosGrabbed + 1, numPorosToGrabbableRange);
	}

	public void DecrementPoro() {
		currentTime = 0;
		movingBackDueToDecrement = true;
		numPorosGrabbed = Mathf.Max(numPorosGrabbed - 1, 0);
	}

	void OnEnable() {
		// Zero doubles as "not yet recorded", so the start offset is kept from the first enable.
		if(initialPosition == 0) {
			initialPosition = myTransform.position.x - cameraTransform.position.x;
		}
		currentTime = 0;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		if (!playerIsInMiddle) {
			float initial = cameraTransform.position.x + initialPosition;
			float final = cameraTransform.position.x + 0.25f;

			// Example: initial 3, final 0.25, 2 of 4 grabbed gives 3 - 2.75 * 0.5 = 1.625.
			float position = initial - (initial - final) * ((float) numPorosGrabbed / numPorosToGrabbableRange);

			if (myTransform.position.x > position) {
				myTransform.Translate(-towardsSpeed * Time.deltaTime, 0, 0);
				// Snapping stops an overshoot past the target from making the boss jitter back and
				// forth.
				if (myTransform.position.x < position) {
					myTransform.position = new Vector3(position, myTransform.position.y, myTransform.position.z);
				}
			} else if (myTransform.position.x < position) {
				// Backing off after a decrement uses a quarter of towardsSpeed, and any other move
				// back uses awaySpeed. The flag clears once the target is reached.
				float speed = (movingBackDueToDecrement ? (towardsSpeed / 4) : awaySpeed);
				myTransform.Translate(speed * Time.deltaTime, 0, 0);
				if (myTransform.position.x > position) {
					myTransform.position = new Vector3(position, myTransform.position.y, myTransform.position.z);
					movingBackDueToDecrement = false;
				}
			}

			if (shouldMoveBackOverTime) {
				currentTime += Time.deltaTime;
				if (currentTime >= timeToDecrementPoro) {
					// DecrementPoro resets currentTime, so at most one poro is lost per
					// timeToDecrementPoro.
					DecrementPoro();
				}
			}
		} else {
			if (LissandraBossManager.instance.currentPhase % 2 == 0 && numPorosGrabbed == numPorosToGrabbableRange) {
				ResetNumPorosGrabbed();
				LissandraBossManager.instance.IncrementPhase();
				LissandraBossManager.instance.SetNewAction();
			}
		}
	}
}
