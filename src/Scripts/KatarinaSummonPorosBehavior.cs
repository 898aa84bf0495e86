/*
 * After a 0.01 s delay from enabling, turns on LaneManager, requests a new boss action and
 * disables itself, so it acts once per enable.
 */
using UnityEngine;

public class KatarinaSummonPorosBehavior : MonoBehaviour {

	float timeToWait;

	void OnEnable() {
		timeToWait = 0.01f;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject e) {
		timeToWait -= Time.deltaTime;

		if(timeToWait <= 0) {
			SummonPoros();

			if(KatarinaBossManager.instance != null) {
				KatarinaBossManager.instance.SetNewAction();
			}

			this.enabled = false;
		}
	}

	public void SummonPoros() {
		if(LaneManager.instance != null) {
			LaneManager.instance.enabled = true;
		}
	}
}
