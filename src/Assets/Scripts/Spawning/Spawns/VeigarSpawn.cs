using UnityEngine;

// Represents spawning Veigar's boss fight, which is different from starting
//  Veigar's postBoss scene. Inherits from SpawnBehavior
//  which allows for generic functionality.
public class VeigarSpawn : SpawnBehavior {

	private void OnEnable() {
		if (pool == null) {
			pool = PrefabManager.instance.ObjectPool("veigar");
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// One-shot. After the delay it spawns one staff in currentLane and then disables itself.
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
				// Same placement as the other boss spawns: 0.25 past the lane edge, height 0.525,
				// z 3.
				GameObject staff = pool.Spawn(new Vector3(lane.position.x + 0.25f
				                                          + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd,
				                                          0.525f,
				                                          3f));
				MoveToLaneBehavior moveToLaneBehavior = staff.GetComponent<MoveToLaneBehavior>();
				moveToLaneBehavior.currentLane = currentLane;
				moveToLaneBehavior.enabled = false;
				moveToLaneBehavior.enabled = true;

				RunAlongTrackBehavior runningBehavior = staff.GetComponent<RunAlongTrackBehavior>();
				runningBehavior.enabled = true;

				// The shared singleton controller is enabled on each spawn. The staff is not added
				// to laneContents.
				VeigarAnimationController animationController = VeigarAnimationController.instance;
				animationController.enabled = true;
			}
			isSpawning = false;
			enabled = false;
		}
	}
}
