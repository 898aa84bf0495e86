/*
 * Handles a boss projectile reaching the player's projectile hit box. It restarts the player's
 * slow with this projectile's duration, spawns a hit effect beside the player that follows the
 * camera target, unspawns the projectile and queues a boss-attack hit event.
 */
using UnityEngine;

public class ParrleyCollisionBehavior : MonoBehaviour
{
	//	VARIABLES
	//*************************************************************************************
	public float timeToSlowFor;
	
	private GameObjectPool parrleyPool;
	private GameObjectPool hitPool;
	
	private Transform myTransform, playerTransform, targetTransform;
	
	private SlowPlayerBehavior slow;
	
	//	FUNCTIONS
	//*************************************************************************************
	private void Awake()
	{
		PrefabManager prefabManager = PrefabManager.instance;
		parrleyPool = prefabManager.ObjectPool( name.Replace( "(Clone)", string.Empty ) );
		hitPool = prefabManager.ObjectPool( "parrleyHit" );
		
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		targetTransform = CameraManager.instance.cameraTarget;
		
		// The player must carry a SlowPlayerBehavior, and it is cached once per projectile
		// instance.
		slow = playerTransform.GetComponent<SlowPlayerBehavior>();
	}
	
	//	--------------------------------------------------------
	private void OnTriggerEnter( Collider trig )
	{
		if( trig.name.Contains( "projectile hit box" ) )
		{
			// Turning the component off and on again makes it run its enable with the new duration
			// already set, even when a slow is active.
			slow.enabled = false;
			slow.timeToSlowFor = timeToSlowFor;
			slow.enabled = true;
			
			// spawn hit
			GameObject hit = hitPool.Spawn(
				new Vector3( playerTransform.position.x + 0.3f, myTransform.position.y, -3f),
				Quaternion.identity,
				Vector3.zero,
				null
			);
			// The hit is placed 0.3 right of the player at the projectile's height and z -3. It is
			// mirrored when the projectile is left of the player.
			hit.transform.localScale = new Vector3( myTransform.position.x < playerTransform.position.x ? -1 : 1, 1, 1 );
			
			FollowTargetScript f = hit.GetComponent<FollowTargetScript>();
			f.target = targetTransform;
			f.enabled = true;
			
			hit.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
			
			// The projectile pool is found by the prefab name with "(Clone)" stripped in Awake.
			parrleyPool.Unspawn( gameObject );
			
			EventManager.instance.QueueEvent( new HitByBossAttackEvent( BossManager.instance.currentBoss ) );
		}
	}
}
