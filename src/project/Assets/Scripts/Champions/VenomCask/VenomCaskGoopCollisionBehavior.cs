/*
 * When a "ground obstacle hit box" enters this goop, it advances the player's deadly-venom counter
 * and reports a boss-attack hit. The Twitch attack behavior and the player's venom behavior are
 * looked up once and cached.
 */
using UnityEngine;

public class VenomCaskGoopCollisionBehavior : MonoBehaviour {
	
	private TwitchRatTaTatTatBehavior ratTaTatTat;
	private DeadlyVenomBehavior deadlyVenom;
	
	private void OnTriggerEnter (Collider trig) 
	{
		if (trig.name.Contains("ground obstacle hit box")) 
		{
			if (ratTaTatTat == null) 
			{
				GameObject nasher = BossManager.instance.currentBossObject;
				
				// Another boss may be active, so the behavior is then found by its instance name
				// instead.
				if (BossManager.instance.currentBoss != Enums.BossType.Twitch) 
				{
					nasher = GameObject.Find("twitchNasher(Clone)");
				}
				
				ratTaTatTat = nasher.GetComponent<TwitchRatTaTatTatBehavior>();
			}
			
			if (deadlyVenom == null) 
			{
				deadlyVenom = ChampionManager.instance.player.GetComponent<DeadlyVenomBehavior>();
			}
			
			// The current count plus 2 is passed through NumDeadlyVenomHits, and its result is
			// stored back. For example, a count of 1 passes 3.
			deadlyVenom.num = ratTaTatTat.NumDeadlyVenomHits(deadlyVenom.num + 2);
			
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
