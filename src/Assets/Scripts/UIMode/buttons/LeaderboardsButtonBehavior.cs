/*
 * Title-screen leaderboards button that greys out until the game has been beaten once. Init
 * restyles the button only on the title scene; a click then either explains the lock in the
 * confirm popup or opens the leaderboards popup.
 */
using UnityEngine;

public class LeaderboardsButtonBehavior : MonoBehaviour 
{
	UIButton button;
	UILabel confirmMessageText;
	bool locked;
	
	public bool DEBUG_UNLOCKED;
	
	void Awake()
	{
		Init();
	}
	
	/// <summary>
	/// Init runs again after every scene load, but only the title scene restyles the button.
	/// </summary>
	void OnLevelWasLoaded(int index)
	{
		Init();
	}
	
	public void Init()
	{
		if(ScreenManager.instance.currentLevelIndex == Constants.instance.TITLE_SCREEN_INDEX)
		{
			button = GetComponent<UIButton>();
			confirmMessageText = PopupCollection.instance.confirmMessagePopup.transform.FindChild("text").GetComponent<UILabel>();
			locked = StatisticsManager.numTimesGameBeaten < 1;
			
			if(DEBUG_UNLOCKED)
			{
				locked = false;
			}
			
			if(locked == false)
			{
				button.defaultColor = button.hover = button.pressed = button.disabledColor = Color.white;
				
				button.normalSprite = "button-titlescreen-yellow-defult";
				button.hoverSprite = "button-titlescreen-yellow-selected";
				button.pressedSprite = "button-titlescreen-yellow-depressed";
				button.disabledSprite = "button-titlescreen-yellow-depressed";
			}
			else
			{
				// Locked state: one disabled sprite for every button state, drawn at half alpha.
				button.defaultColor = button.hover = button.pressed = button.disabledColor = new Color(1, 1, 1, 0.5f);
				
				button.normalSprite = 
				button.hoverSprite = 
				button.pressedSprite = 
				button.disabledSprite = "button-titlescreen-yellow-disabled";
			}
			
			GetComponent<UISprite>().spriteName = button.normalSprite;
			// The sprite is assigned directly so the new normal sprite shows at once, and
			// UpdateColor(true) applies the new color.
			button.UpdateColor(true);
		}
	}
	
	void OnPress(bool down)
	{
		if(down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		}
	}
	
	void OnClick()
	{
		if(locked)
		{
			confirmMessageText.text = Localization.Get("unlock infinite mode");
			
			PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ConfirmMessage;
		}
		else
		{
			PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.LeaderboardsScreen;
		}
	}
}
