/*
 * Counts timeToCharge down on each soft update while the charging animation plays, then disables
 * itself and enables the fire behavior. Disabling comes first, because the fire behavior spawns a
 * shot only while charging is off.
 */
using UnityEngine;

public class LissandraChargeIceShotBehavior : MonoBehaviour {
	public float timeToCharge;

	private LissandraFireIceShotBehavior fire;
	private float timeSpentCharging;

	void Awake() {
		fire = GetComponent<LissandraFireIceShotBehavior>();
	}

	void OnEnable() {
		timeSpentCharging = timeToCharge;
		LissandraAnimationController.instance.PlayChargingAnimation();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		timeSpentCharging -= Time.deltaTime;
		if (timeSpentCharging <= 0) {
			enabled = false;
			fire.enabled = true;
		}
	}
}
