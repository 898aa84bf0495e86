using UnityEngine;

//	The music or the sound button of the pause popup: switches the option on or off, and saves it.
public class SoundOptionButtonBehavior : MonoBehaviour
{
	public bool isMusic;

	void OnPress(bool down)
	{
		if(down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		}
	}

	void OnClick()
	{
		if(isMusic)
		{
			OptionsManager.musicEnabled = !OptionsManager.musicEnabled;
			BPRSoundManager.instance.UpdateMusicVolume();
		}
		else
		{
			OptionsManager.soundsEnabled = !OptionsManager.soundsEnabled;
		}
		SaveDataManager.instance.Save();
	}
}
