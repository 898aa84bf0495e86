using UnityEngine;

//	Lulu's Whimsy: while enabled the player is a cupcake (his animations play their cupcake versions and he cannot grab),
//	until timeToWearOff has passed.
public class WhimsyTransformBehavior : MonoBehaviour
{
	public float timeToWearOff;

	private float currentTime;

	private StunnedBehavior stunned;

	private void Awake()
	{
		stunned = GetComponent<StunnedBehavior>();
	}

	private void OnEnable()
	{
		currentTime = 0f;
		PlayCurrentAnimation();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (PlayerAnimationController.instance != null)
		{
			PlayCurrentAnimation();
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		if (currentTime >= timeToWearOff)
		{
			base.enabled = false;
		}
	}

	private void PlayCurrentAnimation()
	{
		if (stunned.enabled)
		{
			PlayerAnimationController.instance.PlayStunnedAnimation(false);
		}
		else
		{
			PlayerAnimationController.instance.PlayRunningAnimation(false);
		}
	}
}
