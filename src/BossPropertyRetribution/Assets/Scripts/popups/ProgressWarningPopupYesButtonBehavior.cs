/*
 * Plays the menu click sound on press unless overrideSound is set. On click it forwards to
 * YesButtonClicked on the parent's ProgressWarningPopupButtonsBehavior, which Awake fetches.
 */
using UnityEngine;


public class ProgressWarningPopupYesButtonBehavior : MonoBehaviour
{
	public bool overrideSound;
	
	private ProgressWarningPopupButtonsBehavior buttons;
	
	
	public ProgressWarningPopupYesButtonBehavior ()
	{
	}
	
	
	void Awake ()
	{
		buttons = transform.parent.GetComponent <ProgressWarningPopupButtonsBehavior> ();
	}
	
	
	void OnPress (bool down)
	{
		if (down && !overrideSound)
			BPRSoundManager.instance.PlaySound (Constants.instance.MENU_BUTTON_CLICK_SOUND);
	}
	
	
	void OnClick ()
	{
		buttons.YesButtonClicked ();
	}
}
