/*
 * Deactivates its own GameObject as soon as Start runs.
 */
using UnityEngine;

public class TitleScreenDebugButtonBehavior : MonoBehaviour 
{
	
	void Start()
	{
		gameObject.SetActive(false);
	}
	
	void OnClick()
	{
	}
}
