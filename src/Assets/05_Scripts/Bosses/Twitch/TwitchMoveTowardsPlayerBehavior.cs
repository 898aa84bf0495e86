/*
 * Keeps the boss at a horizontal distance from the player that shrinks as poros are grabbed.
 * GrabPoro and DecrementPoro keep the count within 0 to numPorosToGrabbableRange. SoftUpdate
 * places the target between player x + initialPosition (none grabbed) and player x + 1.2 (all
 * grabbed) and slides toward it. With shouldMoveBackOverTime, one poro is dropped every
 * timeToDecrementPoro seconds without a grab.
 */
using UnityEngine;

public class TwitchMoveTowardsPlayerBehavior : MonoBehaviour {
	public int			numPorosToGrabbableRange;

	public float		towardsSpeed;
	public float		awaySpeed;

	public bool			shouldMoveBackOverTime;
	public float		timeToDecrementPoro;

	public bool			shouldMove;
	public bool			isMoving;

	private Transform	myTransform;
	private Transform	playerTransform;

	private int			numPorosGrabbed;

	/// <summary>
	/// The offset from the player when no poros are grabbed; 0 means unset, and the next enable
	/// captures it from the current spacing.
	/// </summary>
	private float		initialPosition;

	private float		currentTime;

	private bool		movingBackDueToDecrement;

	private void Awake() {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		ResetNumPorosGrabbed();
	}

	public void ResetNumPorosGrabbed() {
		numPorosGrabbed = 0;
		movingBackDueToDecrement = false;
	}

	public void GrabPoro() {
		currentTime = 0f;
		numPorosGrabbed = Mathf.Min(numPorosGrabbed + 1, numPorosToGrabbableRange);
	}

	public void DecrementPoro() {
		currentTime = 0f;
		movingBackDueToDecrement = true;
		numPorosGrabbed = Mathf.Max(numPorosGrabbed - 1, 0);
	}

	public void ResetPosition() {
		SetPosition(0);
	}

	public void SetPosition(float position) {
		initialPosition = position;
	}

	private void OnEnable() {
		// Example: with the boss at x 10 and the player at x 2, initialPosition becomes 8.
		if (initialPosition == 0) {
			initialPosition = myTransform.position.x - playerTransform.position.x;
		}

		currentTime = 0f;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		if (shouldMove) {
			int tempNumPorosGrabbed = numPorosGrabbed;

			float moveFullySpot = playerTransform.position.x + initialPosition;
			float moveZeroSpot = playerTransform.position.x + 1.2f;
			float diff = moveFullySpot - moveZeroSpot;
			// Example with initialPosition 8, player x 2, a range of 4 and 1 grabbed: the full
			// spot is 10, the zero spot is 3.2, diff is 6.8, and the target is 10 - 1.7 = 8.3.
			float targetPosition = moveFullySpot - diff * ((float)tempNumPorosGrabbed / (float)numPorosToGrabbableRange);

			if (myTransform.position.x > targetPosition) {
				isMoving = true;
				myTransform.Translate(-towardsSpeed * Time.deltaTime, 0, 0);
				// An overshoot past the target is snapped back onto it, which ends the move.
				if (myTransform.position.x < targetPosition) {
					isMoving = false;
					myTransform.position = new Vector3(targetPosition, myTransform.position.y, myTransform.position.z);
				}
			}
			else if (myTransform.position.x < targetPosition) {
				isMoving = true;
				// After a decrement the boss backs off at a quarter of towardsSpeed; otherwise it
				// uses awaySpeed.
				float speed = movingBackDueToDecrement ? towardsSpeed / 4f : awaySpeed;
				myTransform.Translate(speed * Time.deltaTime, 0, 0);
				if (myTransform.position.x > targetPosition) {
					isMoving = false;
					myTransform.position = new Vector3(targetPosition, myTransform.position.y, myTransform.position.z);
					movingBackDueToDecrement = false;
				}
			}

			if (shouldMoveBackOverTime) {
				currentTime += Time.deltaTime;
				if (currentTime >= timeToDecrementPoro) {
					// DecrementPoro resets currentTime, so at most one poro is dropped per
					// interval.
					DecrementPoro();
				}
			}
		}
	}
}
