/*
 * Moves the tossed boss along x at a constant speed. Its height is the height it had when enabled
 * plus verticalMovementCurve, evaluated at the fraction of verticalMovementDuration elapsed.
 * Movement stops while the animation controller is paused.
 */
using UnityEngine;

public class GangplankTossedBodyMovementBehavior : MonoBehaviour
{
	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;
	private Transform myTransform;
	private float currentTime;
	private float originalYRelativeToCamera;
	
	private void Awake()
	{
		this.myTransform = this.transform;
	}
	
	private void OnEnable()
	{
		this.currentTime = 0;
		originalYRelativeToCamera = myTransform.position.y;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject e)
	{
		if (!GangplankAnimationController.instance.isPaused)
		{
			this.currentTime += Time.deltaTime;
			float newX = this.myTransform.position.x + (this.speed * Time.deltaTime);
			// The fraction keeps growing past 1, so the curve's behaviour after its last key
			// decides the height from then on.
			float percentage = this.currentTime / verticalMovementDuration;
			float OGY = originalYRelativeToCamera;
			float cameraOffset = verticalMovementCurve.Evaluate(percentage);
			float newY = OGY + cameraOffset;
			this.myTransform.position = new Vector3(newX, newY, this.myTransform.position.z);
		}
	}
}
