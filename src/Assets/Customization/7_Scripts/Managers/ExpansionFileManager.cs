/*
 * Checks at startup whether the Android expansion (OBB) data is present and blocks on a popup
 * until it is. Enabling this component runs the check. Off Android, or when the main OBB already
 * exists, it turns itself off straight away. If the OBB is missing, a yes/no dialogue offers to
 * download it or quit. If there is no external storage, a message popup is shown instead. After a
 * download is started, the result is checked when the app regains focus: the popup is hidden and
 * the component disabled if the file now exists, otherwise the game quits. Disabling this
 * component is what enables the preloader, so loading continues only after the check passes.
 */
using UnityEngine;

public class ExpansionFileManager : MonoBehaviour
{
	UILabel confirmMessageText;
	UILabel dialogueText;
	ProgressWarningPopupButtonsBehavior dialogueButtons;
	CreateUniversalManagersScript preloader;

	/// <summary>
	/// Set only once a download has been requested, so focus changes before that leave the app
	/// alone.
	/// </summary>
	bool isDownloading;

	string expPath;

	void Init()
	{
		confirmMessageText = PopupCollection.instance.confirmMessagePopup.transform.Find("text").GetComponent<UILabel>();
		dialogueText = PopupCollection.instance.confirmDialoguePopup.transform.Find("text").GetComponent<UILabel>();
		dialogueButtons = PopupCollection.instance.confirmDialoguePopup.GetComponent<ProgressWarningPopupButtonsBehavior>();
		preloader = GetComponent<CreateUniversalManagersScript>();
	}

	/// <summary>
	/// Init runs on every enable, so the popup references are looked up again each time.
	/// </summary>
	private void OnEnable()
	{
		Init();

		isDownloading = false;

		if(GooglePlayDownloader.RunningOnAndroid())
		{
			expPath = GooglePlayDownloader.GetExpansionFilePath();

			if(expPath != null)
			{
				string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
				if(mainPath == null)
				{
					// These handlers stay attached until one of the two buttons is pressed, and
					// each handler then detaches both.
					dialogueButtons.OnYesButton += DownloadData;
					dialogueButtons.OnNoButton += QuitGame;
					PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ConfirmDialogue;
				}
				else
				{
					this.enabled = false;
				}
			}
			else
			{
				confirmMessageText.text = Localization.Get("no external storage");
				PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ConfirmMessage;
			}
		}
		else
		{
			this.enabled = false;
		}
	}

	/// <summary>
	/// Every path that turns this component off ends here, which hands control on to the preloader.
	/// </summary>
	private void OnDisable()
	{
		preloader.enabled = true;
	}

	void DownloadData()
	{
		// Detaching first means that enabling the component again does not leave a second copy of
		// each handler attached.
		dialogueButtons.OnYesButton -= DownloadData;
		dialogueButtons.OnNoButton -= QuitGame;

		isDownloading = true;
		GooglePlayDownloader.FetchOBB();
	}

	public void QuitGame()
	{
		dialogueButtons.OnYesButton -= DownloadData;
		dialogueButtons.OnNoButton -= QuitGame;

		Application.Quit();
	}

	/// <summary>
	/// Focus returns after the download UI started by FetchOBB is left, so the presence of the main
	/// OBB is checked then.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus)
	{
		if(focusStatus)
		{
			if(isDownloading)
			{
				string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
				if(mainPath != null)
				{
					PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
					this.enabled = false;
				}
				else
				{
					Application.Quit();
				}
			}
		}
	}
}
