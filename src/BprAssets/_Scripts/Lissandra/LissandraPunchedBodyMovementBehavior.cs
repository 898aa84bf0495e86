/*
 * Moves a knocked-back body at a fixed horizontal speed. A vertical offset, sampled from an
 * AnimationCurve by elapsed time over verticalMovementDuration, is added to the y stored at
 * enable. Movement and time freeze while the animation controller is paused. At 70% of the
 * duration it plays a getting-up sound if the current boss has health left, or a landing sound if
 * not; at 100% it plays a landing sound. Each sound plays once per enable.
 */
using UnityEngine;

public class LissandraPunchedBodyMovementBehavior : MonoBehaviour {
	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;

	Transform myTransform;
	float currentTime;
	float originalYRelativeToCamera;
	bool firstBounce;
	bool secondBounce;

	void Awake() {
		myTransform = transform;
	}

	void OnEnable() {
		firstBounce = false;
		secondBounce = false;
		currentTime = 0;
		// This stores the world y at enable, and every frame's height is this value plus the curve
		// offset.
		originalYRelativeToCamera = myTransform.position.y;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		if(!LissandraAnimationController.instance.isPaused) {
			currentTime += Time.deltaTime;

			float x = myTransform.position.x + speed * Time.deltaTime;
			// The ratio keeps growing past 1, so the curve is sampled beyond its last key.
			float verticalTimeRatio = currentTime / verticalMovementDuration;
			if(verticalTimeRatio >= 0.7f && !firstBounce) {
				firstBounce = true;
				if(BossManager.instance.currentManager.currentHealth > 0) {
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND, 1f);
				} else {
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
				}
			}
			if(verticalTimeRatio >= 1 && !secondBounce) {
				secondBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}
			float initialHeight = originalYRelativeToCamera;
			float heightOffset = verticalMovementCurve.Evaluate(verticalTimeRatio);
			float y = initialHeight + heightOffset;
			myTransform.position = new Vector3(x, y, myTransform.position.z);
		}
	}
}
