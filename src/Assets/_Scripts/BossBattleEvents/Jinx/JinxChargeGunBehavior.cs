/*
 * Counts down a charge delay while enabled, then hands control to the missile-firing component on
 * the same object. Enabling starts the charging animation and sound and registers a
 * soft-pause-aware update. When the countdown reaches zero or below, that update disables this
 * component and enables the fire component.
 */
using UnityEngine;

public class JinxChargeGunBehavior : MonoBehaviour
{
    //Defines the time she waits before firing her gun
	public float timeToCharge;
	private JinxFireMissileBehavior missile;
	
	private float timeSpentCharging;
	#region initialization
	void Awake()
	{
		missile = GetComponent<JinxFireMissileBehavior>();
	}
	#endregion
	
	#region OnEnable / OnDisable
	void OnEnable()
	{
		// A timeToCharge of zero or less fires on the first update after enabling.
		timeSpentCharging = timeToCharge;
		JinxAnimationController.instance.PlayChargingShotAnimation(true);
		BPRSoundManager.instance.PlaySound(Constants.instance.JINX_STUN_GUN_CHARGE_SOUND);
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }
	#endregion
	#region updates
	void SoftUpdate(GameObject dispatcher)
	{
		timeSpentCharging -= Time.deltaTime;
		if(timeSpentCharging <= 0)
		{
			//fire!
			this.enabled = false;
			// This must follow disabling this component, because the fire component's OnEnable
			// spawns a missile only while charge.enabled is false.
			missile.enabled = true;
		}
	}
	#endregion
}
