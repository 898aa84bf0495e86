/*
 * Charges, enables LissandraFireClawBehavior, then waits before requesting a new boss action and
 * disabling itself. Both waits shrink by a modifier: charge = timeToCharge × (1 − chargeModifier),
 * and the post-fire wait = (1.8 + fire.timeToFireAfterWarning) × (1 − waitModifier). Example:
 * timeToCharge 2 with chargeModifier 0.25 gives 1.5 s.
 */
using UnityEngine;

public class LissandraClawBehavior : MonoBehaviour {

	public float timeToCharge;
	public float timeToWaitAfterShot;

	[HideInInspector]
	public float chargeModifier;
	[HideInInspector]
	public float waitModifier;

	float modifiedTimeToCharge;
	float modifiedTimeToWait;

	LissandraFireClawBehavior fire;

	float currentTime;
	bool hasFired;

	void Awake() {
		fire = GetComponent<LissandraFireClawBehavior>();
	}

	void OnEnable() {
		// These values are recomputed on every enable, so modifiers set before enabling take
		// effect. A modifier of 1 or more makes its wait end on the first tick.
		float totalModifiedWaitTime = (1.8f + fire.timeToFireAfterWarning);

		modifiedTimeToCharge = timeToCharge * (1 - chargeModifier);
		modifiedTimeToWait = (totalModifiedWaitTime) * (1 - waitModifier);

		fire.enabled = false;
	
		currentTime = 0;
		hasFired = false;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

		if(LissandraAnimationController.instance != null) {
			LissandraAnimationController.instance.PlayRunningAnimation();
		}

		if(fire != null) {
			fire.enabled = false;
		}
	}

	void SoftUpdate(GameObject dispatcher) {
		currentTime += Time.deltaTime;

		if(!hasFired) {
			if(currentTime >= modifiedTimeToCharge) {
				currentTime = 0;
				hasFired = true;
				
				fire.enabled = true;
			}
		} else {
			if(currentTime >= modifiedTimeToWait) {
				LissandraBossManager.instance.SetNewAction();
				this.enabled = false;
			}
		}
	}
}
