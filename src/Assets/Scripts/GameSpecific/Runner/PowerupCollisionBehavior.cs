/*
 * Handles a grabbable powerup with the same bump, grab and consumption steps as the other pickups.
 * While unparented, the first poro hit box contact bumps it away. After PrepSqueeze parents it to
 * the grab point, the next contact marks it activated. Once activated, it is consumed when its x
 * reaches the hit box's x plus the box width. Consumption with activate set enables the powerup
 * wave found under the player. OnEnable clears the flags for pool reuse.
 */
using System;
using UnityEngine;

public class PowerupCollisionBehavior : GrabbableCollisionBehavior
{
	public float timeToSlowDown;

	public bool hasStartedSqueeze;

	public bool hasBeenPulled;

	private Transform myTransform;

	private GameObjectPool pool;

	private bool hasCollided;

	private bool hasActivated;

	private bool hasFinishedActivation;

	private RunAwayFromPlayerBehavior run;

	private float currentTime;

	private MoveWaveAlongScreenBehavior wave;

	private ShadowBehavior shadow;

	private tk2dSpriteAnimator animator;

	private void Awake()
	{
		this.myTransform = base.transform;
		this.pool = PrefabManager.instance.ObjectPool(base.gameObject.name.Replace("(Clone)", string.Empty));
		this.run = base.GetComponent<RunAwayFromPlayerBehavior>();
		// This cached wave is the one that DestroySelf switches on.
		this.wave = ChampionManager.instance.playerTransform.Find("powerup wave").GetComponent<MoveWaveAlongScreenBehavior>();
		this.shadow = base.GetComponent<ShadowBehavior>();
		this.animator = this.myTransform.Find("sprite").GetComponent<tk2dSpriteAnimator>();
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
				// The latch makes each stay-contact count only once until OnTriggerExit clears it.
				if (!this.hasCollided)
				{
					this.hasCollided = true;
					// Only a grabbed powerup, parented by PrepSqueeze, activates on contact.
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
				// With the hit box at x 1.0 and a width of 0.4, consumption happens at x 1.4 or
				// less.
				this.DestroySelf(true);
			}
		}
	}

	private void OnTriggerExit(Collider trig)
	{
		// Any exiting trigger resets the latch.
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
			this.myTransform.parent = grab;
			this.myTransform.localPosition = new Vector3(0f, 0f, 0.01f);
			this.animator.StopAndResetFrame();
			// Clearing the latch lets the next contact while held activate the powerup.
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
		// Removing the object may empty the lane, which then spawns a fresh row.
		spawnManager.laneContents.Remove(base.gameObject);
		if (spawnManager.laneContents.Count <= 0)
		{
			spawnManager.SpawnNewRow(false, false, false);
		}
		this.myTransform.parent = null;
		if (activate)
		{
			// The wave starts only when activate is true; DestroySelf(false) just removes the
			// powerup.
			this.wave.enabled = true;
		}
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
		// The flags are cleared after unspawning so that a reused instance starts fresh.
		this.hasStartedSqueeze = false;
		this.hasBeenPulled = false;

		// The sound plays after the object is unspawned.
		BPRSoundManager.instance.PlaySound(Constants.instance.POWERUP_CHARGE_UP_SOUND, 1f, null);
	}

	private void ActivatePowerup()
	{
		this.hasActivated = true;
	}
}
