/*
 * Moves a tossed object sideways at speed × horizontalOffsetFactor per second. Its height is the
 * start height plus verticalMovementCurve, evaluated at elapsed time over
 * verticalMovementDuration. OnEnable resets the timer, records the start height and plays
 * "tossed".
 */
using UnityEngine;

public class TossedMinionMovementBehavior : MonoBehaviour {
	
	public float horizontalOffsetFactor;
	
	public float speed;
	
	public AnimationCurve verticalMovementCurve;
	
	public float verticalMovementDuration;
	
	private Transform myTransform;
	
	private float currentTime;
	
	private float originalYRelativeToCamera;
	
	private tk2dSpriteAnimator animator;
	
	void Awake() {
		
		// cache component references
		myTransform = transform;
		animator = myTransform.Find("sprite") != null ? myTransform.Find("sprite").GetComponent<tk2dSpriteAnimator>() : GetComponent<tk2dSpriteAnimator>();
		
	}
	
	void OnEnable() {
		
		// init vars
		currentTime = 0.0f;
		
		originalYRelativeToCamera = myTransform.position.y;
		
		// manage animation, if there is one
		if (animator != null) {
			animator.PlayFromFrame("tossed", 0);
		}

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

    }
	
	void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }
	
	
	private void SoftUpdate(GameObject dispatcher) {
		
		currentTime += Time.deltaTime;
		
		// movement and position calculation
		
		float x = myTransform.position.x + speed * horizontalOffsetFactor * Time.deltaTime;
		
		// With a duration of 0.5 s, the factor is 0.5 at 0.25 s; it keeps growing past 1, and the
		// curve's wrap mode then decides the value.
		float linearInterpolationFactor = currentTime / verticalMovementDuration;
		float start = originalYRelativeToCamera;
		float progress = verticalMovementCurve.Evaluate(linearInterpolationFactor);
		// Curve values are offsets added to the start height, not absolute positions.
		float y = start + progress;
		
		// apply movement and position
		myTransform.position = new Vector3(x, y, myTransform.position.z);
		
	}
	
}
