/*
 * Runs the parrley attack loop. While a shot is allowed, it turns on FollowPlayerBehavior to track
 * the player for a set time, then stops tracking and turns on the charge behaviour, which turns on
 * the fire behaviour, which allows a shot again. After numTimesToShoot shots it waits, disables
 * itself and may turn itself back on later.
 */
using UnityEngine;

public class GangplankParrleyBehavior : MonoBehaviour {

	public int numTimesToShoot;
	public float timeToTrack;
	public float followSpeed;
	public float timeToWaitAfterShots;
	[HideInInspector]
	public bool ableToPerformShot;
	public float modifier;

	private float modifiedTimeToTrack;
	private FollowPlayerBehavior follow;
	private GangplankChargeParrleyBehavior charge;
	private int numTimesShot;
	private float currentTimeTracked;
	private float currentTimeWaiting;
	public bool hasPlayedClickSoundThisPhase;
    
    void Awake()
    {
        follow = GetComponent<FollowPlayerBehavior>();
		charge = GetComponent<GangplankChargeParrleyBehavior>();
    }

	void OnEnable()
	{
		ableToPerformShot = true;
		numTimesShot = 0;
		currentTimeTracked = 0;
		currentTimeWaiting = 0;
		// modifier shortens tracking and speeds up following: timeToTrack 2 with modifier 0.25
		// gives 1.5 seconds of tracking at 1.25 times followSpeed.
		modifiedTimeToTrack = timeToTrack * (1 - modifier);
		follow.ySpeed = followSpeed * (1 + modifier);
		follow.enabled = false;
		charge.enabled = false;
		GangplankAnimationController.instance.PlayChargeParrleyAnimation();
		if(!hasPlayedClickSoundThisPhase)
		{
			hasPlayedClickSoundThisPhase = true;
		}
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if(follow != null)
		{
			follow.enabled = false;
		}
		
		if(charge != null)
		{
			charge.enabled = false;
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if(ableToPerformShot)
		{
			if(!follow.enabled)
			{
				// With numTimesToShoot 3, counts 1 to 3 each start a tracking pass. On the fourth
				// pass 4 > 3 starts the wait, and the count keeps rising every frame while
				// waiting.
				numTimesShot++;
				if(numTimesShot > numTimesToShoot)
				{
					currentTimeWaiting += Time.deltaTime;
					
					if(currentTimeWaiting >= timeToWaitAfterShots)
					{
						if(GangplankAnimationController.instance != null)
						{
							GangplankAnimationController.instance.PlayRunningAnimation(false);
						}
						
						// Reenable runs half a second later and restarts the loop only if the boss
						// is not being hit and the current phase still lists Parrley.
						enabled = false;
						Invoke("Reenable", 0.5f);
					}
				}
				else
				{
					follow.enabled = true;
					currentTimeTracked = 0;
				}
			}
			else if(follow.enabled)
			{
				currentTimeTracked += Time.deltaTime;
				if (currentTimeTracked >= modifiedTimeToTrack)
				{
					follow.enabled = false;
					charge.enabled = true;
					// This stays false until the fire behaviour's OnDisable sets it back, so the
					// loop is held during charge and fire.
					ableToPerformShot = false;
				}
			}
		}
	}

	private void Reenable()
	{
		if(!GangplankBossManager.instance.isBeingHit && GangplankBossManager.instance.CurrentPhaseContains(Enums.GangplankActions.Parrley))
		{
			enabled = true;
		}
	}
}
