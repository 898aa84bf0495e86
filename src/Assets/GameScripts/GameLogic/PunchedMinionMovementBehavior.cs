/*
 * Flies a punched object in an arc and then bounces it, driven by the soft update. OnEnable
 * records the start height and computes the arc peak and a stretched down duration from
 * verticalDestinationOffset. It takes its target height from the current boss, or from a point 2.5
 * units to the left when there is no boss, and can slow global time. SoftUpdate runs up to three
 * phases in order: a real-time pause while time is slowed, an optional initial delay, then
 * movement. During movement x advances at a constant speed while y follows the up curve, the down
 * curve and finally the bounce curve. StartBounce jumps straight to the bounce phase.
 */
using UnityEngine;

public class PunchedMinionMovementBehavior : MonoBehaviour {
	
	public float initialDelay;
	
	public float speed;
	
	public AnimationCurve arcUpCurve;
	public AnimationCurve arcDownCurve;
	public AnimationCurve bounceCurve;
	
	public float upMovementDuration;
	public float downMovementDuration;
	public float bounceDuration;
	
	[HideInInspector]public float currentTime;
	
	[HideInInspector]public bool shouldSlowTime;
	
	public float timeToStayPausedOnSlowDown;
	
	public float verticalDestinationOffset;
	
	private bool hasFinishedPausing;
	
	private Transform myTransform;
	
	private Vector3 targetPosition;
	
	private float originalYRelativeToCamera;
	private float arcUpDestinationY;
	private float startBounceY;
	public bool hasStartedBounce;
	
	private bool hasDoneInitialDelay;
	
	private tk2dSpriteAnimator animator;
	
	private float practicalSpeed;
	
	private float practicalDownMovementDuration;
	
	void Awake() {
		
		// cache component references
		myTransform = transform;
		// A child named "sprite" supplies the animator if it exists; otherwise the animator is
		// taken from this object.
		animator = myTransform.Find("sprite") != null ? myTransform.Find("sprite").GetComponent<tk2dSpriteAnimator>() : GetComponent<tk2dSpriteAnimator>();

	}
	
	void OnEnable() {
		
		// init vars
		currentTime = 0.0f;
		
		originalYRelativeToCamera = myTransform.position.y;
		startBounceY = 0.0f;
		hasStartedBounce = false;
		// An offset of 0.2 gives a peak of 1.5 and adds 0.2 s to the down movement.
		arcUpDestinationY = 1.3f + verticalDestinationOffset;
		practicalDownMovementDuration = downMovementDuration + verticalDestinationOffset * 1.0f;
		float totalDistance = speed * (upMovementDuration + downMovementDuration);
		// The speed is rescaled so the total horizontal distance stays at speed × (up + down). For
		// speed 4, up 0.5, down 0.5 and offset 0.5: distance 4 over 1.5 s gives 2.67.
		practicalSpeed = totalDistance / (upMovementDuration + practicalDownMovementDuration);
		
		targetPosition = BossManager.instance.currentBoss != Enums.BossType.None ?
			BossManager.instance.currentBossObject.transform.position :
			new Vector3(myTransform.position.x - 2.5f, myTransform.position.y, myTransform.position.z);
		
		if (shouldSlowTime) {
			// Global time drops to a fifth of the game time scale.
			Time.timeScale = GameManager.instance.gameTimeScale * 0.2f; 
		}
		
		if (animator != null) {
			animator.PlayFromFrame("punched", 0);
		}
		
		hasDoneInitialDelay = false;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

	}
	
	void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }
	
	
	private void SoftUpdate(GameObject dispatcher) {
		
		if (shouldSlowTime && !hasFinishedPausing) {
			
			// Dividing by timeScale turns scaled time back into real time, so at timeScale 0.2 a
			// deltaTime of 0.004 adds 0.02 and the pause lasts timeToStayPausedOnSlowDown real
			// seconds.
			currentTime += Time.deltaTime / Time.timeScale;
			if (currentTime >= timeToStayPausedOnSlowDown) {
				hasFinishedPausing = true;
				currentTime = 0.0f;
			}
			
		} else if (!hasDoneInitialDelay && initialDelay > 0.0f) {
			
			// This phase is skipped entirely when initialDelay is zero or less.
			currentTime += Time.deltaTime;
			if (currentTime >= initialDelay) {
				hasDoneInitialDelay = true;
				currentTime = 0.0f;
			}
			
		} else {
			
			currentTime += Time.deltaTime;
			
			// movement and position calculation
			
			float x = myTransform.position.x + practicalSpeed * Time.deltaTime;
			float y = 0.0f;
			
			if (currentTime <= upMovementDuration) { // moving up in the arc
				float linearInterpolationFactor = currentTime / upMovementDuration;
				float start = originalYRelativeToCamera;
				float progressOfThisSegment = arcUpCurve.Evaluate(linearInterpolationFactor);
				y = (arcUpDestinationY - start) * progressOfThisSegment + start;
			} else if (currentTime <= upMovementDuration + practicalDownMovementDuration) { // moving down in the arc
				float linearInterpolationFactor = (currentTime - upMovementDuration) / practicalDownMovementDuration;
				// The result is the peak when the curve returns 1 and 0.1 below the target's y
				// when it returns 0, so arcDownCurve has to fall from 1 toward 0 for the object to
				// descend.
				float start = targetPosition.y - 0.1f;
				float progressOfThisSegment = arcDownCurve.Evaluate(linearInterpolationFactor);
				y = (arcUpDestinationY - start) * progressOfThisSegment + start;
			} else { // no vertical movement
				if (!hasStartedBounce) {
					// The landing height is captured once and serves as the base for every bounce
					// frame.
					startBounceY = myTransform.position.y;
					hasStartedBounce = true;
					if (animator != null && !myTransform.name.Contains("PoroSuit")) { // hide PoroSuit bouncing
						animator.PlayFromFrame("bounced", 0);
					}
				}
                float linearInterpolationFactor = (currentTime - upMovementDuration - practicalDownMovementDuration) / bounceDuration;
                float startY = startBounceY;
                // The bounce rises at most 0.25 above the landing height, scaled by bounceCurve.
                float arcUpY = startY + 0.25f;
                float progressOfThisSegment = bounceCurve.Evaluate(linearInterpolationFactor);
                y = (arcUpY - startY) * progressOfThisSegment + startY;
			}
			
			// apply movement and position
			myTransform.position = new Vector3(x, y, Mathf.Min(-0.5f, myTransform.position.z));
			
		}
		
	}
	
	public void StartBounce() {
		
		// Setting the time to the start of the bounce phase makes the next movement update go
		// straight to bouncing.
		currentTime = upMovementDuration + practicalDownMovementDuration;
		if (!hasStartedBounce) {
			startBounceY = myTransform.position.y;
			hasStartedBounce = true;
			if (animator != null && !myTransform.name.Contains("PoroSuit")) { // hide PoroSuit bouncing
				animator.PlayFromFrame("bounced", 0);
			}
		}
		
	}
	
}
