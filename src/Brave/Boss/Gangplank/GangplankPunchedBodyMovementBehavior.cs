/*
 * Moves the boss after it is punched. It slides along x while its height follows
 * verticalMovementCurve over time, and landing sounds mark four bounces. Time only advances while
 * the animation controller is not paused.
 */
using UnityEngine;

public class GangplankPunchedBodyMovementBehavior : MonoBehaviour
{
	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;
	public float timeToReachZeroSpeed;
	private Transform myTransform;
	private float currentTime;
	private float originalYRelativeToCamera;
	private bool firstBounce;
	private bool secondBounce;
	private bool thirdBounce;
	private bool fourthBounce;
	private float realTime;
	private float actualSpeed;
	
	private void Awake()
	{
		this.myTransform = this.transform;
	}
	
	private void OnEnable()
	{
		this.firstBounce = false;
		this.secondBounce = false;
		this.thirdBounce = false;
		this.fourthBounce = false;
		this.currentTime = 0;
		// The curve value is added to this captured height, so the curve holds offsets, not
		// positions.
		this.originalYRelativeToCamera = myTransform.position.y;
		this.realTime = 0;
		this.actualSpeed = speed;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject e)
	{
		if (!GangplankAnimationController.instance.isPaused)
		{
			this.currentTime += Time.deltaTime;
			this.realTime += Time.deltaTime;
			if (this.realTime >= this.verticalMovementDuration)
			{
				// Mathf.Lerp clamps its factor, so full speed holds until verticalMovementDuration
				// + timeToReachZeroSpeed, then falls to 0 over another timeToReachZeroSpeed.
				// Example: with a duration of 1 and a ramp of 0.5, the factor at 1.75 s is 0.5 and
				// the speed is halved.
				this.actualSpeed = Mathf.Lerp(this.speed, 0, (this.realTime - this.verticalMovementDuration - this.timeToReachZeroSpeed) / this.timeToReachZeroSpeed);
			}
			float newX = this.myTransform.position.x + (this.actualSpeed * Time.deltaTime);
			float percentage = this.currentTime / this.verticalMovementDuration;
			// Each bounce sound plays once per enable, at 0.7, 1, 1.25 and 1.4 of the duration.
			// The first one is the getting-up sound while the boss still has health.
			if (percentage >= 0.7F && !this.firstBounce)
			{
				firstBounce = true;
				if (BossManager.instance.currentManager.currentHealth > 0)
				{
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND);
				}
				else
				{
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8F);
				}
			}
			if (percentage >= 1 && !this.secondBounce)
			{
				secondBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8F);
			}
			if (percentage >= 1.25F && !this.thirdBounce)
			{
				thirdBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8F);
			}
			if (percentage >= 1.4F && !this.fourthBounce)
			{
				fourthBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8F);
			}
			float OGY = originalYRelativeToCamera;
			float cameraOffset = verticalMovementCurve.Evaluate(percentage);
			float newY = OGY + cameraOffset;
			this.myTransform.position = new Vector3(newX, newY, this.myTransform.position.z);
		}
	}
}
