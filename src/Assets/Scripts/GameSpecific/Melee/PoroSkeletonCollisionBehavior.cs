/*
 * Runs a lane obstacle's break sequence and a delayed explosion. A trigger from a ground obstacle
 * hit box stuns that collider's parent and calls DestroyObstacle. A started powerup wave plays the
 * break clip and, when the clip finishes, returns the object to its pool. DestroyObstacle enables
 * this component. OnEnable then arms the countdown and registers SoftUpdate, which spawns the
 * explosion and disables the component, and that unregisters the tick.
 */
using System;
using UnityEngine;

public class PoroSkeletonCollisionBehavior : MonoBehaviour
{
	public float timeToDelayExplosion;

	private Transform myTransform;

	private tk2dSpriteAnimator animator;

	private float timeUntilExplosion;

	private void Awake()
	{
		this.myTransform = base.transform;
		this.animator = base.GetComponent<tk2dSpriteAnimator>();
	}

	private void OnTriggerEnter(Collider trig)
	{
		if (trig.name.Contains("ground obstacle hit box"))
		{
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
			this.DestroyObstacle();
		}
		else if (trig.name.Contains("powerup wave") && trig.GetComponent<MoveWaveAlongScreenBehavior>().hasStartedWave)
		{
			// The handler is subscribed before Play so that the completion of this clip reaches
			// it.
			this.animator.AnimationCompleted += this.OnPowerupWaveDestruction;
			this.animator.Play("skeleton_break");
		}
	}

	private void OnPowerupWaveDestruction(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// Unsubscribing first keeps the handler from running again when the pooled object plays a
		// later clip.
		animator.AnimationCompleted -= this.OnPowerupWaveDestruction;
		SpawnManager spawnManager = LaneManager.instance.spawns[base.GetComponent<MoveToLaneBehavior>().currentLane];
		spawnManager.laneContents.Remove(base.gameObject);
		// An emptied lane gets a new row at once.
		if (spawnManager.laneContents.Count <= 0)
		{
			spawnManager.SpawnNewRow(false, false, false);
		}
		// The pool name is the instance name with "(Clone)" removed, for example "skeleton(Clone)"
		// gives "skeleton".
		PrefabManager.instance.ObjectPool(base.gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(base.gameObject);
	}

	public void DestroyObstacle()
	{
		// If a break clip is already current, it is not restarted.
		if (!this.animator.CurrentClip.name.Contains("break"))
		{
			this.animator.Play("skeleton_break");
		}
		string key = StatisticsManager.numPoroSkeletonsHitKey;
		StatisticsManager.IncrementStatistic(key, false);
		// Enabling the component runs OnEnable, which starts the explosion countdown.
		base.enabled = true;
	}

	private void OnEnable()
	{
		this.timeUntilExplosion = this.timeToDelayExplosion;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
	}

	private void SoftUpdate(GameObject dispacther)
	{
		// Time counts down only on soft-update ticks, so it does not advance while that dispatcher
		// holds updates back.
		this.timeUntilExplosion -= Time.deltaTime;
		if (this.timeUntilExplosion <= 0f)
		{
			int currentLane = base.GetComponent<MoveToLaneBehavior>().currentLane;
			// The pool name is built from the lane number, so lane 2 gives
			// "poroSkeletonLane2Explosion"; the explosion is placed at this object's x and y with
			// z fixed at -12.
			GameObject gameObject = PrefabManager.instance.ObjectPool("poroSkeletonLane" + currentLane + "Explosion").Spawn(new Vector3(this.myTransform.position.x, this.myTransform.position.y, -12f), Quaternion.identity, default(Vector3), null);
			ParticleSystem blood = gameObject.transform.FindChild("blood").GetComponent<ParticleSystem>();
			blood.Emit(30);
			ParticleSystem bones = gameObject.transform.FindChild("bones").GetComponent<ParticleSystem>();
			bones.Emit(30);
			// Disabling the component unregisters the tick, so each enable produces one explosion.
			base.enabled = false;
		}
	}
}
