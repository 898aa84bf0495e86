/*
 * Button that wipes all save data after a yes/no confirmation. A click subscribes to the shared
 * confirm dialogue's yes and no events and opens it; each handler unsubscribes both, so later uses
 * of that dialogue don't reach this button. Yes deletes saves, achievements and statistics, keeps
 * the music and sound settings, refreshes buttons on the current screen and shows a confirmation
 * message.
 */
using UnityEngine;

public class ResetDataButtonBehavior : MonoBehaviour 
{
	ProgressWarningPopupButtonsBehavior dialogueButtons;
	UILabel confirmMessageText;
	PopulateTitleScreenAssetsBehavior populate;
	
	void Awake()
	{
		Init();
	}
	
	void OnLevelWasLoaded(int index)
	{
		Init();
	}
	
	void Init()
	{
		confirmMessageText = PopupCollection.instance.confirmMessagePopup.transform.FindChild("text").GetComponent<UILabel>();
		dialogueButtons = PopupCollection.instance.confirmDialoguePopup.GetComponent<ProgressWarningPopupButtonsBehavior>();
		
		if(ScreenManager.instance.currentLevelIndex == Constants.instance.TITLE_SCREEN_INDEX)
		{
			// The title panel is only looked up on the title scene; null elsewhere tells
			// OnYesButton not to refresh title buttons.
			populate = GameObject.Find("Title Panel").GetComponent<PopulateTitleScreenAssetsBehavior>();
		}
		else
		{
			populate = null;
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
		dialogueButtons.OnYesButton += OnYesButton;
		dialogueButtons.OnNoButton += OnNoButton;
		
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ConfirmDialogue;
	}
	
	void OnYesButton()
	{
		dialogueButtons.OnYesButton -= OnYesButton;
		dialogueButtons.OnNoButton -= OnNoButton;

		// The audio settings are read before the wipe, handed to LoadSaveData and written back
		// afterwards, so a reset keeps them.
		bool tempMusic = OptionsManager.musicEnabled;
		bool tempSound = OptionsManager.soundsEnabled;

		SaveDataManager.instance.DeleteAll();
		AchievementsManager.ResetAchievements();
		SaveDataManager.instance.LoadSaveData(tempMusic,tempSound);
		StatisticsManager.InitializeStatistics();
		
		OptionsManager.musicEnabled = tempMusic;
		OptionsManager.soundsEnabled = tempSound;
		if(populate != null)
		{
			// These buttons read save data or statistics in Init, so they must re-run it to
			// reflect the wipe.
			GameObject.Find("infinite mode button").GetComponent<TitleScreenInfiniteModeButtonBehavior>().Init();
			GameObject.Find("intro comic button").GetComponent<TitleScreenIntroComicButtonBehavior>().Init();
			populate.SetButtons();
		}
		else if(ScreenManager.instance.currentLevelIndex == Constants.instance.SETUP_SCREEN_INDEX)
		{
			SetupScreenSetUpChampionButtonsBehavior.instance.Init();
		}
		confirmMessageText.text = Localization.Get("resetdata confirmation");
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ConfirmMessage;
		
		StartingGameInfoManager.startingSummonBoss = false;
	}
	
	void OnNoButton()
	{
		dialogueButtons.OnYesButton -= OnYesButton;
		dialogueButtons.OnNoButton -= OnNoButton;
		
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
	}
}
