/*
 * Handles trigger contacts for a grabbable minion in a poro suit, which stuns obstacles it touches
 * and can be grabbed, squeezed, pulled and tossed. OnTriggerEnter and OnTriggerStay pass contacts
 * to CheckCollision only while no boss is being summoned or hit and lives remain, and the other
 * collider's name picks the branch. The grab sequence is driven from outside through the
 * overrides: PrepSqueeze attaches the minion to the grab point, SqueezeSelf sets hasBeenSqueezed,
 * and a later poro hit box contact tosses it. OnEnable clears the flags so a reused pooled
 * instance starts fresh, and DestroySelf takes it out of its lane before unspawning it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinionInPoroSuitCollisionBehavior : GrabbableCollisionBehavior
{
	//	VARIABLES
	//*************************************************************************************
	public bool hasStartedSqueeze;
	/// <summary>
	/// Set by SqueezeSelf. A poro hit box contact tosses the minion only once this is true.
	/// </summary>
	public bool hasBeenSqueezed;
	public bool hasBeenPulled;
	
	private Transform myTransform;
	private Transform playerTransform;
	private GameObjectPool pool;
	/// <summary>
	/// A latch that lets each obstacle or poro hit box contact act once, even though OnTriggerStay
	/// fires on every physics step. Leaving a poro hit box clears it.
	/// </summary>
	public bool hasCollided;
	private RunAwayFromPlayerBehavior run;
	private FollowTargetScript follow;
	private BoxCollider box;
	private AdjustZPositionBasedOnYPosition adjustZ;
	private ShadowBehavior shadow;
	private tk2dSpriteAnimator animator;
	
	//	FUNCTIONS
	//*************************************************************************************
	private void Awake()
	{
		myTransform = transform;
		GameObject player = ChampionManager.instance.player;
		playerTransform = player.transform;
		// Pools are keyed by prefab name, so the "(Clone)" suffix of an instance is stripped
		// first. If this lookup yields null, DestroySelf falls back to Destroy.
		pool = PrefabManager.instance.ObjectPool( name.Replace( "(Clone)", string.Empty ) );
		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
		run = GetComponent<RunAwayFromPlayerBehavior>();
		follow = GetComponent<FollowTargetScript>();
		box = GetComponent<BoxCollider>();
		adjustZ = GetComponent<AdjustZPositionBasedOnYPosition>();
		shadow = GetComponent<ShadowBehavior>();
		animator = GetComponent<tk2dSpriteAnimator>();
	}
	
	//	--------------------------------------------------------
	private void OnEnable()
	{
		// Awake runs only once per object, so a pooled instance that is enabled again has its
		// flags from the previous use cleared here.
		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
	}
	
	//	--------------------------------------------------------
	private void OnTriggerEnter( Collider trig )
	{
		// Contacts are ignored while a boss is being summoned, while the boss is being hit, or
		// once lives are zero or below.
		if( !GameManager.instance.isSummoningBoss && !BossManager.instance.bossIsBeingHit &&
			HealthManager.instance.lives > 0 )
		{
			CheckCollision( trig.gameObject );
		}
	}
	
	//	--------------------------------------------------------
	private void OnTriggerStay( Collider trig )
	{
		// Stay repeats the same gated check, so a contact that began while the gates were closed
		// still counts once they open.
		if( !GameManager.instance.isSummoningBoss && !BossManager.instance.bossIsBeingHit &&
			HealthManager.instance.lives > 0 )
		{
			CheckCollision( trig.gameObject );
		}
	}
	
	//	--------------------------------------------------------
	private void CheckCollision( GameObject trig )
	{
		// The first substring match wins, in the order obstacle, poro hit box, powerup wave.
		if( trig.name.Contains( "obstacle hit box" ) )
		{
			if( !hasStartedSqueeze )
			{
				if( !hasCollided )
				{
					hasCollided = true;
					// Stuns the obstacle through the StunnedBehavior on the hit box's parent, so
					// that parent must carry one.
					trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
					animator.PlayFrom( "attack", 0f );
					// The handler removes itself on the next completed clip, so each attack adds
					// exactly one subscription and that subscription is later removed.
					animator.AnimationCompleted += OnAttackAnimationComplete;
				}
			}
		}
		else if( trig.name.Contains( "poro hit box" ) )
		{
			if( hasBeenSqueezed )
			{
				if( !hasCollided )
				{
					hasCollided = true;
					TossSelf();
					// TossSelf turns the box back on, so it is switched off again here, after the
					// toss.
					box.enabled = false;
				}
			}
		}
		else if( trig.name.Contains( "powerup wave" ) )
		{
			MoveWaveAlongScreenBehavior m = trig.GetComponent<MoveWaveAlongScreenBehavior>();
			// The teleport effect shows only for a wave that has started, and only on a minion
			// that is neither being grabbed nor squeezed.
			if( m.hasStartedWave )
			{
				if( !hasBeenSqueezed && !hasStartedSqueeze )
				{
					// Both named children must exist under this transform; otherwise the
					// GetComponent calls run on a null reference.
					Transform newTeleport = myTransform.FindChild( "teleport base" );
					newTeleport.GetComponent<MeshRenderer>().enabled = true;
					newTeleport.GetComponent<tk2dSpriteAnimator>().Play( "teleport_base" );
					Transform newBeam = myTransform.FindChild( "teleport beam" );
					newBeam.GetComponent<MeshRenderer>().enabled = true;
					newBeam.GetComponent<tk2dSpriteAnimator>().Play( "teleport_beam_appear" );
				}
			}
		}
	}
	
	//	--------------------------------------------------------
	private void OnTriggerExit( Collider trig )
	{
		// Only leaving a poro hit box reopens the latch. After an obstacle hit, hasCollided stays
		// set.
		if( trig.name.Contains( "poro hit box" ) )
		{
			hasCollided = false;
		}
	}
	
	//	--------------------------------------------------------
	private void OnAttackAnimationComplete( tk2dSpriteAnimator a, tk2dSpriteAnimationClip clip )
	{
		// The handler unsubscribes on the first clip that completes, whatever its name. Only an
		// "attack" completion then switches to idle.
		animator.AnimationCompleted -= OnAttackAnimationComplete;
		if( clip.name == "attack" )
		{
			animator.PlayFrom( "idle", 0f );
		}
	}
	
	//	--------------------------------------------------------
	public override void PrepSqueeze( Transform grab )
	{
		// Only the first call acts. It stops the run-away behavior, hands the shadow over to
		// follow the grab, and snaps the minion onto the grab point.
		if( !hasStartedSqueeze )
		{
			hasStartedSqueeze = true;
			animator.PlayFrom( "grabbed", 0f );
			run.enabled = false;
			shadow.followParent = false;
			shadow.followBlitz = true;
			
			myTransform.parent = grab;
			// The local offset is y -0.05 when the player's name contains "thresh" and 0
			// otherwise, with z 0.075 in both cases.
			myTransform.localPosition = new Vector3( 0,
				ChampionManager.instance.player.name.Contains( "thresh" ) ? -0.05f : 0f,
				0.075f );
			
			adjustZ.enabled = false;
		}
	}
	
	//	--------------------------------------------------------
	public override void SqueezeSelf()
	{
		if( !hasBeenSqueezed )
		{
			hasBeenSqueezed = true;
			animator.PlayFrom( "squeezed", 0f );
		}
	}
	
	//	--------------------------------------------------------
	public override void PullSelf( bool fromPowerup = false )
	{
		// No flag guards this, so each call restarts the "pulled" clip. DestroySelf calls it only
		// while hasBeenPulled is false.
		animator.PlayFrom( "pulled", 0f );
		hasBeenPulled = true;
	}
	
	//	--------------------------------------------------------
	public void StuffSelf()
	{
		// Detaches the minion from the grab, turns off its collider, lane movement and z
		// adjustment, places it at a fixed offset from the player and makes it follow the player.
		box.enabled = false;
		
		myTransform.parent = null;
		shadow.followParent = true;
		shadow.followBlitz = true;
		
		GetComponent<MoveToLaneBehavior>().enabled = false;
		GetComponent<AdjustZPositionBasedOnYPosition>().enabled = false;
		
		if( playerTransform.name.Contains( "thresh" ) )
		{
			// Offsets: for "thresh", x +0.185, y +0.055, z -0.25. For other players, x +0.11 when
			// the name contains "piltover" and +0.09 otherwise, with y +0.14 and z -0.025.
			myTransform.position = new Vector3( playerTransform.position.x + 0.185f, playerTransform.position.y + 0.055f, 
				playerTransform.position.z - 0.25f );
		}
		else
		{
			myTransform.position = new Vector3( playerTransform.position.x + ( playerTransform.name.Contains( "piltover" ) ? 0.11f : 0.09f ), 
				playerTransform.position.y + 0.14f, playerTransform.position.z - 0.025f );
		}

		
		follow.target = playerTransform;
		follow.enabled = true;
	}
	
	//	--------------------------------------------------------
	public void DestroySelf( bool fromPowerup = false )
	{
		// Makes sure the pulled clip has played at least once before the minion is removed.
		if( !hasBeenPulled )
		{
			PullSelf( fromPowerup );
		}
		
		// currentLane must be a valid index into LaneManager's spawns.
		int currentLane = GetComponent<MoveToLaneBehavior>().currentLane;
		SpawnManager spawn = LaneManager.instance.spawns[ currentLane ];
		spawn.laneContents.Remove( gameObject );
		
		// Emptying a lane spawns a new row, except during powerup destruction. Example: if the
		// lane held only this minion, Count drops to 0 after the Remove and SpawnNewRow runs.
		if( !fromPowerup )
		{
			if( spawn.laneContents.Count <= 0 )
			{
				spawn.SpawnNewRow( false, true, false );
			}
		}
		
		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenPulled = false;
		
		if( pool != null )
		{
			pool.Unspawn( gameObject );
		}
		else
		{
			Destroy( gameObject );
		}
	}
	
	//	--------------------------------------------------------
	public void PowerupDestruction()
	{
		// The teleport beam child is still read after DestroySelf. The beam is spawned at that
		// child's position, follows the camera target, and has its
		// UnspawnAfterAnimationCompleteBehavior enabled.
		DestroySelf( true );
		
		GameObject beam = PrefabManager.instance.ObjectPool( "poroTeleportBeam" ).Spawn(
			myTransform.FindChild( "teleport beam" ).position,
			Quaternion.identity,
			Vector3.zero,
			null
		);
		FollowTargetScript f = beam.GetComponent<FollowTargetScript>();
		f.target = CameraManager.instance.cameraTarget;
		f.enabled = true;
		beam.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
	}
	
	//	--------------------------------------------------------
	private void TossSelf()
	{
		// Detaches the minion and enables boundary removal, track running and tossed movement. The
		// player's boss uppercut animation receives a one-element list holding this minion.
		myTransform.parent = null;
		GetComponent<RemovePastBoundaryBehavior>().enabled = true;
		GetComponent<RunAlongTrackBehavior>().enabled = true;
		box.enabled = true;
		
		GetComponent<TossedMinionMovementBehavior>().enabled = true;
		
		List<GameObject> poros = new List<GameObject>();
		poros.Add( gameObject );
		PlayerAnimationController.instance.PlayBossUppercutAnimation( poros );
	}
}
