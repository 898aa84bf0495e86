/*
 * Handles the wind-up before each primordial-burst shot: a countdown from timeToCharge while the
 * charge animation and sound play. When the countdown ends, it hands off to the fire component.
 */
using UnityEngine;

public class VeigarChargePrimordialBurstBehavior : MonoBehaviour {
	public float timeToCharge;

	private VeigarFirePrimordialBurstBehavior shot;
	private float timeSpentCharging;
	
	private void Awake() {
		shot = GetComponent<VeigarFirePrimordialBurstBehavior>();
	}
	
	private void OnEnable() {
		timeSpentCharging = timeToCharge;
		VeigarAnimationController.instance.PlayChargePrimordialBurstAnimation();
		BPRSoundManager.instance.PlaySound(Constants.instance.VEIGAR_PRIMORDIAL_BURST_SOUND, 0.75f);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		timeSpentCharging -= Time.deltaTime;
		if (timeSpentCharging <= 0) {
			// Disabling itself before enabling the shot matters: the fire component only spawns a
			// missile when it sees this component disabled.
			enabled = false;
			shot.enabled = true;
		}
	}
}
