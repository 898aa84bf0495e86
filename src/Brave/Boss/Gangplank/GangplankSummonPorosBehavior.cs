/*
 * Once its 0.01 s wait runs out, enables the lane manager to summon poros, asks the boss manager
 * for its next action, then turns itself off.
 */
using UnityEngine;

public class GangplankSummonPorosBehavior : MonoBehaviour
{
	private float timeToWait;
	
	private void OnEnable()
	{
		this.timeToWait = 0.01F;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject e)
	{
		this.timeToWait -= Time.deltaTime;
		if (this.timeToWait <= 0)
		{
			SummonPoros();
			if (GangplankBossManager.instance != null)
			{
				GangplankBossManager.instance.SetNewAction();
			}
			this.enabled = false;
		}
	}
	
	public void SummonPoros()
	{
		if (LaneManager.instance != null)
		{
			LaneManager.instance.enabled = true;
		}
	}
}
