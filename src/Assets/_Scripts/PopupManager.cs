/*
 * Tracks the current popup and secondary popup as enum values, mapped to objects through
 * PopupCollection. Each setter hides the old value's object before showing the new one, so setting
 * the same value again leaves its popup shown.
 */
using UnityEngine;

//	Shows one popup, and one secondary popup over it, at a time: setting the current one hides the one before.
public class PopupManager : MonoBehaviour
{
	private static PopupManager mInstance;
	public static PopupManager instance { get { return mInstance; } }

	private Enums.PopupType _currentPopup = Enums.PopupType.None;
	private Enums.SecondaryPopupType _currentSecondaryPopup = Enums.SecondaryPopupType.None;

	void Awake()
	{
		mInstance = this;
	}

	public Enums.PopupType currentPopup
	{
		get { return _currentPopup; }
		set
		{
			Show(PopupCollection.instance.PopupFor(_currentPopup), false);
			_currentPopup = value;
			Show(PopupCollection.instance.PopupFor(_currentPopup), true);
		}
	}

	public Enums.SecondaryPopupType currentSecondaryPopup
	{
		get { return _currentSecondaryPopup; }
		set
		{
			Show(PopupCollection.instance.SecondaryPopupFor(_currentSecondaryPopup), false);
			_currentSecondaryPopup = value;
			Show(PopupCollection.instance.SecondaryPopupFor(_currentSecondaryPopup), true);
		}
	}

	/// <summary>
	/// Null comes from types PopupCollection does not map, and is ignored.
	/// </summary>
	void Show(GameObject popup, bool show)
	{
		if (popup != null)
		{
			popup.SetActive(show);
		}
	}
}
