/*
 * A click hides the map and enables this component. SoftUpdate then waits for the "items" object,
 * opens its popup for upgrade one or two as chosen by isUpgradeTwo, and disables itself.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class SetupScreenBottomBarItemButtonBehavior : MonoBehaviour
{
	public bool isUpgradeTwo;
	
	
	public SetupScreenBottomBarItemButtonBehavior ()
	{
	}
	
	
	void OnPress (bool down)
	{
		if (down)
			BPRSoundManager.instance.PlaySound (Constants.instance.MENU_BUTTON_CLICK_SOUND);
	}
	
	
	void OnClick ()
	{
		SetupScreenWindowManager.showMap = false;
		enabled = true;
	}
	
	
	void OnEnable ()
	{
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	
	void OnDisable ()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	
	void SoftUpdate (GameObject e)
	{
		GameObject items = GameObject.Find ("items");
		if (items != null)
		{
			Enums.UpgradeNames upgrade = (isUpgradeTwo ? UpgradeManager.instance.upgradeTwo : UpgradeManager.instance.upgradeOne);
			// Inserts a space before every capital letter except the first and lowercases the
			// result, so a value spelled SpeedBoost would read "speed boost".
			string upgradeName = Regex.Replace (upgrade.ToString (),"(?!^)([A-Z])", " $1").ToLower ();
			items.GetComponent <SetupScreenSetUpItemButtonsBehavior> ().DisplayPopup (upgrade, upgradeName, true);
			enabled = false;
		}
	}
}
