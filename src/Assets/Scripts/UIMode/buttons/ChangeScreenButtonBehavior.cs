using UnityEngine;

//	A button that leads to another screen (level): home and main menu to the title screen, restart and play again to
//	the game screen, whose managers start the run again with the same starting choices.
public class ChangeScreenButtonBehavior : MonoBehaviour
{
	public int levelIndex;

	void OnPress(bool down)
	{
		if(down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		}
	}

	void OnClick()
	{
		ScreenManager.instance.ChangeScreen(levelIndex, true, true);
	}
}
