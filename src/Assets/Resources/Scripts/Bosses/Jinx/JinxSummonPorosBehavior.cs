/*
 * Enabling plays Jinx's whistle animation and the summoning sound; disabling re-enables
 * LaneManager to summon poros, then requests a new boss action.
 */
using UnityEngine;

public class JinxSummonPorosBehavior : MonoBehaviour {

	void OnEnable()
	{
		JinxAnimationController.instance.PlayWhistleAnimation();
		BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_SUMMONING_POROS_SOUND);
	}

	void OnDisable()
	{
		SummonPoros();
		JinxBossManager.instance.SetNewAction();
	}

	public void SummonPoros()
	{
		if(LaneManager.instance != null)
		{
            LaneManager.instance.enabled = true;
		}
	}
}
