using UnityEngine;

// Represents spawning revive powerups. Inherits from SpawnBehavior
//  which allows for generic functionality.
public class PowerupSpawn : SpawnBehavior {

	private void OnEnable() {
		if (pool == null) {
			pool = PrefabManager.instance.ObjectPool("powerup");
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// One-shot. After the delay it spawns exactly one powerup in currentLane and then disables
	/// itself. isSpawning guards against a second call in the same tick.
	/// </summary>
	private void SoftUpdate(GameObject dispatcher) {
		timeToDelay -= Time.deltaTime;
		if (timeToDelay <= 0 && !isSpawning) {
			// This is VERY IMPORTANT, as we will occasionally call SoftUpdate
			//  more than once in a frame & thus spawn too many poros.
			isSpawning = true;

			Transform lane = LaneManager.instance.lanes[currentLane].transform;

			// Forced to 1, so the loop runs once.
			maxSpawns = 1;
			for (int i = 0; i < maxSpawns; ++i) {
				// z is fixed at 3 instead of following the lane.
				GameObject powerup = pool.Spawn(new Vector3(lane.position.x
					                                            + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd,
				                                            0f,
				                                            3f));

				MoveToLaneBehavior moveToLaneBehavior = powerup.GetComponent<MoveToLaneBehavior>();
				moveToLaneBehavior.currentLane = currentLane;
				moveToLaneBehavior.enabled = false;
				moveToLaneBehavior.enabled = true;

				RunAwayFromPlayerBehavior runningBehavior = powerup.GetComponent<RunAwayFromPlayerBehavior>();
				runningBehavior.SetType(Enums.SpecialPoroType.Static, false);
				runningBehavior.enabled = true;
				
				// Added to laneContents so the lane tracks it.
				LaneManager.instance.spawns[currentLane].laneContents.Add(powerup);
			}
			isSpawning = false;
			enabled = false;
		}
	}
}
