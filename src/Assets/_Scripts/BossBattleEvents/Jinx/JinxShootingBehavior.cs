/*
 * Runs Jinx's shooting loop together with the follow and charge components. She tracks the player
 * vertically for a set time, then the charge component is enabled. Charging leads to firing, and
 * disabling the fire component sets ableToPerformShot back to true. Each time tracking is off and
 * a shot is allowed, the shot count rises. Once it passes numTimesToShoot, she waits
 * timeToWaitAfterShots, then asks the boss manager for a new action and disables.
 */
using UnityEngine;

public class JinxShootingBehavior : MonoBehaviour
{
    public int numTimesToShoot;
	public float timeToTrack;
	public float followSpeed;
	public float timeToWaitAfterShots;
	
	[HideInInspector]
	public bool ableToPerformShot;
    public float modifier;
    private float modifiedTimeToTrack;
	
	private FollowPlayerBehavior follow;
	private JinxChargeGunBehavior charge;
	private int numTimesShot;
	
	private float currentTimeTracked;
	private float currentTimeWaiting;
	#region initializations
	void Awake()
	{
		follow = GetComponent<FollowPlayerBehavior>();
		charge = GetComponent<JinxChargeGunBehavior>();
	}
	#endregion
    #region OnEnable / OnDisable
	void OnEnable()
	{
		ableToPerformShot = true;
		numTimesShot = 0;
		currentTimeTracked = 0;
		currentTimeWaiting = 0;
        // The modifier shortens tracking and speeds up following. For example, modifier 0.2 with
        // timeToTrack 1.5 gives 1.2 s, and followSpeed 2 gives ySpeed 2.4.
        modifiedTimeToTrack = timeToTrack * (1 - modifier);
        follow.ySpeed = followSpeed * (1 + modifier);
		follow.enabled = false;
		charge.enabled = false;
		JinxAnimationController.instance.PlayChargingShotAnimation(false);
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if(follow != null) {follow.enabled = false;}
		if(charge != null) {charge.enabled = false;}
	}
	#endregion
	
	#region updates
    void SoftUpdate(GameObject dispatcher)
	{
		if(ableToPerformShot)
		{
			//track the player until she has performed the designated number of shots
			if(!follow.enabled)
			{
				// With numTimesToShoot 3, counts 1 to 3 each start a tracking run and count 4
				// begins the wait. During the wait the count keeps rising every frame, but only
				// the comparison matters.
				numTimesShot++;
				if(numTimesShot > numTimesToShoot)
				{
					currentTimeWaiting += Time.deltaTime;
					if(currentTimeWaiting >= timeToWaitAfterShots)
					{
						if(JinxAnimationController.instance != null) {JinxAnimationController.instance.PlayRunningAnimation(false);}
						JinxBossManager.instance.SetNewAction();
						this.enabled = false;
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
					
				if(currentTimeTracked >= modifiedTimeToTrack)
				{
					//once we have tracked long enough, stop tracking
					follow.enabled = false;
					charge.enabled = true;
					// Clearing the flag pauses this loop until the fire component's OnDisable sets
					// it true again.
					ableToPerformShot = false;
				}
			}
		}
	}
	#endregion
}
