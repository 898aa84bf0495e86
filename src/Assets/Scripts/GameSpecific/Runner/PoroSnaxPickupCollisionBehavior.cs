/*
 * Handles a grabbable pickup across bump, grab and consumption. While unparented, its first
 * contact with the poro hit box bumps it away. After PrepSqueeze parents it to the grab point, the
 * next contact marks it activated. Once activated, it is consumed when its x reaches the far edge
 * of the hit box. On consumption it sends a tiny snax from the player to every object in every
 * lane whose name contains "poro(Clone)", and each arrival enables the target's PoroSnaxBehavior.
 * OnEnable resets the flags for pool reuse, and OnTriggerExit clears the contact latch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoroSnaxPickupCollisionBehavior : GrabbableCollisionBehavior
{
	public bool hasStartedSqueeze;

	public bool hasBeenPulled;

	private Transform myTransform;

	private Transform playerTransform;

	private GameObjectPool pool;

	private bool hasCollided;

	private bool hasActivated;

	private bool hasFinishedActivation;

	private RunAwayFromPlayerBehavior run;

	private float currentTime;

	private ShadowBehavior shadow;

	private tk2dSpriteAnimator animator;

	private GameObjectPool tinySnaxPool;

	private void Awake()
	{
		this.myTransform = base.transform;
		this.playerTransform = ChampionManager.instance.playerTransform;
		// If no pool is found, DestroySelf destroys the object instead of unspawning it.
		this.pool = PrefabManager.instance.ObjectPool(base.gameObject.name.Replace("(Clone)", string.Empty));
		this.run = base.GetComponent<RunAwayFromPlayerBehavior>();
		this.shadow = base.GetComponent<ShadowBehavior>();
		this.animator = this.myTransform.Find("sprite").GetComponent<tk2dSpriteAnimator>();
		this.tinySnaxPool = PrefabManager.instance.ObjectPool("tinyPoroSnax");
	}

	private void OnEnable()
	{
		this.hasStartedSqueeze = false;
		this.hasBeenPulled = false;
		this.hasCollided = false;
		this.hasActivated = false;
	}

	private void OnTriggerStay(Collider trig)
	{
		if (trig.name.Contains("poro hit box"))
		{
			if (!this.hasActivated)
			{
				// The hasCollided latch makes each contact count once, even though OnTriggerStay
				// fires every physics step.
				if (!this.hasCollided)
				{
					this.hasCollided = true;
					// A parent exists only after PrepSqueeze has attached the pickup to the grab
					// point.
					if (this.myTransform.parent != null)
					{
						this.ActivatePowerup();
					}
					else
					{
						this.run.enabled = false;
						base.GetComponent<PowerupBumpBehavior>().enabled = true;
						EventManager.instance.QueueEvent(new PowerupBumpedEvent(base.gameObject));
					}
				}
			}
			else if (this.myTransform.position.x <= trig.transform.position.x + trig.GetComponent<BoxCollider>().size.x)
			{
				// The right edge is the hit box's x plus its unscaled width. With the box at x 2.0
				// and a width of 0.5, the pickup is consumed once its x is 2.5 or less.
				this.DestroySelf(true);
			}
		}
	}

	private void OnTriggerExit(Collider trig)
	{
		// Any trigger leaving clears the latch, not only the poro hit box.
		this.hasCollided = false;
	}

	public override void PrepSqueeze(Transform grab)
	{
		if (!this.hasStartedSqueeze)
		{
			this.hasStartedSqueeze = true;
			this.run.enabled = false;
			this.shadow.followParent = false;
			this.shadow.followBlitz = true;
			// The pickup is attached at the grab point's origin with a small z offset.
			this.myTransform.parent = grab;
			this.myTransform.localPosition = new Vector3(0f, 0f, 0.01f);
			this.animator.StopAndResetFrame();
			// Clearing the latch lets the next stay while parented activate the pickup.
			this.hasCollided = false;
		}
	}

	public override void SqueezeSelf()
	{
	}

	public override void PullSelf(bool fromPowerup = false)
	{
		this.hasBeenPulled = true;
	}

	public void DestroySelf(bool activate = true)
	{
		SpawnManager spawnManager = LaneManager.instance.spawns[base.GetComponent<MoveToLaneBehavior>().currentLane];
		spawnManager.laneContents.Remove(base.gameObject);
		if (spawnManager.laneContents.Count <= 0)
		{
			spawnManager.SpawnNewRow(false, false, false);
		}
		this.myTransform.parent = null;
		if (activate)
		{
			// Lanes are numbered 1 to NUM_LANES, so index 0 of spawns is never visited.
			for (int i = 1; i <= Constants.instance.NUM_LANES; i++)
			{
				List<GameObject> laneContents = LaneManager.instance.spawns[i].laneContents;
				for (int j = 0; j < laneContents.Count; j++)
				{
					// The match is by substring, so any name containing "poro(Clone)" gets a snax.
					if (laneContents[j].name.Contains("poro(Clone)"))
					{
						Transform transform = tinySnaxPool.Spawn(this.playerTransform.position, Quaternion.identity, default(Vector3), null).transform;
						transform.Translate(0f, 0.15f, 0f);
						// Random.Range(0, 100) yields 0 to 99; the 51 values up to 50 choose "1"
						// and the other 49 choose "2".
						transform.GetComponent<tk2dSprite>().SetSprite(string.Format("snax-small-{0}", new object[]
						{
							(UnityEngine.Random.Range(0, 100) <= 50) ? "1" : "2"
						}));
						MoveToPositionRelativeToTargetBehavior snaxMovement = transform.GetComponent<MoveToPositionRelativeToTargetBehavior>();
						// The mover is disabled while its target and arrival handler are set, then
						// enabled again.
						snaxMovement.enabled = false;
						snaxMovement.target = laneContents[j].transform;
						snaxMovement.OnArrival += this.OnSnaxArrival;
						snaxMovement.enabled = true;
					}
				}
			}
		}
		BPRSoundManager.instance.PlaySound(Constants.instance.PORO_SNAX_SOUND, 0.75f, null);
		EventManager.instance.QueueEvent(new PowerupLostEvent(base.gameObject));
		if (this.pool != null)
		{
			this.pool.Unspawn(base.gameObject);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		PlayerAnimationController.instance.doorState = 3;
		// The flags are cleared because the object has just returned to the pool.
		this.hasStartedSqueeze = false;
		this.hasBeenPulled = false;
	}

	private void OnSnaxArrival(GameObject e)
	{
		MoveToPositionRelativeToTargetBehavior snaxMovement = e.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		// Unsubscribing keeps the pooled tiny snax from calling this handler on a later trip.
		snaxMovement.OnArrival -= this.OnSnaxArrival;
		PoroSnaxBehavior poroSnax = snaxMovement.target.GetComponent<PoroSnaxBehavior>();
		poroSnax.enabled = true;
		this.tinySnaxPool.Unspawn(e);
	}

	private void ActivatePowerup()
	{
		this.hasActivated = true;
	}
}
