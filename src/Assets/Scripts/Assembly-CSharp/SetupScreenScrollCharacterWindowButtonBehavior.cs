/*
 * An arrow button that plays the click sound on press and, on click, moves the champion carousel
 * one window left or right through the movement behaviour on "wrapper".
 */
using UnityEngine;

public class SetupScreenScrollCharacterWindowButtonBehavior : MonoBehaviour
{
	public bool moveRight = false;
	
	private SetupScreenMoveCharacterWindowsBehavior movement;
	
	private void Awake()
	{
		movement = GameObject.Find("wrapper").GetComponent<SetupScreenMoveCharacterWindowsBehavior>();
	}
	
	private void OnPress(bool down)
	{
		if(down)
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
	}
	
	private void OnClick()
	{
		movement.MoveToWindow(moveRight);
	}
}
