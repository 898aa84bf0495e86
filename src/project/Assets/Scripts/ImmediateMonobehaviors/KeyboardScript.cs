/*
 * Maps keyboard input to the same movement and grab actions the on-screen controls use, and lets P
 * toggle the pause button.
 */
using UnityEngine;

public class KeyboardScript : MonoBehaviour
{
	private float baseSpeed;
	
	private PressingHemisphereClickScript pressUp;
	private PressingHemisphereClickScript pressDown;
	
	private void Awake () 
	{
		
	}
	
	private void OnEnable () 
	{
		// The handler is registered for both the early update and the early soft-pause pass, so
		// the P key still works while the game is soft-paused.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftPause, SoftUpdate);
	}
	
	private void OnDisable () 
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftPause, SoftUpdate);
	}
	
	private void SoftUpdate (GameObject dispatcher) 
	{
		if (baseSpeed == 0) 
		{
			baseSpeed = UpgradeManager.instance.movementSpeed;
		}
		
		// The up and down press scripts are fetched lazily from ControlsManager on first use and
		// then reused.
		if (pressUp == null) 
		{
			pressUp = ControlsManager.pressUpperHemisphereScript;
			pressDown = ControlsManager.pressLowerHemisphereScript;
		}
		
		if (!SoftPauseScript.softPaused) 
		{
			if (ControlsManager.PlayerCanMove(true)) 
			{
				// Both arrows are set with false as the second argument, which is the unpressed
				// state, since pressing scripts pass true when they move.
				ControlArrowManager.instance.SetSprite(true, false);
				ControlArrowManager.instance.SetSprite(false, false);
				
				// A positive vertical axis moves up and a negative one moves down. At exactly 0
				// neither happens.
				if (Input.GetAxis("Vertical") > 0) 
				{
					pressUp.MoveCharacter();
				}
				else if (Input.GetAxis("Vertical") < 0) 
				{
					pressDown.MoveCharacter();
				}
			}
			
			if (Input.GetKeyDown(KeyCode.Space) && ControlsManager.PlayerCanGrab()) 
			{
				PlayerAnimationController.instance.PlayGrabAnimation();
			}
		}
		
		// This check sits outside the soft-pause test so that P can also unpause.
		if (Input.GetKeyDown(KeyCode.P)) 
		{
			PauseButtonBehavior.PauseButtonPressed(false);
		}
	}
}
