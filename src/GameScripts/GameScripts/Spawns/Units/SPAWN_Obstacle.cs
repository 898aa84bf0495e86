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
		string text = "yordleSnapTrap";
		string text2 = "snap_trap_open";
		switch (obstacleType)
		{
		case Enums.ObstacleType.Mud:
			text = "mud";
			text2 = string.Empty;
			break;
		case Enums.ObstacleType.Boulder:
			text = "boulder";
			text2 = "boulder_roll";
			break;
		case Enums.ObstacleType.TreeStump:
			text = "treeStump";
			text2 = "stump_idle";
			break;
		case Enums.ObstacleType.IcePillar:
			text = "icePillar";
			text2 = "ice_idle";
			break;
		}
		pool = PrefabManager.instance.ObjectPool(text);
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
				if (text != "boulder")
				{
					gameObject.GetComponent<RunAwayFromPlayerBehavior>().SetType(Enums.SpecialPoroType.Static, false);
					gameObject.GetComponent<RunAwayFromPlayerBehavior>().enabled = true;
				}
				else
				{
					gameObject.GetComponent<MissileMovementBehavior>().enabled = true;
				}
				if (text2 != string.Empty)
				{
					gameObject.GetComponent<tk2dSpriteAnimator>().Play(text2);
				}
				LaneManager.instance.spawns[currentLane].laneContents.Add(gameObject);
			}
		}
		isSpawning = false;
		base.enabled = false;
	}
}
