/*
 * An ice pillar obstacle. When the player's ground obstacle hit box touches it, the player is
 * stunned, the pillar breaks, a statistic is counted, and the component is enabled. After
 * timeToDelayExplosion seconds of soft updates it spawns a lane-specific explosion and disables
 * itself. When a started powerup wave hits, the pillar breaks and, once the animation ends, leaves
 * its lane's contents and returns to its pool.
 */
using UnityEngine;

public class IcePillarCollisionBehavior : MonoBehaviour
{
	public float timeToDelayExplosion;

	private Transform myTransform;

	private tk2dSpriteAnimator animator;

	private float timeUntilExplosion;

	private void Awake()
	{
		myTransform = transform;
		animator = (tk2dSpriteAnimator)GetComponent(typeof(tk2dSpriteAnimator));
	}

	private void OnTriggerEnter(Collider trig)
	{
		if (trig.name.Contains("ground obstacle hit box"))
		{
			((StunnedBehavior)trig.transform.parent.GetComponent(typeof(StunnedBehavior))).enabled = true;
			DestroyObstacle();
		}
		else if (trig.name.Contains("powerup wave") && ((MoveWaveAlongScreenBehavior)trig.GetComponent(typeof(MoveWaveAlongScreenBehavior))).hasStartedWave)
		{
			// The handler unsubscribes itself, so each wave hit leads to one removal.
			animator.AnimationCompleted += OnPowerupWaveDestruction;
			animator.Play("ice_break");
		}
	}

	private void OnPowerupWaveDestruction(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		animator.AnimationCompleted -= OnPowerupWaveDestruction;
		// The pillar's current lane picks its spawn manager.
		SpawnManager spawnManager = LaneManager.instance.spawns[((MoveToLaneBehavior)GetComponent(typeof(MoveToLaneBehavior))).currentLane];
		spawnManager.laneContents.Remove(base.gameObject);
		// Removing the last object in the lane spawns a new row.
		if (spawnManager.laneContents.Count <= 0)
		{
			spawnManager.SpawnNewRow(false, false, false);
		}
		// The pool name is the object name with "(Clone)" removed.
		PrefabManager.instance.ObjectPool(base.gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(base.gameObject);
	}

	public void DestroyObstacle()
	{
		// Does not restart the break animation if a break clip is already playing.
		if (!animator.CurrentClip.name.Contains("break"))
		{
			animator.Play("ice_break");
		}
		string key = StatisticsManager.numIcePillarsHitKey;
		StatisticsManager.IncrementStatistic(key, false);
		// Enabling is what starts the countdown, because OnEnable resets timeUntilExplosion.
		base.enabled = true;
	}

	private void OnEnable()
	{
		timeUntilExplosion = timeToDelayExplosion;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispacther)
	{
		timeUntilExplosion -= Time.deltaTime;
		if (timeUntilExplosion <= 0f)
		{
			int currentLane = ((MoveToLaneBehavior)GetComponent(typeof(MoveToLaneBehavior))).currentLane;
			// The pool name includes the lane number, so lane 2 uses "icePillarLane2Explosion".
			// The explosion spawns at the pillar's x and y with z fixed at -12.
			GameObject gameObject = PrefabManager.instance.ObjectPool("icePillarLane" + currentLane + "Explosion").Spawn(new Vector3(myTransform.position.x, myTransform.position.y, -12f));
			ParticleSystem particleSystem = (ParticleSystem)gameObject.GetComponent(typeof(ParticleSystem));
			particleSystem.Emit(60);
			// Disabling removes the soft-update handler, so the explosion spawns only once per
			// enable.
			base.enabled = false;
		}
	}
}
