/*
 * Drives the Baron's acid attack as a loop of track, charge and fire steps. This behaviour lets
 * FollowPlayerBehavior chase the player for a set time, then hands over to
 * BaronNasherPrepAcidBehavior. That behaviour enables BaronNasherFireAcidBehavior, whose OnDisable
 * sets ableToPerformShot back to true so the next cycle can start. After numTimesToShoot cycles
 * and a final wait, it asks the boss manager for a new action and disables itself.
 */
using UnityEngine;

public class BaronNasherAcidBehavior : MonoBehaviour
{
	public int numTimesToShoot;
	public float timeToTrack;
	public float followSpeed;
	public float timeToWaitAfterShots;
	[HideInInspector] public bool ableToPerformShot;
	public float modifier;
	private float modifiedTimeToTrack;

	private FollowPlayerBehavior follow;
	private BaronNasherPrepAcidBehavior prep;
	
	private int numTimesShot;
	private float currentTimeTracked;
	private float currentTimeWaiting;
	
	private void Awake()
	{
		follow = GetComponent<FollowPlayerBehavior>();
		prep = GetComponent<BaronNasherPrepAcidBehavior>();
	}

	private void OnEnable()
	{
		ableToPerformShot = true;
		numTimesShot = 0;
		currentTimeTracked = 0;
		currentTimeWaiting = 0;

		// Both values are scaled by modifier, e.g. timeToTrack 2, followSpeed 4, modifier 0.25
		// gives 1.5 seconds of tracking at ySpeed 5.
		modifiedTimeToTrack = timeToTrack * (1f - modifier);
		follow.ySpeed = followSpeed * (1f + modifier);
		// Follow and prep start off; the first SoftUpdate sees follow disabled and starts cycle
		// one.
		follow.enabled = false;
		prep.enabled = false;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if(BaronNasherAnimationController.instance != null)
		{
			BaronNasherAnimationController.instance.PlayRunningAnimation(false, 1f);
		}

		if(follow != null)
		{
			follow.enabled = false;
		}

		if(prep != null)
		{
			prep.enabled = false;
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if(ableToPerformShot)
		{
			if(!follow.enabled)
			{
				// Counts cycles as they start. With numTimesToShoot 3, the fourth check reaches 4
				// > 3, so exactly three cycles run before waiting.
				numTimesShot++;
				if(numTimesShot > numTimesToShoot)
				{
					currentTimeWaiting += Time.deltaTime;
					if(currentTimeWaiting >= timeToWaitAfterShots)
					{
						BaronNasherBossManager.instance.SetNewAction();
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
				// When tracking ends, ableToPerformShot goes false so this method idles until the
				// fire step re-arms it.
				if(currentTimeTracked >= modifiedTimeToTrack)
				{
					follow.enabled = false;
					prep.enabled = true;
					ableToPerformShot = false;
				}
			}
		}
	}
}
