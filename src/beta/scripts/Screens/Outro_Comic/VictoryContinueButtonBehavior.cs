using UnityEngine;
using Enums;

public class VictoryContinueButtonBehavior : MonoBehaviour 
{
	// Called when this button is pressed
	void OnPress(bool down)
	{
		if (down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		}
	}
	
	// Called when this button is clicked
	void OnClick()
	{
		// The game is soft paused before the outro comic popup is shown.
		SoftPauseScript.softPaused = true;
		
		PopupManager.instance.currentPopup = PopupType.OutroComic;
		PopupCollection.instance.outroComicPopup.GetComponent<OutroComicBehavior>().enabled = true;
	}
}
