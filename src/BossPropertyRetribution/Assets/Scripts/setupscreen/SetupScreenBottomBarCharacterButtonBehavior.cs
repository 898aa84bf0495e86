/*
 * A click hides the map and enables this component, which registers SoftUpdate. Each soft update
 * looks for the "wrapper" object; once it exists, SoftUpdate centers it on the current champion's
 * window and disables the component, which removes the handler.
 */
using UnityEngine;

public class SetupScreenBottomBarCharacterButtonBehavior : MonoBehaviour
{
	public SetupScreenBottomBarCharacterButtonBehavior ()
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
		GameObject wrapper = GameObject.Find ("wrapper");
		if (wrapper != null)
		{
			wrapper.GetComponent <SetupScreenMoveCharacterWindowsBehavior> ().CenterOnWindow (ChampionManager.instance.currentBaseChampion);
			enabled = false;
		}
	}
}
