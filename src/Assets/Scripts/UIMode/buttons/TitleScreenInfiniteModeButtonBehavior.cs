/*
 * Title-screen infinite mode button, locked until the game has been beaten once unless the
 * DebugData infinite mode flag is set. Init restyles it on Awake, after each scene load and when
 * ResetDataButtonBehavior wipes the save; a click either explains the lock or starts an infinite
 * run through the setup screen.
 */
using UnityEngine;

public class TitleScreenInfiniteModeButtonBehavior : MonoBehaviour 
{
	UIButton button;
	UILabel confirmMessageText;
	public bool locked;
	
	public bool DEBUG_UNLOCKED;
	
	void Awake()
	{
		Init();
	}
	
	void OnLevelWasLoaded(int index)
	{
		Init();
	}
	
	public void Init()
	{
		button = GetComponent<UIButton>();
		confirmMessageText = PopupCollection.instance.confirmMessagePopup.transform.FindChild("text").GetComponent<UILabel>();
		// Unlike the leaderboards button, Init runs on any scene and the override comes from
		// DebugData.
		locked = StatisticsManager.numTimesGameBeaten < 1;
		
		if(DebugData.IsInfiniteModeUnlocked)
		{
			locked = false;
		}
		
		if(locked == false)
		{
			button.defaultColor = button.hover = button.pressed = button.disabledColor = Color.white;
			
			button.normalSprite = "button-titlescreen-large-defult";
			button.hoverSprite = "button-titlescreen-large-selected";
			button.pressedSprite = "button-titlescreen-large-depressed";
			button.disabledSprite = "button-titlescreen-large-depressed";
		}
		else
		{
			button.defaultColor = button.hover = button.pressed = button.disabledColor = new Color(1, 1, 1, 0.5f);
			
			button.normalSprite = 
			button.hoverSprite = 
			button.pressedSprite = 
			button.disabledSprite = "button-titlescreen-large-disabled";
		}
		
		GetComponent<UISprite>().spriteName = button.normalSprite;
		button.UpdateColor(true);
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
			confirmMessageText.text = Localization.Get("complete story mode");
			
			PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ConfirmMessage;
		}
		else
		{
			// An infinite run starts on Summoners Rift with Jinx as the next boss and
			// isInfiniteMode set to true.
			StartingGameInfoManager.startingBackground = Enums.BackgroundAreas.SummonersRift;
			StartingGameInfoManager.startingNextBoss = Enums.BossType.Jinx;
			
			StartingGameInfoManager.startingSummonBoss = false;
			StartingGameInfoManager.isInfiniteMode = true;
			ScreenManager.instance.ChangeScreen(Constants.instance.SETUP_SCREEN_INDEX, true, true);
		}
	}
}
