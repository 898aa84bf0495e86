/*
 * Keeps the boss at an x offset from the player that shrinks as poros are grabbed. Each soft
 * update moves it toward a target that lies between its start offset and 1.45 units ahead of the
 * player, in proportion to numPorosGrabbed over numPorosToGrabbableRange. GrabPoro and
 * DecrementPoro change that count. With shouldMoveBackOverTime, the count drops by one every
 * timeToDecrementPoro seconds without a grab.
 */
using UnityEngine;
using System.Xml.Serialization;

public class VelKozMoveTowardsPlayerBehavior : MonoBehaviour
{
	public int numPorosToGrabbableRange;
	public float towardsSpeed;
	public float awaySpeed;
	public bool shouldMoveBackOverTime;
	public float timeToDecrementPoro;
	public bool shouldMove;
	public bool isMoving;

	private Transform myTransform;
	private Transform playerTransform;

	[HideInInspector]
	public int numPorosGrabbed;

	private float initialPosition;
	private float currentTime;
	private bool movingBackDueToDecrement;

	private void Awake()
	{
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;

		ResetNumPorosGrabbed ();
	}

	public void ResetNumPorosGrabbed()
	{
		numPorosGrabbed = 0;
		movingBackDueToDecrement = false;
	}

	public void GrabPoro()
	{
		currentTime = 0.0f;
		// The count is clamped to the phase's range, and the decrement timer restarts, so each
		// grab delays the next drop.
		numPorosGrabbed = Mathf.Min (numPorosGrabbed + 1, numPorosToGrabbableRange);
	}

	public void DecrementPoro()
	{
		currentTime = 0.0f;
		movingBackDueToDecrement = true;
		numPorosGrabbed = Mathf.Max (numPorosGrabbed - 1, 0);
	}

	public void ResetPosition()
	{
		SetPosition (1.8f);
	}

	public void SetPosition(float position)
	{
		initialPosition = position;
	}

	private void OnEnable()
	{
		// An offset of zero means none was set, so the boss's current distance from the player is
		// used. ResetPosition sets 1.8 instead.
		if (initialPosition == 0) {
			initialPosition = myTransform.position.x - playerTransform.position.x;
		}
		currentTime = 0.0f;

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher)
	{
		if (shouldMove) {
			int numPorosGrabbed = this.numPorosGrabbed;
			float initialPosition = playerTransform.position.x + this.initialPosition;
			float endPosition = playerTransform.position.x + 1.45f;
			// Example: offset 1.8, player at x 10, and 2 of 4 poros grabbed. The start is 11.8 and
			// the end is 11.45, so the target is 11.8 - 0.35 * 0.5 = 11.625.
			float newXPosition = initialPosition - (initialPosition - endPosition) * ((float)numPorosGrabbed / (float)numPorosToGrabbableRange);
			if (myTransform.position.x > newXPosition) {
				isMoving = true;
				myTransform.Translate (-towardsSpeed * Time.deltaTime, 0.0f, 0.0f);
				// An overshoot is snapped to the target, which ends the move.
				if (myTransform.position.x < newXPosition) {
					isMoving = false;
					myTransform.position = new Vector3 (newXPosition, myTransform.position.y, myTransform.position.z);
				}
			} else if (myTransform.position.x < newXPosition) {
				isMoving = true;
				// Moving back after a decrement uses a quarter of towardsSpeed instead of
				// awaySpeed until the target is reached.
				float currentMovementSpeed = movingBackDueToDecrement ? (towardsSpeed / 4.0f) : awaySpeed;
				myTransform.Translate (currentMovementSpeed * Time.deltaTime, 0.0f, 0.0f);
				if (myTransform.position.x > newXPosition) {
					isMoving = false;
					myTransform.position = new Vector3 (newXPosition, myTransform.position.y, myTransform.position.z);
					movingBackDueToDecrement = false;
				}
			}

			if (shouldMoveBackOverTime) {
				currentTime += Time.deltaTime;
				// DecrementPoro resets the timer, so the count falls one step per interval.
				if (currentTime >= timeToDecrementPoro) {
					DecrementPoro ();
				}
			}
		}
	}
}
