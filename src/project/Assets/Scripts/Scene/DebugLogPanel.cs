/*
 * Keeps a static reference to the last panel awakened or reloaded, and appends printed messages to
 * its label while shouldPrint is set. A nonzero timeout enables the component, and once that many
 * real-time seconds pass, all accumulated text is cleared and the component disables itself.
 */
using System;
using UnityEngine;

public class DebugLogPanel : MonoBehaviour
{
	private static DebugLogPanel mInstance;
	public static DebugLogPanel instance
	{
		get
		{
			return mInstance;
		}
	}
	
	public bool shouldPrint;
	
	private UILabel label;
	
	private float currentTime;
	private float timeoutTime;
	
	private void Awake () 
	{
		mInstance = this;
		label = GetComponent<UILabel>();
	}
	
	private void OnLevelWasLoaded (int level) 
	{
		mInstance = this;
	}
	
	private void OnEnable () 
	{
		// Real time is used, and both update passes are hooked, so the timeout keeps counting
		// while the game is soft-paused.
		currentTime = Time.realtimeSinceStartup;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}
	
	private void OnDisable () 
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}
	
	private void SoftUpdate (GameObject dispatcher) 
	{
		// Measured from the last enable. For example, an enable at 10 s with a 3 s timeout clears
		// the text at 13 s or later. With timeoutTime still 0, the text clears on the first pass.
		if (Time.realtimeSinceStartup - currentTime >= timeoutTime) 
		{
			label.text = String.Empty;
			this.enabled = false;
		}
	}
	
	public void Print (string message, float timeout = 0) 
	{
		if (shouldPrint) 
		{
			label.text += message;
			
			// Setting enabled while already enabled does not restart the clock, so the new timeout
			// is measured from the earlier start. A timeout of 0 appends text without scheduling a
			// clear.
			if (timeout != 0) 
			{
				timeoutTime = timeout;
				this.enabled = true;
			}
		}
	}
}
