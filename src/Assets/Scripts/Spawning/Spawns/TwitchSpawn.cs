/*
 * Starts the Twitch boss fight after a delay. OnEnable fetches the "twitch" pool, also requests
 * the "deadlyVenomEffect" pool without keeping the result, and registers SoftUpdate. When
 * timeToDelay runs out, SoftUpdate spawns one object above the lane and sets up its lane movement
 * and track running. It then turns on the Twitch animation controller and boss manager, and
 * disables itself, which unregisters it.
 */
using UnityEngine;

// Represents spawning Twitch's boss fight. Inherits from SpawnBehavior
//  which allows for generic functionality.
public class TwitchSpawn : SpawnBehavior {

	private void OnEnable() {
		if (pool == null) {
			pool = PrefabManager.instance.ObjectPool("twitch");
			PrefabManager.instance.ObjectPool("deadlyVenomEffect");
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// isSpawning guards against a second spawn if SoftUpdate runs twice in one frame.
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
				GameObject projectile = pool.Spawn(new Vector3(lane.position.x + 0.25f
				                                               + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd,
				                                               0.525f,
				                                               3f));
				MoveToLaneBehavior moveToLaneBehavior = projectile.GetComponent<MoveToLaneBehavior>();
				moveToLaneBehavior.currentLane = currentLane;
				moveToLaneBehavior.enabled = false;
				moveToLaneBehavior.enabled = true;

				RunAlongTrackBehavior runningBehavior = projectile.GetComponent<RunAlongTrackBehavior>();
				runningBehavior.enabled = true;

				TwitchAnimationController animationController = TwitchAnimationController.instance;
				animationController.enabled = true;
				
				TwitchBossManager bossManager = TwitchBossManager.instance;
				bossManager.enabled = true;
			}
			isSpawning = false;
			// Disabling fires OnDisable, so each enable spawns at most once.
			enabled = false;
		}
	}
}
