/*
 * Runs the disintegrate attack as a loop of track, charge and fire. The follow component tracks
 * the player for a set time, then charge and fire take over, and the fire component sets
 * ableToPerformShot again so the next cycle starts. After numTimesToShoot cycles it waits
 * timeToWaitAfterShots and hands control back to AnnieBossManager. A stunned player ends it at
 * once.
 */
using UnityEngine;

public class AnnieDisintegrateBehavior : MonoBehaviour {

	public int numTimesToShoot;
	
	public float timeToTrack;
	public float modifier;
	
	[HideInInspector]
	public bool ableToPerformShot;

	public float followSpeed;
	
	public float timeToWaitAfterShots;
	
	private Transform myTransform;
	private Transform playerTransform;
	
	private float modifiedTimeToTrack;
	
	private FollowPlayerBehavior follow;
	private AnnieChargeDisintegrateBehavior charge;
	private StunnedBehavior playerStun;
	
	private int numTimesShot;
	
	private float currentTimeTracked;
	
	private float currentTimeWaiting;
	
	private void Awake() {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		
		follow = GetComponent<FollowPlayerBehavior>();
		charge = GetComponent<AnnieChargeDisintegrateBehavior>();
		
		playerStun = playerTransform.GetComponent<StunnedBehavior>();
	}
	
	private void OnEnable() {
		ableToPerformShot = true;
		
		numTimesShot = 0;
		
		currentTimeTracked = 0f;
		currentTimeWaiting = 0f;
		
		// modifier shortens tracking and speeds up following; e.g. timeToTrack 2 with modifier
		// 0.25 gives 1.5 seconds of tracking at 1.25 times followSpeed.
		modifiedTimeToTrack = timeToTrack * (1f - modifier);
		follow.ySpeed = followSpeed * (1 + modifier);
		
		follow.enabled = false;
		charge.enabled = false;
		
		if(myTransform.position.x > playerTransform.position.x) {
			AnnieAnimationController.instance.PlayTurnHeadAnimation();
		}
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		if(AnnieAnimationController.instance != null) {
			AnnieAnimationController.instance.PlayRunningAnimation(true, false);
		}
		if(follow != null) {
			follow.enabled = false;
		}
		if(charge != null) {
			charge.enabled = false;
		}
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		if(ableToPerformShot) {
			if(!follow.enabled) {
				// Counts each cycle as it starts: with numTimesToShoot 2 the counter reads 1 and 2
				// for the two shots, then 3, which starts the wait.
				numTimesShot++;
				
				if(numTimesShot > numTimesToShoot) {
					currentTimeWaiting += Time.deltaTime;
					
					if(currentTimeWaiting >= timeToWaitAfterShots) {
						AnnieBossManager.instance.SetNewAction();
						this.enabled = false;
					}
				}
				else {
					follow.enabled = true;
				
					currentTimeTracked = 0f;
				}
			}
			else if(follow.enabled) {
				currentTimeTracked += Time.deltaTime;
			
				if(currentTimeTracked >= modifiedTimeToTrack) {
					follow.enabled = false;
					charge.enabled = true;
				
					ableToPerformShot = false;
				}
			}
		}
		
		// Checked every frame, even mid-charge, so stunning the player cuts the attack short.
		if(playerStun.enabled) {
			AnnieBossManager.instance.SetNewAction();
			this.enabled = false;
		}
	}
	
}
