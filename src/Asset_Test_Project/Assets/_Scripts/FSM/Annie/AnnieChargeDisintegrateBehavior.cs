/*
 * Counts down timeToCharge while the charge animation plays, then hands off to
 * AnnieFireDisintegrateBehavior.
 */
using UnityEngine;

public class AnnieChargeDisintegrateBehavior : MonoBehaviour {
	
	public float timeToCharge;
	
	private AnnieFireDisintegrateBehavior fire;
	
	private float timeSpentCharging;
	
	private void Awake() {
		fire = GetComponent<AnnieFireDisintegrateBehavior>();
	}
	
	private void OnEnable() {
		timeSpentCharging = timeToCharge;
		
		AnnieAnimationController.instance.PlayChargeDisintegrateAnimation();
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		timeSpentCharging -= Time.deltaTime;
		
		if(timeSpentCharging <= 0) {
			// This must be disabled before fire is enabled, because the fire behavior only spawns
			// a shot while charge is off.
			this.enabled = false;
			fire.enabled = true;
		}
	}
}
