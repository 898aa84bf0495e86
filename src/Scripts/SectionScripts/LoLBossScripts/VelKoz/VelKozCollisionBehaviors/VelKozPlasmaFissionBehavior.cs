/*
 * Runs a cycle of aimed shots. Each turn follows the player vertically for a tracking time, then
 * hands off to the charge behavior and waits until ableToPerformShot is set again. After
 * numTimesToShoot turns it waits timeToWaitAfterShots, asks the boss manager for a new action and
 * disables itself.
 */
using UnityEngine;

public class VelKozPlasmaFissionBehavior : MonoBehaviour {
	public int numTimesToShoot;
	public float timeToTrack;
	public float followSpeed;
	public float timeToWaitAfterShots;

	[HideInInspector]
	public bool ableToPerformShot;
	public float modifier;

	float modifiedTimeToTrack;

	FollowPlayerBehavior follow;
	VelKozChargePlasmaFissionBehavior charge;

	int numTimesShot;
	float currentTimeTracked;
	float currentTimeWaiting;

	void Awake () {
		follow = GetComponent<FollowPlayerBehavior>();
		charge = GetComponent<VelKozChargePlasmaFissionBehavior>();
	}

	void OnEnable () {
		ableToPerformShot = false;
		numTimesShot = 0;
		currentTimeTracked = 0;
		currentTimeWaiting = 0;
		// modifier shortens tracking and speeds up following; e.g. timeToTrack 2 and modifier 0.25
		// give 1.5 seconds of tracking at 1.25 times followSpeed.
		modifiedTimeToTrack = timeToTrack * (1 - modifier);
		follow.ySpeed = followSpeed * (1 + modifier);
		follow.enabled = false;
		charge.enabled = false;
		ableToPerformShot = true;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (follow != null) {
			follow.enabled = false;
		}
		if (charge != null) {
			charge.enabled = false;
		}
	}

	void SoftUpdate (GameObject dispatcher) {
		if (ableToPerformShot) {
			if (!follow.enabled) {
				// A turn is counted each time following is off. With numTimesToShoot 3, turns 1 to
				// 3 track, and the fourth count starts the final wait, which keeps counting while
				// waiting.
				numTimesShot++;
				if (numTimesShot > numTimesToShoot) {
					currentTimeWaiting += Time.deltaTime;
					if (currentTimeWaiting >= timeToWaitAfterShots) {
						VelKozBossManager.instance.SetNewAction();
						enabled = false;
					}
				} else {
					follow.enabled = true;
					currentTimeTracked = 0;
				}
			} else if (follow.enabled) {
				currentTimeTracked += Time.deltaTime;
				if (currentTimeTracked >= modifiedTimeToTrack) {
					follow.enabled = false;
					charge.enabled = true;
					ableToPerformShot = false;
				}
			} 
		}
	}
}
