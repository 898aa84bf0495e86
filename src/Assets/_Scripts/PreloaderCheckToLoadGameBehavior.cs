using UnityEngine;

//	Once the screen is covered, waits for every prefab to be loaded, then starts the logo animations that lead to the title screen.
public class PreloaderCheckToLoadGameBehavior : MonoBehaviour
{
	void Update()
	{
		if (PrefabManager.instance.PercentageLoaded() >= 1f)
		{
			enabled = false;
			GetComponent<PreloaderLogoAnimationsBehavior>().enabled = true;
		}
	}
}
