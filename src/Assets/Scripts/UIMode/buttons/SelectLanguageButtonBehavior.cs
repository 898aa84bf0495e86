using UnityEngine;

//	A language button of the options. With a language set it chooses that language and tells the listeners;
//	without one (the options' language button) it opens the popup of languages.
public class SelectLanguageButtonBehavior : MonoBehaviour
{
	public delegate void LanguageChangeHandler();
	public static event LanguageChangeHandler OnLanguageChange;

	public string language;

	void OnPress(bool down)
	{
		if (down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		}
	}

	void OnClick()
	{
		if (string.IsNullOrEmpty(language))
		{
			PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.SelectLanguage;
			return;
		}

		Localization.language = language;
		if (OnLanguageChange != null)
		{
			OnLanguageChange();
		}
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
	}
}
