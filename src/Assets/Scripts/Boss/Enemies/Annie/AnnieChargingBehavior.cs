using UnityEngine;

/// <summary>
/// Runs two track-then-charge cycles. It then waits for Annie's movement to stop plus
/// timeToWaitAfterCharges, and signals the molten shield phase to end.
/// </summary>
public class AnnieChargingBehavior : MonoBehaviour {
	public float timeToTrack;			// How long Annie will track the Player for before charging at them
	public float followSpeed;			// Annie's vertical tracking speed when she is tracking the Player.
	public float timeToWaitAfterCharges;	// How long Annie waits after she has charged at the player.
	[HideInInspector] public bool ableToPerformCharge;	// Whether or not Annie can track the player before charging at them.
	
	private FollowPlayerBehavior follow;	// A reference to Annie's player tracking behavior.
	private AnnieChargeBehavior charge;	// A reference to the AnnieCharging behavior.
	private AnnieMoveTowardsPlayerBehavior movement;	// A reference to Annie's movement behavior.
	private AnnieMoltenShieldChargeBehavior moltenShield;
	
	private int numTimesCharged;			// How many times Annie has charged after her shield has turned on.
	
	private float currentTimeTracked;			// How much time Annie has tracked the Player for.
	private float currentTimeWaiting;	// How much longer Annie has waited after charging.
	
	/// <summary>
	/// Initializes references.
	/// </summary>
	private void Awake() {
		follow = GetComponent<FollowPlayerBehavior>();
		charge = GetComponent<AnnieChargeBehavior>();
		movement = GetComponent<AnnieMoveTowardsPlayerBehavior>();
		moltenShield = GetComponent<AnnieMoltenShieldChargeBehavior>();
	}
	
	/// <summary>
	/// Initializes and prepares default values.
	/// </summary>
	private void OnEnable() {
		ableToPerformCharge = true;
		numTimesCharged = 0;
		
		currentTimeTracked = 0.0f;
		currentTimeWaiting = 0.0f;
		
		follow.ySpeed = followSpeed;
		follow.enabled = false;
		// AnnieChargeBehavior must stay off until tracking finishes and enables it.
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
	}
	
	/// <summary>
	/// Called every soft update.
	/// </summary>
	/// <param name="dispatcher">A reference to the object that initiated this update, if any.</param>
	private void SoftUpdate(GameObject dispatcher) {
		if (ableToPerformCharge) {
			if (!follow.enabled) {
				// This increments on every soft update once past two, because follow stays off in
				// that branch. Only the "> 2" test reads it.
				++numTimesCharged;
				
				// The first two passes start tracking. The third means two charges have completed.
				if (numTimesCharged > 2) {
					if (!movement.isMoving) {
						currentTimeWaiting += Time.deltaTime;
						
						if (currentTimeWaiting >= timeToWaitAfterCharges) {
							moltenShield.isReadyToEnd = true;
							enabled = false;
						}
					}
				}
				else {
					follow.enabled = true;
					currentTimeTracked = 0;
				}
			}
			else if (follow.enabled) {
				currentTimeTracked += Time.deltaTime;
				
				if (currentTimeTracked >= timeToTrack) {
					follow.enabled = false;
					// AnnieChargeBehavior sets ableToPerformCharge back to true when it hands
					// control back.
					charge.enabled = true;
					ableToPerformCharge = false;
				}
			}
		}
	}
}
