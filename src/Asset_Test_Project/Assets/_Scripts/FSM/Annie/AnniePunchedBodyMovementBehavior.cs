/*
 * Moves Annie sideways at a constant speed while her height follows verticalMovementCurve from the
 * Y she had when enabled. Time is measured against verticalMovementDuration, and the movement
 * freezes while the animation controller is paused.
 */
using UnityEngine;

public class AnniePunchedBodyMovementBehavior : MonoBehaviour {
	
	public float speed;
	
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;
	
	private Transform myTransform;
	
	private float currentTime;
	
	private float originalYRelativeToCamera;
	
	private bool firstBounce;
	private bool secondBounce;
	
	private void Awake() {
		myTransform = transform;
	}
	
	private void OnEnable() {
		firstBounce = false;
		secondBounce = false;
		
		currentTime = 0f;

		originalYRelativeToCamera = myTransform.position.y;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate (GameObject dispatcher) {
		if(!AnnieAnimationController.instance.isPaused) {
			currentTime += Time.deltaTime;
		
			// X advances by speed per second from the current position, so the sign of speed sets
			// the direction.
			float destinationX = myTransform.position.x + speed * Time.deltaTime;
			
			float verticalMovementPercentage = currentTime / verticalMovementDuration;
			
			// At 70% of the duration, plays a getting-up sound if the boss still has health or a
			// landing sound if not. Each sound plays once per enable.
			if(verticalMovementPercentage >= 0.7f && !firstBounce) {
				firstBounce = true;
				
				if(BossManager.instance.currentManager.currentHealth > 0) {
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND, 1f);
				}
				else {
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
				}
			}
			
			if(verticalMovementPercentage >= 1f && !secondBounce) {
				secondBounce = true;
				
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}
			
			float originalY = originalYRelativeToCamera;
			
			float yOffset = verticalMovementCurve.Evaluate(verticalMovementPercentage);
			
			float destinationY = originalY + yOffset;
			
			myTransform.position = new Vector3(destinationX, destinationY, myTransform.position.z);
		}
	}
	
}
