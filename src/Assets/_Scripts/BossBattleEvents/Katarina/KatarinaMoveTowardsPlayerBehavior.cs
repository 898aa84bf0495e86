/*
 * Keeps Katarina at an x offset from the player that shrinks as poros are grabbed. With none
 * grabbed she holds her initial offset, and with numPorosToGrabbableRange grabbed she sits 1.25
 * right of the player. GrabPoro and DecrementPoro keep the count between 0 and that range. An
 * optional timer drops one poro after every timeToDecrementPoro without a grab. She approaches at
 * towardsSpeed and backs off at awaySpeed, or at a quarter of towardsSpeed after a decrement.
 */
using UnityEngine;

public class KatarinaMoveTowardsPlayerBehavior : MonoBehaviour
{
    //Defines Katarina's movement that is based on the number of porotions grabbed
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
	/// <summary>
	/// Offset from the player's x when nothing is grabbed. Zero means unset, so the next enable
	/// captures her current offset.
	/// </summary>
	private float initialPosition;
	
	private float currentTime;
	
	private bool movingBackDueToDecrement;
	#region initializations
	void Awake()
	{
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		ResetNumPorosGrabbed();
	}
	#endregion
	
	public void ResetNumPorosGrabbed()
	{
		numPorosGrabbed = 0;
		movingBackDueToDecrement = false;
	}

	public void GrabPoro()
	{
		currentTime = 0;
		// Each grab also restarts the decrement timer, delaying the next automatic drop.
		numPorosGrabbed = Mathf.Min(numPorosGrabbed+1, numPorosToGrabbableRange);
	}
	
	public void DecrementPoro()
	{
		currentTime = 0;
		movingBackDueToDecrement = true;
		numPorosGrabbed = Mathf.Max(numPorosGrabbed-1, 0);
	}
	
	public void ResetPosition()
	{
		SetPosition(0);
	}
	
	public void SetPosition(float position)
	{
		initialPosition = position;
	}
	
	#region OnEnable / OnDisable
	void OnEnable()
	{		
		// A real offset of exactly zero is also recaptured here. ResetPosition relies on this to
		// re-measure on the next enable.
		if(initialPosition == 0)
		{
			initialPosition = myTransform.position.x - playerTransform.position.x;
		}
		currentTime = 0;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	#endregion
	
	#region updates
    void SoftUpdate(GameObject dispatcher)
	{
		if(shouldMove)
		{		
			//get the modified relative x to track
			int numPorotions = numPorosGrabbed;
			float initialIndicatedPosition, finalIndicatedPosition, modifiedRelativeXToTrack;
			initialIndicatedPosition = playerTransform.position.x + initialPosition;
			finalIndicatedPosition = playerTransform.position.x + 1.25f;
			// The target moves linearly from the initial offset to the player's x plus 1.25. For
			// example, offset 3 with 2 of 4 grabbed gives player x + 3 - 1.75 × 0.5 = player x +
			// 2.125.
			modifiedRelativeXToTrack = initialIndicatedPosition - (initialIndicatedPosition-finalIndicatedPosition) * ((float)numPorotions/(float)numPorosToGrabbableRange);
			
			if(myTransform.position.x > modifiedRelativeXToTrack)
			{
				isMoving = true;
				myTransform.Translate(-towardsSpeed*Time.deltaTime, 0, 0);
				// On overshooting she is clamped onto the target, so she never oscillates around
				// it.
				if(myTransform.position.x < modifiedRelativeXToTrack)
				{
					isMoving = false;
					myTransform.position = new Vector3(modifiedRelativeXToTrack, myTransform.position.y, myTransform.position.z);
				}
			}
			else if(myTransform.position.x < modifiedRelativeXToTrack)
			{
				isMoving = true;
				// After a decrement she backs off slowly. Reaching the target clears that flag,
				// and later retreats use awaySpeed.
				float speedToUse = movingBackDueToDecrement ? towardsSpeed/4.0f : awaySpeed;
				myTransform.Translate(speedToUse*Time.deltaTime, 0, 0);
				if(myTransform.position.x > modifiedRelativeXToTrack)
				{
					isMoving = false;
					myTransform.position = new Vector3(modifiedRelativeXToTrack, myTransform.position.y, myTransform.position.z);
					movingBackDueToDecrement = false;
				}
			}
			
			if(shouldMoveBackOverTime)
			{
				currentTime += Time.deltaTime;
				// DecrementPoro zeroes currentTime, so without grabs one poro is lost per
				// interval. For example, with 2 s she loses one every 2 s until the count reaches
				// 0.
				if(currentTime >= timeToDecrementPoro)
				{
					DecrementPoro();
				}
			}
		}
	}
	#endregion
}
