/*
 * Spawns one pooled Jinx unit behind the camera once the countdown runs out, then disables itself.
 * While enabled it listens for soft updates, counting timeToDelay down each tick. It sets the
 * spawned object's lane and leaves only lane movement, track running and the entrance behaviour
 * active.
 */
using UnityEngine;

public class JinxSpawn : SpawnBehavior
{
	private void OnEnable()
	{
		if (pool == null)
		{
			pool = PrefabManager.instance.ObjectPool("jinx");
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
		if (!(timeToDelay <= 0f) || isSpawning)
		{
			return;
		}
		isSpawning = true;
		maxSpawns = 1;
		for (int i = 0; i < maxSpawns; i++)
		{
			// Spawns behind the camera, as the gangplank does, but at y 0 and z 3. With the camera
			// at x 10 and distanceToAdd 0.5, it appears at (7.5, 0, 3).
			GameObject gameObject = pool.Spawn(new Vector3(Camera.main.transform.position.x - 2f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0f, 3f), Quaternion.identity);
			gameObject.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
			// The off-then-on toggle forces MoveToLaneBehavior's OnEnable to run again for the
			// newly assigned lane.
			gameObject.GetComponent<MoveToLaneBehavior>().enabled = false;
			gameObject.GetComponent<MoveToLaneBehavior>().enabled = true;
			gameObject.GetComponent<RunAlongTrackBehavior>().enabled = true;
			gameObject.GetComponent<JinxEntranceBehavior>().enabled = true;
			// All Jinx attack, follow and boss behaviours are switched off, so the object begins
			// in its entrance phase only.
			gameObject.GetComponent<JinxShootingBehavior>().enabled = false;
			gameObject.GetComponent<FollowPlayerBehavior>().enabled = false;
			gameObject.GetComponent<JinxChargeGunBehavior>().enabled = false;
			gameObject.GetComponent<JinxFireMissileBehavior>().enabled = false;
			gameObject.GetComponent<JinxTossChomperBehavior>().enabled = false;
			gameObject.GetComponent<JinxSummonPorosBehavior>().enabled = false;
			gameObject.GetComponent<JinxMoveTowardsPlayerBehavior>().enabled = false;
			gameObject.GetComponent<JinxBossManager>().enabled = false;
		}
		isSpawning = false;
		base.enabled = false;
	}
}
