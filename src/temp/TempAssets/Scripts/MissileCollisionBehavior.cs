/*
 * Handles a stun-gun missile reaching a projectile hit box. It stuns the hit box's parent, plays
 * the hit sound, and spawns a hit effect at the missile and an electricity effect at the hit box,
 * both set to follow the camera target. It then unspawns the missile and queues a boss-attack hit
 * event.
 */
using UnityEngine;

public class MissileCollisionBehavior : MonoBehaviour
{
	//	VARIABLES
	//*************************************************************************************
	private GameObjectPool missilePool;
	private GameObjectPool hitPool;
	private GameObjectPool electricityPool;
	
	private Transform myTransform, playerTransform, targetTransform;
	
	//	FUNCTIONS
	//*************************************************************************************
	private void Awake()
	{
		PrefabManager prefabManager = PrefabManager.instance;
		// Pools are keyed by prefab name, so the "(Clone)" suffix is stripped; Unspawn relies on
		// this pool being found.
		missilePool = prefabManager.ObjectPool( name.Replace( "(Clone)", string.Empty ) );
		hitPool = prefabManager.ObjectPool( "jinxStunGunHit" );
		electricityPool = prefabManager.ObjectPool( "jinxStunGunElectricity" );
		
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		// Cached once and given to every spawned effect as its follow target.
		targetTransform = CameraManager.instance.cameraTarget;
	}
	
	//	--------------------------------------------------------
	private void OnTriggerEnter( Collider trig )
	{
		if( trig.name.Contains( "projectile hit box" ) )
		{
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
			
			BPRSoundManager.instance.PlaySound( Constants.instance.JINX_STUN_GUN_HIT_SOUND, 1f, null );
			
			// spawn hit
			GameObject hit = hitPool.Spawn(
				myTransform.position,
				Quaternion.identity,
				Vector3.zero,
				null
			);
			hit.transform.Translate( 0f, 0f, -3f );
			// The hit effect is mirrored (x scale -1) when the missile is left of the player, and
			// otherwise uses scale 1.
			hit.transform.localScale = new Vector3( myTransform.position.x < playerTransform.position.x ? -1 : 1, 1, 1 );
			
			FollowTargetScript f = hit.GetComponent<FollowTargetScript>();
			f.target = targetTransform;
			f.enabled = true;
			hit.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
			
			// spawn electricity
			GameObject electricity = electricityPool.Spawn(
				trig.transform.position,
				Quaternion.identity,
				Vector3.zero,
				null
			);
			// Electricity sits 0.2 above the hit box and is shifted -3 on z, like the hit effect.
			electricity.transform.Translate( 0f, 0.2f, -3f );
			f = electricity.GetComponent<FollowTargetScript>();
			f.target = targetTransform;
			f.enabled = true;
			electricity.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
			
			// The missile is unspawned only after both effects have been placed from positions
			// read on this hit.
			missilePool.Unspawn( gameObject );
			
			EventManager.instance.QueueEvent( new HitByBossAttackEvent( BossManager.instance.currentBoss ) );
		}
	}
}
