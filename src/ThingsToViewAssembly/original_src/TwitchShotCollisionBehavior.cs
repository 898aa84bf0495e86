/*
 * Twitch boss shot that acts on its first contact with a projectile hit box per enable. It raises
 * the player's deadly venom count, stops its flight, starts its unspawn-after-animation behavior
 * and queues a boss-attack hit event.
 */
using UnityEngine;

public class TwitchShotCollisionBehavior : MonoBehaviour
{
	private MissileMovementBehavior movement;
	private UnspawnAfterAnimationCompleteBehavior unspawn;
	private TwitchRatTaTatTatBehavior ratTaTatTat;
	private DeadlyVenomBehavior deadlyVenom;
	private bool hasCollided;

	private void Awake()
	{
		this.movement = base.GetComponent<MissileMovementBehavior>();
		this.unspawn = base.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
	}

	void OnEnable()
	{
		// Reset on enable so a pooled shot can hit again.
		this.hasCollided = false;
	}
	
	void OnTriggerEnter( Collider trig )
	{		
		if ( trig.name.Contains("projectile hit box") && !this.hasCollided)
		{
			if ( this.ratTaTatTat == null )
			{
				this.ratTaTatTat = BossManager.instance.currentBossObject.GetComponent<TwitchRatTaTatTatBehavior>();
			}
			
			if ( this.deadlyVenom == null )
			{
				this.deadlyVenom = ChampionManager.instance.player.GetComponent<DeadlyVenomBehavior>();
			}
			
			// Boss and venom components are cached on first hit. The new count comes from
			// NumDeadlyVenomHits given the current count plus 2, so a count of 1 passes 3.
			this.deadlyVenom.num = this.ratTaTatTat.NumDeadlyVenomHits( this.deadlyVenom.num + 2);
			this.movement.enabled = false;
			this.unspawn.enabled = true;
			
			this.hasCollided = true;
			
			EventManager.instance.QueueEvent(new HitByBossAttackEvent( BossManager.instance.currentBoss ));
		}
	}
}
