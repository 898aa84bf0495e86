/*
 * Brings in the Lissandra unit from the pool once its countdown expires. It registers for soft
 * updates while enabled and counts timeToDelay down on each tick. On the first tick at or below
 * zero, it places one instance next to the lane picked by currentLane. It then resets the
 * instance's behaviours so that only lane movement, track running and the entrance are active.
 * Finally it disables itself.
 */
using UnityEngine;

public class LissandraSpawn : SpawnBehavior
{
	private void OnEnable()
	{
		if (pool == null)
		{
			pool = PrefabManager.instance.ObjectPool("lissandra");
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
		// currentLane is used as an index into LaneManager's lanes, so it must be a valid index.
		Transform transform = LaneManager.instance.lanes[currentLane].transform;
		maxSpawns = 1;
		for (int i = 0; i < maxSpawns; i++)
		{
			// Unlike the units spawned behind the camera, this one spawns ahead of the lane's x.
			// With a lane x of 4 and distanceToAdd 0.5, it appears at (4.75, 0, 3).
			GameObject gameObject = pool.Spawn(new Vector3(transform.position.x + 0.25f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0f, 3f), Quaternion.identity);
			gameObject.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
			// Switching the behaviour off and then on makes Unity run its OnDisable and OnEnable
			// again. This happens even if the spawned object already had it enabled, so the new
			// currentLane takes effect.
			gameObject.GetComponent<MoveToLaneBehavior>().enabled = false;
			gameObject.GetComponent<MoveToLaneBehavior>().enabled = true;
			gameObject.GetComponent<RunAlongTrackBehavior>().enabled = true;
			gameObject.GetComponent<LissandraEntranceBehavior>().enabled = true;
			// Every other Lissandra behaviour is turned off, whatever state the spawned object
			// arrives in. The object therefore starts in its entrance phase only.
			gameObject.GetComponent<LissandraShootingBehavior>().enabled = false;
			gameObject.GetComponent<FollowPlayerBehavior>().enabled = false;
			gameObject.GetComponent<LissandraChargeIceShotBehavior>().enabled = false;
			gameObject.GetComponent<LissandraFireIceShotBehavior>().enabled = false;
			gameObject.GetComponent<LissandraSummonPorosBehavior>().enabled = false;
			gameObject.GetComponent<LissandraMoveTowardsPlayerBehavior>().enabled = false;
			gameObject.GetComponent<LissandraBumpPlayerToMiddleBehavior>().enabled = false;
			gameObject.GetComponent<LissandraMoveAroundPlayerBehavior>().enabled = false;
			gameObject.GetComponent<LissandraBossManager>().enabled = false;
			gameObject.GetComponent<MoveToPositionRelativeToTargetBehavior>().enabled = false;
			gameObject.GetComponent<LissandraClawBehavior>().enabled = false;
			gameObject.GetComponent<LissandraFireClawBehavior>().enabled = false;
		}
		isSpawning = false;
		base.enabled = false;
	}
}
