/*
 * Shows a frame-rate reading on its label, refreshed every TIME_BETWEEN_UPDATES seconds, including
 * while soft-paused.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	public float TIME_BETWEEN_UPDATES;
	
	private float timeToUpdate;
	private UILabel label;
	
	private void Awake () 
	{
		label = GetComponent<UILabel>();
	}
	
	private void OnEnable () 
	{
		// Starting at 0 makes the first pass display a value at once.
		timeToUpdate = 0;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, HandleSoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, HandleSoftUpdate);
	}
	
	private void OnDisable () 
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, HandleSoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, HandleSoftUpdate);
	}
	
	private void HandleSoftUpdate (GameObject e) 
	{
		timeToUpdate -= Time.deltaTime;
		
		if (timeToUpdate <= 0) 
		{
			// The reading comes from the single current frame, not an average. A deltaTime of
			// 0.0167 s shows 60.
			label.text = Mathf.RoundToInt(1 / Time.deltaTime).ToString();
			timeToUpdate = TIME_BETWEEN_UPDATES;
		}
	}
}
