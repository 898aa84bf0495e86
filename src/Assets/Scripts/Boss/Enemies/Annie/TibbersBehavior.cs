using UnityEngine;

/// <summary>
/// After a start delay, repeats track-then-charge with no limit on the number of charges.
/// </summary>
public class TibbersBehavior : MonoBehaviour {
	public float timeToTrack;				/// How long Tibbers will track the Player for before charging at them
	public float followSpeed;			/// Tibbers' vertical tracking speed when he is tracking the Player.
	public float timeToWaitBeforeStarting;	/// How long to wait before tracking the player for the first time.
	public float timeToWaitAfterAttacks;	/// How long to wait after the final attack has happened.
	[HideInInspector] public bool ableToPerformCharge;	/// Whether or not Tibbers can track the player before charging at them.
	
	public float modifier;
	private float modifiedTimeToTrack;
	
	private FollowPlayerBehavior follow;	/// A reference to Tibbers' player tracking behavior.
	private TibbersChargeAttackBehavior charge;	/// A reference to the TibbersChargeAttack behavior.
	
	private float currentTimeTracked;			/// How much time Tibbers has tracked the Player for.
	private float currentTimeWaiting;	/// How much longer for Tibbers to wait after charging.
	
	private bool hasStarted;				/// Whether or not the waiting period at the beginning has ended.
	
	/// <summary>
	/// Initializes references.
	/// </summary>
	private void Awake() {
		follow = GetComponent<FollowPlayerBehavior>();
		charge = GetComponent<TibbersChargeAttackBehavior>();
	}
	
	/// <summary>
	/// Initializes and prepares default values.
	/// </summary>
	private void OnEnable() {
		ableToPerformCharge = true;
		
		currentTimeTracked = 0.0f;
		currentTimeWaiting = 0.0f;
		
		hasStarted = false;
		
		// modifier shortens tracking and speeds up following. E.g. modifier 0.2 with timeToTrack
		// 1.5 gives 1.2s, and followSpeed 2 gives 2.4. A modifier of 1 or more makes the track
		// time zero or less.
		modifiedTimeToTrack = timeToTrack * (1 - modifier);
		
		follow.ySpeed = followSpeed * (1 + modifier);
		follow.enabled = false;
		charge.enabled = false;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	/// <summary>
	/// Handles resetting the object after it is moved away from the active list.
	/// </summary>
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		if (follow != null) {
			follow.enabled = false;
		}
		if (charge != null) {
			charge.enabled = false;
		}
		if (TibbersAnimationController.instance != null) {
			// Guarded because the controller may already be gone when this is disabled at
			// teardown.
			TibbersAnimationController.instance.PlayRunningBigAnimation();
		}
	}
	
	/// <summary>
	/// Called every soft update.
	/// </summary>
	/// <param name="dispatcher">A reference to the object that initiated this update, if any.</param>
	private void SoftUpdate(GameObject dispatcher) {
		if (!hasStarted) {
			currentTimeWaiting += Time.deltaTime;
			
			if (currentTimeWaiting >= timeToWaitBeforeStarting) {
				hasStarted = true;
				currentTimeWaiting = 0;
			}
		}
		else {
			if (ableToPerformCharge) {
				if (!follow.enabled) {
					follow.enabled = true;
					currentTimeTracked = 0;
				}
				else if (follow.enabled) {
					currentTimeTracked += Time.deltaTime;
					
					if (currentTimeTracked >= modifiedTimeToTrack) {
						follow.enabled = false;
						// TibbersChargeAttackBehavior sets ableToPerformCharge back to true once
						// its return finishes.
						charge.enabled = true;
						ableToPerformCharge = false;
					}
				}
			}
		}
	}
}
