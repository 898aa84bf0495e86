/*
 * Spawns one unit after the delay and sets it up to run away from the player as a special type. It
 * switches off the follow, track, toss and punch movement components and hides the teleport
 * renderers. When isIntro is set, each lane's unit is pushed back by its own amount, so the group
 * starts staggered. The finished unit is added to its lane's contents list.
 */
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
				int staggerSteps = 0;
				// Any lane outside 1 to 5 keeps 0 steps and is offset by only -1.15.
				switch (currentLane)
				{
				case 1:
					staggerSteps = 1;
					break;
				case 2:
					staggerSteps = 4;
					break;
				case 3:
					staggerSteps = 3;
					break;
				case 4:
					staggerSteps = 5;
					break;
				case 5:
					staggerSteps = 2;
					break;
				}
				// The offset is -0.1 per step minus 1.15. Lane 2 has 4 steps, giving -0.4 - 1.15 =
				// -1.55; lane 1 gives -1.25.
				gameObject.transform.Translate(staggerSteps * -0.1f - 1.15f, 0f, 0f);
				gameObject.GetComponent<RunAwayFromPlayerBehavior>().matchPlayer = true;
			}
			gameObject.GetComponent<FollowTargetScript>().enabled = false;
			RunAlongTrackBehavior runAlongTrack = gameObject.GetComponent<RunAlongTrackBehavior>();
			runAlongTrack.enabled = false;
			TossedMinionMovementBehavior tossedMovement = gameObject.GetComponent<TossedMinionMovementBehavior>();
			tossedMovement.enabled = false;
			PunchedMinionMovementBehavior punchedMovement = gameObject.GetComponent<PunchedMinionMovementBehavior>();
			punchedMovement.enabled = false;
			gameObject.GetComponent<BoxCollider>().enabled = true;
			// Transform.Find returns null when no child has this exact name, and the next line
			// would then throw.
			Transform teleportBase = gameObject.transform.Find("teleport base");
			teleportBase.GetComponent<MeshRenderer>().enabled = false;
			Transform teleportBeam = gameObject.transform.Find("teleport beam");
			teleportBeam.GetComponent<MeshRenderer>().enabled = false;
			// Sets the named beam frame while the beam renderer is hidden.
			teleportBeam.GetComponent<tk2dSprite>().SetSprite("poro-teleport-01");
			ShadowBehavior shadow = gameObject.GetComponent<ShadowBehavior>();
			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = -0.08695138f;
			shadow.enabled = true;
			// The unit is added to the lane's contents only after all its components are
			// configured.
			LaneManager.instance.spawns[currentLane].laneContents.Add(gameObject);
			// PlayFrom with time 0 starts the idle clip from its beginning.
			gameObject.GetComponent<tk2dSpriteAnimator>().PlayFrom("idle", 0f);
		}
		isSpawning = false;
		base.enabled = false;
	}
}
