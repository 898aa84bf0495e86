/*
 * Applies the plasma fission slow when a shot reaches a projectile hit box, then asks the boss's
 * fire behavior to split the shot. Shots whose name contains "Vertical" act only while the full
 * slow is off, and then call BreakSmallShot. Other shots always slow the player and call
 * BreakApart. hasCollided limits this to the first contact per enable.
 */
using UnityEngine;

public class PlasmaFissionCollisionBehavior : MonoBehaviour
{
	//	VARIABLES
	//*************************************************************************************
	public float timeToSlowFor;
	public float verticalSlowFactor;
	public float horizontalSlowFactor;
	
	[HideInInspector]
	public bool hasCollided;
	
	private Transform myTransform, playerTransform;
	private FullSlowPlayerBehavior slow;
	private VelKozFirePlasmaFissionBehavior fire;
	
	//	FUNCTIONS
	//*************************************************************************************
	private void Awake()
	{
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		slow = playerTransform.GetComponent<FullSlowPlayerBehavior>();
		// The current boss object must exist and carry this behavior when the shot wakes; the
		// reference is cached for all later hits.
		fire = BossManager.instance.currentBossObject.GetComponent<VelKozFirePlasmaFissionBehavior>();
	}
	
	//	--------------------------------------------------------
	private void OnEnable()
	{
		// Cleared each time a pooled shot is enabled, so a reused shot can hit again.
		hasCollided = false;
	}
	
	//	--------------------------------------------------------
	private void OnTriggerEnter( Collider trig )
	{
		if( trig.name.Contains( "projectile hit box" ) )
		{
			if( !hasCollided )
			{
				// Example: a vertical shot that arrives while the slow is already on does nothing
				// except set hasCollided.
				if( !myTransform.name.Contains( "Vertical" ) || !slow.enabled )
				{
					// All three values are set while the slow is off, and re-enabling it makes it
					// run its enable with them in place.
					slow.enabled = false;
					slow.timeToSlowFor = timeToSlowFor;
					slow.verticalSlowFactor = verticalSlowFactor;
					slow.horizontalSlowFactor = horizontalSlowFactor;
				
					slow.enabled = true;
				
					if( myTransform.name.Contains( "Vertical" ) )
					{
						fire.BreakSmallShot( myTransform );
					}
					else
					{
						fire.BreakApart( gameObject );
					}
					
					EventManager.instance.QueueEvent( new HitByBossAttackEvent( BossManager.instance.currentBoss ) );
				}
			}
			
			// Set even when the vertical check skipped the effect, so that shot cannot act on a
			// later contact.
			hasCollided = true;
		}
	}
}
