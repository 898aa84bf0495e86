/*
 * Debug panel whose toggles and buttons read and write DebugData flags. Start copies the current
 * flags into the toggles; each toggle's change handler writes its flag back and rewrites the first
 * UILabel under that toggle. The two buttons forward to DebugData.ResetData and
 * DebugData.CompleteAllAchievements.
 */
using UnityEngine;

public class DebugPanelBehavior : MonoBehaviour 
{
	public UIToggle SkipToBossToggle;
	public UIToggle UnlockInfiniteModeToggle;
	public UIToggle UnlockLevelsToggle;
	public UIToggle UnlockChampsToggle;
	public UIToggle UnlockItemsToggle;
	public UILabel VersionLabel;
	

	private void Start()
	{
		// Copies the stored flags so the panel opens showing the current state rather than the
		// toggles' scene defaults.
		SkipToBossToggle.value = DebugData.SkipToBoss;
		UnlockLevelsToggle.value = DebugData.AreLevelsUnlocked;
		UnlockChampsToggle.value = DebugData.AreChampsUnlocked;
		UnlockItemsToggle.value = DebugData.AreItemsUnlocked;
		UnlockInfiniteModeToggle.value = DebugData.IsInfiniteModeUnlocked;
	}
	
	//Reset Data Click
	public void OnResetDataClick()
	{
		DebugData.ResetData();
	}
	
	//Skip to Boss
	public void OnSkipToBossToggleChange()
	{
		// GetComponentInChildren returns the first UILabel on the toggle or its children, so the
		// label must be the first one found there.
		UILabel toggleLabel = SkipToBossToggle.GetComponentInChildren<UILabel>();
        string newText = "Skip to Boss: ";
		
        if(SkipToBossToggle.value)
        {
            newText += "On";
			DebugData.SkipToBoss = true;
		}
        else
        {
            newText += "Off";
			DebugData.SkipToBoss = false;
		}
		
        toggleLabel.text = newText;
	}
	
	//Unlock Infinite Mode
	public void OnUnlockInfiniteModeToggleChange()
	{
		UILabel toggleLabel = UnlockInfiniteModeToggle.GetComponentInChildren<UILabel>();
		string newText = "Infinite Mode: ";
		if(UnlockInfiniteModeToggle.value)
		{
			newText += "Unlocked";
			// TitleScreenInfiniteModeButtonBehavior reads this flag in Init, so the title button
			// changes only after its Init runs again.
			DebugData.IsInfiniteModeUnlocked = true;
		}
		else
		{
			newText += "Locked";
			DebugData.IsInfiniteModeUnlocked = false;			
		}
		toggleLabel.text = newText;
	}
	//Complete All Achievements
	public void OnCompleteAllAchievementsClick()
	{
		DebugData.CompleteAllAchievements();
	}
	//Unlocked Levels
	public void OnUnlockLevelsToggleChange()
	{
		UILabel toggleLabel = UnlockLevelsToggle.GetComponentInChildren<UILabel>();
		// Unlike the Skip to Boss and Infinite Mode labels, this label gets no prefix, only
		// "Unlocked" or "Locked".
		string newText;
        if(UnlockLevelsToggle.value)
        {
            newText = "Unlocked";
            // While this is true, SetupScreenSetUpMapButtonBehavior skips its victory check, so
            // every map opens for non-Urf champions.
            DebugData.AreLevelsUnlocked = true;
		}
        else
        {
            newText = "Locked";
            DebugData.AreLevelsUnlocked = false;
			
		}
		
        toggleLabel.text = newText;
	}
	
	//Unlocked Champs
	public void OnUnlockChampsToggleChange()
	{
		UILabel toggleLabel = UnlockChampsToggle.GetComponentInChildren<UILabel>();
		string newText;
		
        if(UnlockChampsToggle.value)
        {
            newText = "Unlocked";
            DebugData.AreChampsUnlocked = true;
		}
        else
        {
            newText = "Locked";
			DebugData.AreChampsUnlocked = false;
			
		}

        toggleLabel.text = newText;
	}
	
	//Unlocked Items
	public void OnUnlockItemsToggleChange()
	{
		UILabel toggleLabel = UnlockItemsToggle.GetComponentInChildren<UILabel>();
		string newText;
		
        if(UnlockItemsToggle.value)
        {
            newText = "Unlocked";
            DebugData.AreItemsUnlocked = true;

        }
        else
        {
            newText = "Locked";
            DebugData.AreItemsUnlocked = false;

        }
		
        toggleLabel.text = newText;
	}

    public void OnShowRatingPrompt()
    {
    }
}
