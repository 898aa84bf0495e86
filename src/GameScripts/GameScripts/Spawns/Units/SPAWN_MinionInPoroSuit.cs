using UnityEngine;

public class MinionInPoroSuitSpawn : SpawnBehavior
{
	public bool isIntro;

	private void OnEnable()
	{
		if (pool == null)
		{
			pool = PrefabManager.instance.ObjectPool("minionInPoroSuit");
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
		Transform transform = LaneManager.instance.lanes[currentLane].transform;
		maxSpawns = 1;
		for (int i = 0; i < maxSpawns; i++)
		{
			GameObject gameObject = pool.Spawn(new Vector3(transform.position.x + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0f, 3f), Quaternion.identity);
			gameObject.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
			gameObject.GetComponent<MoveToLaneBehavior>().enabled = false;
			gameObject.GetComponent<MoveToLaneBehavior>().enabled = true;
			gameObject.GetComponent<RunAwayFromPlayerBehavior>().SetType(Enums.SpecialPoroType.MinionInAPoroSuit, false);
			gameObject.GetComponent<RunAwayFromPlayerBehavior>().enabled = true;
			if (isIntro)
			{
				int num = 0;
				switch (currentLane)
				{
				case 1:
					num = 1;
					break;
				case 2:
					num = 4;
					break;
				case 3:
					num = 3;
					break;
				case 4:
					num = 5;
					break;
				case 5:
					num = 2;
					break;
				}
				gameObject.transform.Translate(num * -0.1f - 1.15f, 0f, 0f);
				gameObject.GetComponent<RunAwayFromPlayerBehavior>().matchPlayer = true;
			}
			gameObject.GetComponent<FollowTargetScript>().enabled = false;
			RunAlongTrackBehavior component = gameObject.GetComponent<RunAlongTrackBehavior>();
			component.enabled = false;
			TossedMinionMovementBehavior component2 = gameObject.GetComponent<TossedMinionMovementBehavior>();
			component2.enabled = false;
			PunchedMinionMovementBehavior component3 = gameObject.GetComponent<PunchedMinionMovementBehavior>();
			component3.enabled = false;
			gameObject.GetComponent<BoxCollider>().enabled = true;
			Transform transform2 = gameObject.transform.Find("teleport base");
			transform2.GetComponent<MeshRenderer>().enabled = false;
			Transform transform3 = gameObject.transform.Find("teleport beam");
			transform3.GetComponent<MeshRenderer>().enabled = false;
			transform3.GetComponent<tk2dSprite>().SetSprite("poro-teleport-01");
			ShadowBehavior component4 = gameObject.GetComponent<ShadowBehavior>();
			component4.followParent = true;
			component4.followBlitz = false;
			component4.baseY = -0.08695138f;
			component4.enabled = true;
			LaneManager.instance.spawns[currentLane].laneContents.Add(gameObject);
			gameObject.GetComponent<tk2dSpriteAnimator>().PlayFrom("idle", 0f);
		}
		isSpawning = false;
		base.enabled = false;
	}
}
