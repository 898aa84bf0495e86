/*
 * Maps each popup type and secondary popup type to its popup object, set in the Inspector, for
 * PopupManager to show or hide. The object's whole root hierarchy is kept across scene loads, and
 * the static instance points to whichever copy woke last.
 */
using UnityEngine;

//	The popups, which live with the UI that every screen keeps, each found by its name.
public class PopupCollection : MonoBehaviour
{
	private static PopupCollection mInstance;
	public static PopupCollection instance { get { return mInstance; } }

	public GameObject pausePopup;
	public GameObject gameOverPopup;
	public GameObject optionsPopup;
	public GameObject victoryPopup;
	public GameObject upgradeSelectionPopup;
	public GameObject outroComicPopup;
	public GameObject resumeCountdownPopup;
	public GameObject selectChampionPopup;
	public GameObject selectItemPopup;
	public GameObject debugPanelPopup;

	/// <summary>
	/// Secondary popups, picked by SecondaryPopupFor and shown over the main popup.
	/// </summary>
	public GameObject progressWarningSecondaryPopup;
	public GameObject confirmDialoguePopup;
	public GameObject confirmMessagePopup;
	public GameObject achievementsPopup;
	public GameObject leaderboardsPopup;
	public GameObject resultsScreenCalloutPopup;
	public GameObject selectLanguagePopup;
	public GameObject legalPopup;

	void Awake()
	{
		mInstance = this;
		// Keeps the root and everything under it, including these popups, alive when a new scene
		// loads.
		DontDestroyOnLoad(transform.root.gameObject);
	}

	public GameObject PopupFor(Enums.PopupType type)
	{
		switch (type)
		{
		case Enums.PopupType.Pause: return pausePopup;
		case Enums.PopupType.GameOver: return gameOverPopup;
		case Enums.PopupType.Options: return optionsPopup;
		case Enums.PopupType.Victory: return victoryPopup;
		case Enums.PopupType.UpgradeSelection: return upgradeSelectionPopup;
		case Enums.PopupType.OutroComic: return outroComicPopup;
		// ResumeCountdown and Continue share one object, so switching between those two types
		// hides and then reshows the same popup.
		case Enums.PopupType.ResumeCountdown:
		case Enums.PopupType.Continue: return resumeCountdownPopup;
		case Enums.PopupType.SetupSelectChampion: return selectChampionPopup;
		case Enums.PopupType.SetupSelectItem: return selectItemPopup;
		case Enums.PopupType.DebugPanel: return debugPanelPopup;
		}
		// A type with no case here, such as None, gives null, which PopupManager's Show skips, so
		// nothing is shown.
		return null;
	}

	public GameObject SecondaryPopupFor(Enums.SecondaryPopupType type)
	{
		switch (type)
		{
		case Enums.SecondaryPopupType.LoseProgressWarning: return progressWarningSecondaryPopup;
		case Enums.SecondaryPopupType.ConfirmDialogue: return confirmDialoguePopup;
		case Enums.SecondaryPopupType.ConfirmMessage: return confirmMessagePopup;
		case Enums.SecondaryPopupType.AchievmentsScreen: return achievementsPopup;
		case Enums.SecondaryPopupType.LeaderboardsScreen: return leaderboardsPopup;
		case Enums.SecondaryPopupType.ResultsScreenCallout: return resultsScreenCalloutPopup;
		case Enums.SecondaryPopupType.SelectLanguage: return selectLanguagePopup;
		case Enums.SecondaryPopupType.LegalPanel: return legalPopup;
		}
		// As in PopupFor, an unmapped type, such as None, gives null and shows nothing.
		return null;
	}
}
