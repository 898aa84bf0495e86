/*
 * Turns on LaneManager when Lulu's summon action runs, then asks LuluBossManager for the next
 * action and disables itself.
 */
using UnityEngine;

public class LuluSummonPorosBehavior : MonoBehaviour {

	private float timeToWait;

	void OnEnable() {
		// The 0.01 s wait puts the summon at least one soft update after enabling.
		this.timeToWait = 0.01f;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
	}

	private void SoftUpdate(GameObject e) {
		this.timeToWait = this.timeToWait - Time.deltaTime;
		if (this.timeToWait <= 0.0f) {
			this.SummonPoros();
			
			if (LuluBossManager.instance != null) {
				LuluBossManager.instance.SetNewAction();
			}

			this.enabled = false;
		}
	}

	public void SummonPoros() {
		if (LaneManager.instance != null) {
			LaneManager.instance.enabled = true;
		}
	}
}
