/*
 * On click, sets the main popup to None, closing it.
 */
using UnityEngine;

public class CloseOptionsPaneOnClickBehavior : MonoBehaviour {
	
	void OnClick()
	{
		PopupManager.instance.currentPopup = Enums.PopupType.None;
	}
}
