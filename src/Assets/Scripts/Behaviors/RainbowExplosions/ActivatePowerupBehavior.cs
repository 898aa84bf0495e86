/*
 * Eases Time.timeScale from 1 toward destinationTimeScale along timeScaleCurve over
 * timeToReachDestinationScale, multiplied by the game's base time scale. Enabling it plays the
 * slowdown sound. It disables itself at the target, and disabling snaps the time scale to the
 * target and restores the inspector duration.
 */
using UnityEngine;

public class ActivatePowerupBehavior : MonoBehaviour {

	public float destinationTimeScale;
	public float timeToReachDestinationScale;
	public AnimationCurve timeScaleCurve;
	float currentTime;
	float defaultTimeToReachDestinationScale;

	void Awake() {
		this.defaultTimeToReachDestinationScale = this.timeToReachDestinationScale;
	}

	void OnEnable() {
		this.currentTime = 0;
		BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_POWERUP_SLOW_SOUND);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		this.timeToReachDestinationScale = this.defaultTimeToReachDestinationScale;
		// The time scale is only set when a GameManager instance still exists.
		if (GameManager.instance != null) {
			Time.timeScale = this.destinationTimeScale * GameManager.instance.gameTimeScale;
		}
	}

	void SoftUpdate(GameObject dispatcher) {
		this.currentTime += Time.deltaTime;
		float originalTimeScale = 1;
		float destinationTimeScale = this.destinationTimeScale;
		float percentage = this.currentTime / this.timeToReachDestinationScale;

		float curveValue = this.timeScaleCurve.Evaluate(percentage);
		float newTimeScale = ((destinationTimeScale - originalTimeScale) * curveValue + originalTimeScale) * GameManager.instance.gameTimeScale;
		// Taking the minimum means this never raises the time scale. For example, a target of 0.2
		// with a curve value of 0.5 and a base of 1 gives 0.6.
		Time.timeScale = Mathf.Min(Time.timeScale, newTimeScale);
		if (Time.timeScale <= this.destinationTimeScale * GameManager.instance.gameTimeScale) {
			this.enabled = false;
		}
	}
}
