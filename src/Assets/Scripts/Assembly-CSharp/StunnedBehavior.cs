using UnityEngine;

//	Stuns the player while enabled: he stumbles and can neither move nor grab, until timeToBeStunned has passed.
public class StunnedBehavior : MonoBehaviour
{
	public float timeToBeStunned;

	private float currentTime;

	private void OnEnable()
	{
		currentTime = 0f;
		PlayerAnimationController.instance.PlayStunnedAnimation(false);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (PlayerAnimationController.instance != null)
		{
			PlayerAnimationController.instance.PlayRunningAnimation(false);
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		if (currentTime >= timeToBeStunned)
		{
			base.enabled = false;
		}
	}
}
