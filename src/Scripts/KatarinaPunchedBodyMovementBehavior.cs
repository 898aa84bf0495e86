/*
 * Carries a punched body to the right while its y follows verticalMovementCurve as an offset from
 * the y recorded on enable. The horizontal speed holds at full and then ramps down to zero once
 * the vertical arc is over. Four one-shot flags each play a sound as normalized time crosses 0.7,
 * 1.0, 1.25 and 1.4. The first of these picks a getting-up or a landing sound depending on the
 * boss's current health. No timer advances while KatarinaAnimationController reports paused, and
 * the body runs in the early soft update phase.
 */
using UnityEngine;

public class KatarinaPunchedBodyMovementBehavior : MonoBehaviour {

	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;
	public float timeToReachZeroSpeed;

	private Transform myTransform;

	/// <summary>
	/// currentTime and realTime both start at zero and gain the same delta each tick, so they
	/// always hold equal values.
	/// </summary>
	private float currentTime;
	private float originalYRelativeToCamera;

	private bool firstBounce;
	private bool secondBounce;
	private bool thirdBounce;
	private bool fourthBounce;

	private float realTime;
	private float actualSpeed;

	// Use this for initialization
	void Awake () {
		myTransform = transform;
	}

	void OnEnable() {
		firstBounce = false;
		secondBounce = false;
		thirdBounce = false;
		fourthBounce = false;
		currentTime = 0;
		originalYRelativeToCamera = myTransform.position.y;
		realTime = 0;
		actualSpeed = speed;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		if(!KatarinaAnimationController.instance.isPaused) {
			currentTime += Time.deltaTime;
			realTime += Time.deltaTime;

			// X position
			if(realTime >= verticalMovementDuration) {
				// Lerp clamps its third argument to 0..1, and the argument stays negative until
				// realTime reaches verticalMovementDuration + timeToReachZeroSpeed. Example:
				// duration 1 and ramp 0.5 give half speed at 1.75 and zero from 2.0 on.
				actualSpeed = Mathf.Lerp(speed, 0, (realTime - verticalMovementDuration - timeToReachZeroSpeed) / timeToReachZeroSpeed);
			}
			
			float newX = myTransform.position.x + actualSpeed * Time.deltaTime;
			
			// Y position
			float normalizedTime = currentTime / verticalMovementDuration;

			// Each flag keeps its sound from repeating on later ticks, because a passed threshold
			// stays passed.
			if(normalizedTime >= 0.7f && !firstBounce) {
				firstBounce = true;
				if(BossManager.instance.currentManager.currentHealth > 0) {
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND);
				} else {
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
				}
			}

			if(normalizedTime >= 1.0f && !secondBounce) {
				secondBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}

			if(normalizedTime >= 1.25f && !thirdBounce) {
				thirdBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}

			if(normalizedTime >= 1.4f && !fourthBounce) {
				fourthBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}

			float originalY = originalYRelativeToCamera;
			// normalizedTime keeps growing past 1. After that point, y depends on how the curve
			// evaluates beyond its last key.
			float yOffset = verticalMovementCurve.Evaluate(normalizedTime);
			float newY = originalY + yOffset;
			
			myTransform.position = new Vector3(newX, newY, myTransform.position.z);
		}
	}
}
