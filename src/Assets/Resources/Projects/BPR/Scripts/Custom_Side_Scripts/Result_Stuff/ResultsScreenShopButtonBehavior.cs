using UnityEngine;

public class ResultsScreenShopButtonBehavior : MonoBehaviour
{
	/// <summary>
	/// Raises the press event.
	/// </summary>
	/// <param name="down">If set to <c>true</c> down.</param>
	private void OnPress(bool down)
	{
		if (down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		}
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	private void OnClick()
	{
		// Set before the screen change so it is already true when the setup screen loads.
		SetupScreenWindowManager.shouldShowItemCallout = true;
		ScreenManager.instance.ChangeScreen(Constants.instance.SETUP_SCREEN_INDEX);
	}
}
