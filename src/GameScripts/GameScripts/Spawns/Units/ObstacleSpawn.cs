/*
 * Spawns one obstacle of the configured type into a lane after the delay, then disables itself.
 * The type selects both the pool and the animation clip. Boulders move through missile movement,
 * and every other type uses the static run-away behaviour. Each spawned obstacle is added to its
 * lane's contents.
 */
using UnityEngine;

public class ObstacleSpawn : SpawnBehavior
{
	public Enums.ObstacleType obstacleType;

	private void OnEnable()
	{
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
		// These defaults apply to any obstacle type that the switch below does not name.
		string poolName = "yordleSnapTrap";
		string clipName = "snap_trap_open";
		switch (obstacleType)
		{
		case Enums.ObstacleType.Mud:
			poolName = "mud";
			// An empty clip name means no animation is played for mud.
			clipName = string.Empty;
			break;
		case Enums.ObstacleType.Boulder:
			poolName = "boulder";
			clipName = "boulder_roll";
			break;
		case Enums.ObstacleType.TreeStump:
			poolName = "treeStump";
			clipName = "stump_idle";
			break;
		case Enums.ObstacleType.IcePillar:
			poolName = "icePillar";
			clipName = "ice_idle";
			break;
		}
		// The pool is looked up on every spawn instead of being cached, because it depends on
		// obstacleType. If it is null, nothing spawns, but the component still disables itself.
		pool = PrefabManager.instance.ObjectPool(poolName);
		if (pool != null)
		{
			Transform transform = LaneManager.instance.lanes[currentLane].transform;
			maxSpawns = 1;
			for (int i = 0; i < maxSpawns; i++)
			{
				GameObject gameObject = pool.Spawn(new Vector3(transform.position.x + 0.25f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0f, -0.0001f), Quaternion.identity);
				gameObject.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
				gameObject.GetComponent<MoveToLaneBehavior>().enabled = false;
				gameObject.GetComponent<MoveToLaneBehavior>().enabled = true;
				// The branch is chosen by pool name, so only the boulder case takes the missile
				// branch.
				if (poolName != "boulder")
				{
					gameObject.GetComponent<RunAwayFromPlayerBehavior>().SetType(Enums.SpecialPoroType.Static, false);
					gameObject.GetComponent<RunAwayFromPlayerBehavior>().enabled = true;
				}
				else
				{
					gameObject.GetComponent<MissileMovementBehavior>().enabled = true;
				}
				// This skips Play only for the empty name that mud sets.
				if (clipName != string.Empty)
				{
					gameObject.GetComponent<tk2dSpriteAnimator>().Play(clipName);
				}
				LaneManager.instance.spawns[currentLane].laneContents.Add(gameObject);
			}
		}
		isSpawning = false;
		base.enabled = false;
	}
}
