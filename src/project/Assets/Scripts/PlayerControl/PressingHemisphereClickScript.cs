/*
 * Turns a press on one screen half into a one-lane move of the player and drives the matching
 * control arrow sprite. Registration waits until the game level is loaded, and the player's
 * movement components are fetched lazily on the first update. Other scripts call MoveCharacter,
 * which records that a move happened this frame. SoftUpdate consumes that record when deciding
 * whether to reset the arrow.
 */
using UnityEngine;

public class PressingHemisphereClickScript : MonoBehaviour
{
	public LayerMask layerMask;
	
	public bool isUp;
	
	public bool determineIsUpFromPosition;
	
	private Transform myTransform;
	
	private MoveToLaneBehavior lane;
	
	public PlayerMovementBehavior movement;
	
	private float timeToWait;
	
	private bool movingThisFrame;
	
	private bool levelHasLoaded;
	
	private Transform playerTransform;
	
	private bool shouldMoveUp;
	
	private float lastMouseY;
	
	private void Awake () 
	{
		// A negative previous level index means the scene was opened directly with no earlier
		// level, so setup runs now instead of waiting for OnLevelWasLoaded.
		if (ScreenManager.instance.previousLevelIndex < 0) 
		{
			Init();
			levelHasLoaded = true;
			OnEnable();
		}
	}
	
	private void OnLevelWasLoaded (int level) 
	{
		if (level == Constants.instance.GAME_SCREEN_INDEX) 
		{
			Init();
			levelHasLoaded = true;
			OnEnable();
		}
	}
	
	private void Init () 
	{
		myTransform = transform;
		
		timeToWait = 0;
	}
	
	private void PlayerInit () 
	{
		GameObject player = ChampionManager.instance.player;
		lane = player.GetComponent<MoveToLaneBehavior>();
		movement = player.GetComponent<PlayerMovementBehavior>();
		movement.enabled = true;
		lane.enabled = false;
		
		playerTransform = player.transform;
	}
	
	private void OnEnable () 
	{
		// levelHasLoaded gates registration so that a Unity-driven OnEnable before setup does not
		// hook the update.
		if (levelHasLoaded) 
		{
			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		}
	}
	
	private void OnDisable ()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		
		if (lane != null) 
		{
			lane.enabled = false;
		}
		
		// Clearing movement forces PlayerInit on the next update, which re-enables
		// PlayerMovementBehavior and again disables MoveToLaneBehavior.
		if (movement != null) 
		{
			movement.enabled = false;
			movement = null;
		}
	}
	
	private void SoftUpdate (GameObject dispatcher) 
	{
		if (movement == null) 
		{
			PlayerInit();
		}
		
		if (timeToWait > 0) 
		{
			timeToWait -= Time.deltaTime;
		}
		
		// When no wait is pending, no move happened since the last pass and the player cannot
		// move, the arrow is shown unpressed.
		if (timeToWait <= 0 && !movingThisFrame) 
		{
			if (!ControlsManager.PlayerCanMove(true)) 
			{
				ControlArrowManager.instance.SetSprite(isUp, false);
			}
		}
		
		// Cleared here after each pass, so a move made earlier in the frame suppresses the reset
		// only for this pass.
		movingThisFrame = false;
	}
	
	public void MoveCharacter () 
	{
		ExecuteMovement(isUp);
	}
	
	public void MoveCharacter (Vector3 mousePosition) 
	{
		if (determineIsUpFromPosition) 
		{
			// With position-based direction, the choice is re-evaluated only after the pointer
			// moves at least 0.15 vertically and sits at or left of this object. For a player at y
			// 1.0, a pointer at 1.1 exceeds 1.05, so the move is up. A later pointer at 1.2
			// differs by only 0.1 and keeps that choice.
			if (Mathf.Abs(lastMouseY - mousePosition.y) >= 0.15f) 
			{
				if (mousePosition.x <= myTransform.position.x) 
				{
					float pos = playerTransform.position.y + 0.05f;
					shouldMoveUp = mousePosition.y > pos;
					lastMouseY = mousePosition.y;
				}
			}
		}
		else 
		{
			shouldMoveUp = isUp;
		}
		
		ExecuteMovement(shouldMoveUp);
	}
	
	private void ExecuteMovement (bool shouldMoveUp) 
	{
		if (movement != null)
		{
			// The lane only changes while the game speed is positive and the movement has not
			// already moved this frame. The arrow feedback below still runs when speed is zero.
			if (SpeedManager.instance.currentSpeed > 0) 
			{
				if (shouldMoveUp) 
				{
					if (!movement.movedThisFrame) 
					{
						movement.MoveUp(1);
					}
				}
				else 
				{
					if (!movement.movedThisFrame) 
					{
						movement.MoveDown(1);
					}
				}
			}
			
			movingThisFrame = true;
			
			ControlArrowManager.instance.SetSprite(shouldMoveUp, true);
			ControlArrowManager.instance.StartFadeoutCountdown();
		}
	}
}
