/*
 * Counts a charge delay down through the soft-update loop, then hands off to the fire behaviour on
 * the same object. Each enable restarts the countdown from timeToCharge and plays the charge
 * animation and click sound.
 */
using UnityEngine;

public class GangplankChargeParrleyBehavior : MonoBehaviour {

	public float timeToCharge;

	private GangplankFireParrleyBehavior fire;
	private float timeSpentCharging;
    
    void Awake()
    {
		fire = GetComponent<GangplankFireParrleyBehavior>();
    }

	void OnEnable()
	{
		timeSpentCharging = timeToCharge;
		GangplankAnimationController.instance.PlayChargeParrleyAnimation();
        BPRSoundManager.instance.PlaySound(Constants.instance.GANGPLANK_PARRLEY_CLICK_SOUND);
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		timeSpentCharging -= Time.deltaTime;
		
		// Disabling this unregisters the tick, and enabling the fire behaviour starts the shot.
		if(timeSpentCharging <= 0)
		{                
			enabled = false;
			fire.enabled = true;
		}
	}
}
