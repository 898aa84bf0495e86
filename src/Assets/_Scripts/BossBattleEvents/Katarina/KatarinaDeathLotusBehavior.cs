/*
 * Runs Katarina's death lotus in stages chained by the lane mover's OnArrival event, each handler
 * unsubscribing itself. First she moves to an edge lane chosen from the player's last vertical
 * direction. On arrival she sweeps toward the end lane at a retimed speed, spawning daggers at a
 * fixed interval. After arriving there she waits, asks the boss manager for the next action and
 * disables. Updates run in the FinalSoftUpdate group, and disabling restores the mover's original
 * duration and stops the sound.
 */
using UnityEngine;

public class KatarinaDeathLotusBehavior : MonoBehaviour
{	
	public float timeBetweenDaggers;
	public float timeToMoveAcrossLanes;
	public float timeToWaitAfterAttack;
	
	private Transform myTransform;
	private KatarinaMoveTowardsPlayerBehavior poroMovement;
	private MoveToLaneBehavior moveToLane;
	/// <summary>
	/// Captured once in Awake, so that the sweep's changed duration can be undone on every disable.
	/// </summary>
	private float originalMoveDuration;
	private GameObjectPool deathLotusDaggerPool;
	private Transform playerTransform;
	private PlayerMovementBehavior playerMovement;
	
	private float currentTime;
	private float nextDaggerTime;
	private bool hasStartedMoving;
	private bool hasFinishedMoving;
	
	private int startLane;
	private int endLane;
	private int numHitBoxesMade;
	
	private int minLane;
	private int maxLane;
	#region initializations
	void Awake()
	{
		myTransform = transform;
		poroMovement = GetComponent<KatarinaMoveTowardsPlayerBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();
		if(moveToLane != null)
		{
			originalMoveDuration = moveToLane.timeToArriveAtDestinationLane;
		}
		
		deathLotusDaggerPool = PrefabManager.instance.ObjectPool("deathLotusDagger");
		playerTransform = ChampionManager.instance.playerTransform;
		playerMovement = playerTransform.GetComponent<PlayerMovementBehavior>();
	}
	#endregion
	
	#region OnEnable / OnDisable
	void OnEnable()
	{
		currentTime = 0;

		hasStartedMoving = false;
		hasFinishedMoving = false;
		
		// Lanes run from 1 to 5. When a sign is present, lane 1 is excluded by raising minLane to
		// 2.
		minLane = 1;
		maxLane = 5;
		
		//to accomodate for under-construction sign
		GameObject[] underConstructionSigns = GameObject.FindGameObjectsWithTag("underConstructionSign");
		if(underConstructionSigns.Length > 0)
		{
			minLane = 2;
		}
		
		startLane = playerMovement.lastDirectionWasUp ? minLane : maxLane;
		// The end lane stops one short of the far edge. Across lanes 1 to 5, up gives start 1 and
		// end 4, and down gives start 5 and end 2. With the sign, up gives 2 to 4 and down gives 5
		// to 3.
		endLane = playerMovement.lastDirectionWasUp ? (minLane + (maxLane - minLane - 1)) : (maxLane - (maxLane - minLane - 1));

		moveToLane.currentLane = startLane;
		moveToLane.forceMovement = true;
		moveToLane.overrideJump = true;
		moveToLane.overrideAdjustZ = true;
		// Arrival at the start lane triggers OnDestLaneArrival, which begins the sweep.
		moveToLane.OnArrival += OnDestLaneArrival;
		
		poroMovement.enabled = false;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
		if(moveToLane != null)
		{
			moveToLane.timeToArriveAtDestinationLane = originalMoveDuration;
		}
		KatarinaAnimationController.instance.PlayRunningAnimation();
		BPRSoundManager.instance.StopSound(Constants.instance.KATARINA_DEATH_LOTUS_SOUND, 0);
	}
	#endregion
	
	#region events
	void OnDestLaneArrival(GameObject e)
	{
		moveToLane.OnArrival -= OnDestLaneArrival;
		moveToLane.timeToArriveAtDestinationLane = timeToMoveAcrossLanes;
		moveToLane.currentLane = endLane;
		moveToLane.overrideAdjustZ = true;
		moveToLane.OnArrival += OnFinishedAttacking;
		
		currentTime = 0;
		// The first dagger comes at half an interval, then one follows every interval. With 0.2 s
		// between daggers, they spawn at 0.1, 0.3, 0.5 and so on.
		nextDaggerTime = timeBetweenDaggers/2.0f; //give it leeway to be a bit more lenient
		
		hasStartedMoving = true;
		
		KatarinaAnimationController.instance.PlayDeathLotusAnimation();
		BPRSoundManager.instance.PlaySound(Constants.instance.KATARINA_DEATH_LOTUS_SOUND, 0.10f);
	}
	
	void OnFinishedAttacking(GameObject e)
	{
		moveToLane.OnArrival -= OnFinishedAttacking;
		currentTime = 0;
		hasFinishedMoving = true;
		
		KatarinaAnimationController.instance.PlayRunningAnimation();
	}
	#endregion
	
	#region updates
    void SoftUpdate(GameObject dispatcher)
	{
		// The timer runs from enabling. It is zeroed when the sweep starts and again when it ends,
		// so each stage measures its own time.
		currentTime += Time.deltaTime;
		if(hasStartedMoving && !hasFinishedMoving)
		{
			// At most one dagger spawns per frame, even if a long frame spans several intervals.
			if(currentTime >= nextDaggerTime)
			{
				SpawnDagger();
			}
			
		}
		else if(hasFinishedMoving)
		{
			// Completion is reported before disabling, and OnDisable then switches the animation
			// back to running.
			if(currentTime >= timeToWaitAfterAttack)
			{
				//report to boss manager current action has been performed
				KatarinaBossManager.instance.SetNewAction();
				this.enabled = false;
			}
		}
	}
	
	void SpawnDagger()
	{
		GameObject dagger = deathLotusDaggerPool.Spawn(myTransform.position, Quaternion.identity, Vector3.zero);
		// The dagger is offset a little left of and above her position.
		dagger.transform.Translate(-0.26f, 0.14f, 0);
		
		// The pooled dagger is switched to missile flight, and its unspawn-after-animation
		// component is turned off.
		dagger.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
		dagger.GetComponent<MissileMovementBehavior>().enabled = true;
		dagger.GetComponent<tk2dSpriteAnimator>().Play("death_lotus_projectile_idle");
		
		nextDaggerTime += timeBetweenDaggers;
	}
	#endregion
}
