/*
 * When a "bump hit box" enters, it copies this object's slow duration and factors into the
 * player's full-slow behavior, restarts that behavior and reports a boss-attack hit.
 */
using System;
using UnityEngine;

public class VoidRiftCollisionBehavior : MonoBehaviour
{
	public float timeToSlowFor;
	public float verticalSlowFactor;
	public float playerHorizontalSlowFactor;
	public float poroSlowFactor;
	
	private FullSlowPlayerBehavior slow;
	
	private void Awake () 
	{
		slow = ChampionManager.instance.playerTransform.GetComponent<FullSlowPlayerBehavior>();
	}
	
	private void OnTriggerEnter (Collider trig) 
	{
		if (trig.name.Contains("bump hit box")) 
		{
			// Turning the component off before the assignments and on after them runs its
			// OnDisable and OnEnable, so it restarts with the new values in place.
			slow.enabled = false;
			slow.timeToSlowFor = timeToSlowFor;
			slow.verticalSlowFactor = verticalSlowFactor;
			slow.horizontalSlowFactor = playerHorizontalSlowFactor;
			slow.enabled = true;
			
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
