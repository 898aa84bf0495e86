/*
 * Moves the boss along x toward or away from the player according to how many poros it has
 * grabbed. Each grab moves its target closer to the player, and each decrement, called directly or
 * triggered by time, moves the target back. The target is recomputed every early soft update from
 * the player's current x.
 */
using UnityEngine;

public class GangplankMoveTowardsPlayerBehavior : MonoBehaviour
{
	public int numPorosToGrabbableRange;
	public float towardsSpeed;
	public float awaySpeed;
	public bool shouldMoveBackOverTime;
	public float timeToDecrementPoro;
	public bool isMoving;
	private Transform myTransform;
	private Transform playerTransform;
	private int numPorosGrabbed;
	private float initialPosition;
	private float currentTime;
	private bool movingBackDueToDecrement;
	
	private void Awake()
	{
		this.myTransform = this.transform;
		this.playerTransform = ChampionManager.instance.playerTransform;
		ResetNumPorosGrabbed();
	}
	
	public void ResetNumPorosGrabbed()
	{
		this.numPorosGrabbed = 0;
		this.movingBackDueToDecrement = false;
	}
	
	public void GrabPoro()
	{
		this.currentTime = 0;
		// The count stays between 0 and numPorosToGrabbableRange, which the boss manager sets for
		// each phase.
		this.numPorosGrabbed = Mathf.Min(this.numPorosGrabbed + 1, numPorosToGrabbableRange);
	}
	
	public void DecrementPoro()
	{
		this.currentTime = 0;
		this.movingBackDueToDecrement = true;
		this.numPorosGrabbed = Mathf.Max(this.numPorosGrabbed - 1, 0);
	}
	
	public void ResetPosition()
	{
		SetPosition(0);
	}
	
	public void SetPosition(float position)
	{
		// A value of 0 makes the next OnEnable capture the current offset from the player instead.
		this.initialPosition = position;
	}
	
	private void OnEnable()
	{
		if (this.initialPosition == 0)
		{
			this.initialPosition = this.myTransform.position.x - this.playerTransform.position.x;
		}
		this.currentTime = 0;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject e)
	{
		float maxDistance = this.playerTransform.position.x + initialPosition;
		float minDistance = this.playerTransform.position.x + 1.25F;
		// The target moves linearly from the starting offset to 1.25 in front of the player.
		// Example: with player x 0, initialPosition 5, range 3 and one poro grabbed, the target is
		// 5 - 3.75 × 1/3 = 3.75.
		float desiredXPosition = maxDistance - ((maxDistance - minDistance) * (this.numPorosGrabbed / (float)this.numPorosToGrabbableRange));
		if (this.myTransform.position.x > desiredXPosition)
		{
			this.isMoving = true;
			this.myTransform.Translate(-this.towardsSpeed * Time.deltaTime, 0, 0);
			if (this.myTransform.position.x < desiredXPosition)
			{
				this.isMoving = false;
				// An overshoot is snapped to the target, which ends the move.
				this.myTransform.position = new Vector3(desiredXPosition, this.myTransform.position.y, this.myTransform.position.z);
			}
		}
		else if (this.myTransform.position.x < desiredXPosition)
		{
			this.isMoving = true;
			// Moving back after a decrement uses a quarter of towardsSpeed; any other retreat uses
			// awaySpeed.
			float speed = movingBackDueToDecrement ? this.towardsSpeed * 0.25F : this.awaySpeed;
			this.myTransform.Translate(speed * Time.deltaTime, 0, 0);
			if (this.myTransform.position.x > desiredXPosition)
			{
				this.isMoving = false;
				this.myTransform.position = new Vector3(desiredXPosition, this.myTransform.position.y, this.myTransform.position.z);
				this.movingBackDueToDecrement = false;
			}
		}
		if (shouldMoveBackOverTime)
		{
			this.currentTime += Time.deltaTime;
			// Each grab and decrement resets currentTime, so without new grabs one poro is dropped
			// every timeToDecrementPoro.
			if (this.currentTime >= this.timeToDecrementPoro)
			{
				DecrementPoro();
			}
		}
	}
}
