/*
 * Spawns one pooled gangplank object once a countdown runs out, then switches itself off. While
 * enabled it is registered with SoftPauseScript's soft-update handler, and each tick counts
 * timeToDelay down by the frame time. Disabling itself at the end unregisters the handler through
 * OnDisable.
 */
using UnityEngine;

public class GangplankSpawn : SpawnBehavior
{
	private void OnEnable()
	{
		if (pool == null)
		{
			pool = PrefabManager.instance.ObjectPool("gangplank");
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
		// Waits until the countdown reaches zero or below. The isSpawning flag blocks a second
		// spawn while one is in progress.
		if (!(timeToDelay <= 0f) || isSpawning)
		{
			return;
		}
		isSpawning = true;
		maxSpawns = 1;
		for (int i = 0; i < maxSpawns; i++)
		{
			// Spawns behind the camera's left edge. With the camera at x 10 and distanceToAdd 0.5,
			// the object appears at (7.5, 1, -0.5).
			GameObject gameObject = pool.Spawn(new Vector3(Camera.main.transform.position.x - 2f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 1f, -0.5f), Quaternion.identity);
			gameObject.GetComponent<RunAlongTrackBehavior>().enabled = true;
		}
		isSpawning = false;
		// Disabling runs OnDisable, which stops further ticks, so one enable yields one spawn.
		base.enabled = false;
	}
}
