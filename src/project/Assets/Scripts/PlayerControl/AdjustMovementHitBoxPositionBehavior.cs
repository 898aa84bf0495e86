/*
 * Each early update, while no touch is active, moves this hit box's local y to the player's feet
 * or head height. That height is converted to pixels through the main camera because the local
 * position is in pixel units.
 */
using UnityEngine;

public class AdjustMovementHitBoxPositionBehavior : MonoBehaviour
{	
	public bool goToHead;
	
	private Transform myTransform;
	private Transform playerTransform;
	
	private Camera mainCamera;
	
	/// <summary>
	/// Offsets in world units above the player's position. With the player at y = 1.0, the head
	/// lands at about 1.416 and the feet at 1.15.
	/// </summary>
	private float headOffset = 0.4161329f;
	private float feetOffset = 0.15f;
	
	private float lane1Y;
	private float lane5Y;
	
	private float headPosition
	{
		get
		{
			return playerTransform.position.y + headOffset;
		}
	}
	
	private float feetPosition
	{
		get
		{
			return playerTransform.position.y + feetOffset;
		}
	}
	
	private float myModifiedPosition
	{
		get
		{
			return PixelPerfect.ToUnityUnits(myTransform.localPosition.y, mainCamera);
		}
	}
	
	private void Awake () 
	{
		myTransform = transform;
		mainCamera = Camera.main;
	}
	
	/// <summary>
	/// The player transform is fetched in OnEnable, not Awake, so each enable picks up the current
	/// champion.
	/// </summary>
	private void OnEnable () 
	{
		playerTransform = ChampionManager.instance.playerTransform;
		
		lane1Y = LaneManager.instance.lanes[1].transform.position.y + feetOffset;
		lane5Y = LaneManager.instance.lanes[5].transform.position.y + headOffset - 0.175f;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.InitialSoftUpdate, SoftUpdate);
	}
	
	private void OnDisable () 
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.InitialSoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate (GameObject dispatcher) 
	{
		// While any touch is active, the position is left alone, so touch input keeps control of
		// where the box sits.
		if (Input.touchCount <= 0) 
		{
			float pos = 0;
			
			if (!goToHead) 
			{
				pos = feetPosition;
			}
			else 
			{
				pos = headPosition;
			}
			
			myTransform.localPosition = new Vector3(myTransform.localPosition.x, 
				                                        					PixelPerfect.ToPixels(pos, mainCamera), 
				                                        					myTransform.localPosition.z);
		}
	}
}
