/*
 * Keeps static state for the setup screen as it switches between the character panel and the map
 * panel. Setting showMap swaps the panels only while the setup screen is current, updates the
 * advance button and sets the top text's parameter to 1 or 0. The setter uses the static
 * references, so PopulateFields must run first, and Awake and OnLevelWasLoaded both keep that
 * order. PopulateFields also fills in the item callout and shows it if requested.
 */
using UnityEngine;

public class SetupScreenWindowManager : MonoBehaviour
{
	public static bool showMap
	{
		get
		{
			return _showMap;
		}
		set
		{
			_showMap = value;
			
			if (ScreenManager.instance.currentLevelIndex == Constants.instance.SETUP_SCREEN_INDEX)
			{
				characterPanel.SetActive(!_showMap);
				mapPanel.SetActive(_showMap);
			}
			bottomButton.SetButtonEnabled(value);
			topText.enabled = false;
			topText.parameter = _showMap ? 1 : 0;
			topText.enabled = true;
		}
	}

	private static bool _showMap = false;
	
	private static GameObject characterPanel;
	private static GameObject mapPanel;
	
	private static SetupScreenBottomButtonBehavior bottomButton;
	private static LocalizeBasedOnParameterBehavior topText;

	private static GameObject itemCallout;
	public static bool shouldShowItemCallout = false;
	
	private void Awake()
	{
		// Populates only when the previous level index is zero or below; otherwise
		// OnLevelWasLoaded does it when the setup screen loads.
		if(ScreenManager.instance.previousLevelIndex <= 0)
		{			
			PopulateFields();
			showMap = false;
		}
	}
	
	private void OnLevelWasLoaded(int level)
	{
		if(ScreenManager.instance.currentLevelIndex == Constants.instance.SETUP_SCREEN_INDEX)
		{
			PopulateFields();
			showMap = false;
		}
	}
	
	private void PopulateFields()
	{
		Transform window = this.transform;
		characterPanel = window.Find("character unit").gameObject;
		mapPanel = window.Find("map unit").gameObject;
		
		bottomButton = GameObject.Find("advance button").GetComponent<SetupScreenBottomButtonBehavior>();
		topText = GameObject.Find("setup").GetComponent<LocalizeBasedOnParameterBehavior>();

		itemCallout = GameObject.Find("item callout");
		// NGUI colour markup tints the heading line, and the callout body follows on the next
		// line.
		itemCallout.transform.Find("text").GetComponent<UILabel>().text = string.Format("[FFED87]{0}[-]\n{1}", Localization.Get("setupscreen chaching"), Localization.Get("setupscreen callout"));
		SetItemCalloutVisible(shouldShowItemCallout);
		// The request is used up, so the callout shows only on the next setup-screen load after it
		// is set.
		shouldShowItemCallout = false;
	}

	public static void SetItemCalloutVisible(bool visible)
	{
		itemCallout.SetActive(visible);
	}
}
