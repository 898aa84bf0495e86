using UnityEngine;

//	The player inside Baron Nashor: each tap (space) punches him from the inside, and after numTapsToBreakOut
//	punches he explodes. isReadyForTaps is set again when each internal punch animation ends.
public class BreakOutOfNasherBehavior : MonoBehaviour
{
	public int numTapsToBreakOut;

	[HideInInspector]
	public bool isReadyForTaps;

	private int currentTaps;

	private void OnEnable()
	{
		isReadyForTaps = true;
		currentTaps = 0;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (isReadyForTaps && Input.GetKeyDown(KeyCode.Space))
		{
			isReadyForTaps = false;
			currentTaps++;
			if (currentTaps < numTapsToBreakOut)
			{
				BaronNasherAnimationController.instance.PlayInternalPunchAnimation();
			}
			else
			{
				BaronNasherAnimationController.instance.GetComponent<BaronNasherExplosionSequenceBehavior>().enabled = true;
				base.enabled = false;
			}
		}
	}
}
