/*
 * Adds 100000 to both total and lifetime gold each time G is pressed, then saves.
 */
using UnityEngine;

public class AddGoldOnKeyPressScript : MonoBehaviour
{
	private void Awake () 
	{
		// Toggling enabled runs OnDisable then OnEnable, which renews the handler registration at
		// start and after every level load.
		enabled = false;
		enabled = true;
	}
	
	private void OnLevelWasLoaded (int level) 
	{
		enabled = false;
		enabled = true;
	}
	
	private void OnEnable () 
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable () 
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate (GameObject dispatcher) 
	{
		if (Input.GetKeyDown(KeyCode.G)) 
		{
			CurrencyManager.instance.totalGold += 100000;
			CurrencyManager.instance.SetLifetimeGold(CurrencyManager.instance.lifetimeGold + 100000);
			
			SaveDataManager.instance.Save();
		}
	}
}
