/*
 * After a 0.01 second wait, enables LaneManager when it exists to start the poros. If a manhole
 * attack is running it enables the spawn behaviour; otherwise it asks the manager for the next
 * action. It then disables itself.
 */
using UnityEngine;

public class TwitchSummonPorosBehavior : MonoBehaviour {
	private TwitchManholeAttackBehavior		manhole;
	private TwitchSpawnManholeAndAttackBehavior					spawn;

	private float							timeToWait;

	private void Awake() {
		manhole = GetComponent<TwitchManholeAttackBehavior>();
		spawn = GetComponent<TwitchSpawnManholeAndAttackBehavior>();
	}

	private void OnEnable() {
		// The short wait defers the summon to the first SoftUpdate after enabling.
		timeToWait = 0.01f;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject e) {
		timeToWait -= Time.deltaTime;
		if (timeToWait <= 0) {
			SummonPoros();
			if (!manhole.enabled) {
				TwitchBossManager.instance.SetNewAction();
			}
			else {
				spawn.enabled = true;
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
