using UnityEngine;

public class BaronNasherSummonPorosBehavior : MonoBehaviour {
	private float timeToWait = -2.0f;
	
	/**
	 * Method for preparing everything for the minions
	 */
	void OnEnable() {
		// The short wait means the poros are summoned on the first soft update after enabling.
		timeToWait = 0.01f;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	/**
	 * Method for updating time
	 */
	void SoftUpdate(GameObject e) {
		timeToWait -= Time.deltaTime;
		
		if (timeToWait <= 0) {
			SummonPoros();
			if (BaronNasherBossManager.instance != null) {
				// Summoning finishes the action, so the boss is asked for its next one before this
				// script turns itself off.
				BaronNasherBossManager.instance.SetNewAction();
			}
			this.enabled = false;
		}
	}
	
	/**
	 * Method for summoning the Poros
	 */
	public void SummonPoros() {
		// start spawning poros
		if (LaneManager.instance != null) {
			LaneManager.instance.enabled = true;
		}
	}
}
