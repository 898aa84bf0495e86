/*
 * Waits 0.01 seconds of soft-update time after being enabled. It then enables the lane manager,
 * asks the boss manager for its next action and disables itself.
 */
using UnityEngine;
using System.Xml.Serialization;

public class VelKozSummonPorosBehavior : MonoBehaviour
{
	private float timeToWait;

	private void OnEnable()
	{
		timeToWait = 0.01f;

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject e)
	{
		timeToWait -= Time.deltaTime;
		if (timeToWait <= 0.0f) {
			SummonPoros ();
			// Both the lane manager and the boss manager are null-checked, so the step still
			// completes when either is absent.
			if (VelKozBossManager.instance != null) {
				VelKozBossManager.instance.SetNewAction ();
			}
			enabled = false;
		}
	}

	public void SummonPoros()
	{
		if (LaneManager.instance != null) {
			LaneManager.instance.enabled = true;
		}
	}
}
