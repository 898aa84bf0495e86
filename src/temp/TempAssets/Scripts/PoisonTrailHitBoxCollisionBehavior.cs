/*
 * Runs OnTriggerStay against colliders named exactly "poison trail hit box" and checks the trail's
 * parent. If the parent is the player, the player is slowed and a boss-attack hit event is queued
 * on every stay. If it is a poro that isn't poison, every poro in that poro's lane becomes poison
 * and a sound plays.
 */
using UnityEngine;

public class PoisonTrailHitBoxCollisionBehavior : MonoBehaviour
{	
	//	VARIABLES
	//*************************************************************************************
	public float timeToSlowFor;
	private SlowPlayerBehavior playerSlow;
	
	//	FUNCTIONS
	//*************************************************************************************
	private void Awake()
	{
		playerSlow = ChampionManager.instance.player.GetComponent<SlowPlayerBehavior>();
	}
	
	//	--------------------------------------------------------
	private void OnTriggerStay( Collider trig )
	{
		if( trig.name == "poison trail hit box" )
		{
			Transform parent = trig.transform.parent;
			
			// The player is matched by name, so the trail's parent must carry the same name as
			// ChampionManager's player.
			if( parent.name == ChampionManager.instance.player.name )
			{
				// Turning the slow off and on again makes it run its enable with the new duration
				// on every stay.
				playerSlow.enabled = false;
				playerSlow.timeToSlowFor = timeToSlowFor;
				playerSlow.enabled = true;
				EventManager.instance.QueueEvent( new HitByBossAttackEvent( BossManager.instance.currentBoss ) );
			}
			else if( parent.name == "poro(Clone)" )
			{
				// Poros that are already poison skip both the conversion and the sound.
				if( parent.GetComponent<IAmPoroBehavior>().poroType != Enums.SpecialPoroType.Poison )
				{
					int currentLane = parent.GetComponent<MoveToLaneBehavior>().currentLane;
					System.Collections.Generic.List<GameObject> shield = LaneManager.instance.spawns[ currentLane ].laneContents;
					
					// Only lane entries named exactly "poro(Clone)" are converted; other lane
					// contents are left as they are.
					for( int i = 0; i < shield.Count; i++ )
					{
						if( shield[ i ].name == "poro(Clone)" )
						{
							shield[ i ].GetComponent<RunAwayFromPlayerBehavior>().SetType( Enums.SpecialPoroType.Poison, true );
						}
					}
					
					BPRSoundManager.instance.PlaySound( Constants.instance.POISONED_PORO_SOUND, 1f, null );
				}
			}
		}
	}
}
