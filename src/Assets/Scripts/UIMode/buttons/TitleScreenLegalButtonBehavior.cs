/*
 * Opens the legal panel as a secondary popup on click.
 */
using UnityEngine;

public class TitleScreenLegalButtonBehavior : MonoBehaviour 
{

	void OnClick()
	{
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.LegalPanel;
	}
}
