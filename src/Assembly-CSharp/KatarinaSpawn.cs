/*
 * Waits out a delay on the soft-update tick, then spawns one pooled unit at the head of its lane
 * and switches itself off. The pool is cached on the first enable, and turning the component off
 * removes the tick subscription, so each enable gives one spawn.
 */
using UnityEngine;

public class KatarinaSpawn : SpawnBehavior
{
	private void OnEnable()
	{
		if (pool == null)
		{
			pool = PrefabManager.instance.ObjectPool("katarina");
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		timeToDelay -= Time.deltaTime;
		// Waits until the countdown reaches zero; the isSpawning flag also blocks a second spawn
		// from starting while one is in progress.
		if (!(timeToDelay <= 0f) || isSpawning)
		{
			return;
		}
		isSpawning = true;
		Transform transform = LaneManager.instance.lanes[currentLane].transform;
		maxSpawns = 1;
		for (int i = 0; i < maxSpawns; i++)
		{
			// The x position is the lane's x plus 0.25 plus the aspect-ratio offset. For example,
			// a lane at 2 with distanceToAdd 0.5 gives 2.75.
			GameObject gameObject = pool.Spawn(new Vector3(transform.position.x + 0.25f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0.525f, 3f), Quaternion.identity);
			MoveToLaneBehavior laneMovement = gameObject.GetComponent<MoveToLaneBehavior>();
			laneMovement.currentLane = currentLane;
			laneMovement.enabled = false;
			laneMovement.enabled = true;
			gameObject.GetComponent<RunAlongTrackBehavior>().enabled = true;
			KatarinaAnimationController.instance.enabled = true;
		}
		isSpawning = false;
		base.enabled = false;
	}
}
