using UnityEngine;

// Represents spawning Twitch's Manhole. Inherits from SpawnBehavior
//  which allows for generic functionality.
public class TwitchManholeSpawn : SpawnBehavior {

	private void OnEnable() {
		if (pool == null) {
			pool = PrefabManager.instance.ObjectPool("twitchManhole");
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// One-shot. After the delay it spawns one manhole in currentLane and then disables itself.
	/// </summary>
	private void SoftUpdate(GameObject dispatcher) {
		timeToDelay -= Time.deltaTime;
		if (timeToDelay <= 0 && !isSpawning) {
			// This is VERY IMPORTANT, as we will occasionally call SoftUpdate
			//  more than once in a frame & thus spawn too many poros.
			isSpawning = true;

			Transform lane = LaneManager.instance.lanes[currentLane].transform;

			maxSpawns = 1;
			for (int i = 0; i < maxSpawns; ++i) {
				// CONTRACT: NO DELIBERATE Z POSITION MANIPULATION
				GameObject manhole = pool.Spawn(new Vector3(lane.position.x + 0.25f
				                                               + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd,
				                                               0f,
				                                            -0.0001f));
				MoveToLaneBehavior moveToLaneBehavior = manhole.GetComponent<MoveToLaneBehavior>();
				moveToLaneBehavior.currentLane = currentLane;
				moveToLaneBehavior.enabled = false;
				moveToLaneBehavior.enabled = true;

				RunAwayFromPlayerBehavior runningBehavior = manhole.GetComponent<RunAwayFromPlayerBehavior>();
				runningBehavior.SetType(Enums.SpecialPoroType.Static, false);
				runningBehavior.enabled = true;

				// Starting from time 0 replays the peek on a reused pooled manhole.
				manhole.GetComponent<tk2dSpriteAnimator>().PlayFrom("manhole_peek", 0.0f);

				// Registered in laneContents, unlike the boss projectiles.
				LaneManager.instance.spawns[currentLane].laneContents.Add(manhole);
			}
			isSpawning = false;
			enabled = false;
		}
	}
}
