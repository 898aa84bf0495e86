/*
 * Moves the object by a fixed world-space velocity every final soft update and restarts it from
 * its recorded local position whenever it is enabled. With ignoreTimeScale set, the step uses the
 * real time elapsed since the last tick instead of Time.deltaTime.
 */
using UnityEngine;

// Just makes an object constantly move with a constant speed. 
public class ConstantMovementBehavior : MonoBehaviour
{
	public Vector3 movement;
	public bool ignoreSoftPause;
	public bool ignoreTimeScale;

	Vector3 originalPosition;
	Transform myTransform;

	float lastTime;

	void Awake ()
	{
		myTransform = transform;
		originalPosition = myTransform.localPosition;
	}

	void OnEnable ()
	{
		lastTime = Time.realtimeSinceStartup;

		myTransform.localPosition = originalPosition;
	
		// ignoreSoftPause must stay the same while the component is enabled, because OnDisable
		// uses it to decide which handler to remove.
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
		if (ignoreSoftPause)
		{
			SoftPauseScript.instance.AddToHandler (Enums.UpdateType.FinalSoftPause, SoftUpdate);
		}
		else
		{
			SoftPauseScript.instance.AddToHandler (Enums.UpdateType.FinalSoftPause, SoftPauseTick);
		}
	}

	void OnDisable ()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
		if (ignoreSoftPause)
		{
			SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.FinalSoftPause, SoftUpdate);
		}
		else
		{
			SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.FinalSoftPause, SoftPauseTick);
		}
	}

	void SoftUpdate (GameObject dispatcher)
	{
		// Example: a movement of (2,0,0) with 0.05 s elapsed moves the object 0.1 on x.
		float time = ignoreTimeScale ? Time.realtimeSinceStartup - lastTime : Time.deltaTime;
		lastTime = Time.realtimeSinceStartup;

		myTransform.position += movement * time;
	}

	private void SoftPauseTick (GameObject dispatcher)
	{
		// Resetting lastTime during a soft pause keeps the paused span out of the next real-time
		// step.
		lastTime = Time.realtimeSinceStartup;
	}
}
