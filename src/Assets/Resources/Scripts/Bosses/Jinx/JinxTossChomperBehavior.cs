/*
 * Makes Jinx throw chompers. Enabling starts the throw animation and sound, unless she is dying,
 * in which case it disables itself at once. Each soft update waits for the animation's hasThrown
 * flag while track running is on, then spawns one chomper per entry in lanes, asks the boss
 * manager for the next action and disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class JinxTossChomperBehavior : MonoBehaviour {
	
	/// <summary>
	/// JinxBossManager fills this before enabling; an empty list spawns nothing, but the schedule
	/// still moves on.
	/// </summary>
	public List<int> lanes;
	private Transform myTransform;
	private GameObjectPool chomperPool;
	private RunAlongTrackBehavior run;

    void Awake()
    {
        myTransform = transform;
		chomperPool = PrefabManager.instance.ObjectPool("chomper");
		run = GetComponent<RunAlongTrackBehavior>();
    }

	void OnEnable()
	{
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

        if(!JinxAnimationController.instance.isDying)
        {
		    JinxAnimationController.instance.PlayThrowingAnimation();
            BPRSoundManager.instance.PlaySound(Constants.instance.JINX_TOSS_CHOMPER_SOUND);
        }
        else
        {
            enabled = false;
        }
	}
	
	void OnDisable()
	{
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject e)
	{
        if (JinxAnimationController.instance.hasThrown && run.enabled)
        {
			BPRSoundManager.instance.PlaySound(Constants.instance.JINX_CATCH_SOUND);
			for(int i = 0; i < lanes.Count; i ++)
			{
				GameObject chomper = chomperPool.Spawn(myTransform.position);
				// Each chomper is offset from Jinx's position, and TossedChomperMovementBehavior
				// carries it to its lane, so depth adjustment and target following are off during
				// the flight.
				chomper.transform.Translate(-0.06f, 0.353f, 0);
				chomper.GetComponent<AdjustZPositionBasedOnYPosition>().enabled = false;
				chomper.GetComponent<TossedChomperMovementBehavior>().lane = lanes[i];
				chomper.GetComponent<TossedChomperMovementBehavior>().enabled = true;
				chomper.GetComponent<FollowTargetScript>().enabled = false;
                chomper.GetComponent<tk2dSpriteAnimator>().Play("chomper_idle");
			}
            
            JinxBossManager.instance.SetNewAction();
            enabled = false;
        }
	}
}
