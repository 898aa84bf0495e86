/*
 * Plays the menu click sound when this button is pressed down.
 */
using UnityEngine;

public class ResetUpgradesButtonBehavior : MonoBehaviour {
	void OnPress(bool down) {
		if(down) BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
	}
	
	void OnClick() {
	}
}
