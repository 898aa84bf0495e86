using UnityEngine;

// Represents spawning Vel'Koz's projectile. Inherits from SpawnBehavior
//  which allows for generic functionality.
public class VelKozSpawn : SpawnBehavior {

	private Transform cameraTransform;
	
	private void Awake() {
		// Camera.main must exist by Awake, because the camera is cached only once.
		cameraTransform = Camera.main.transform;
	}

	private void OnEnable() {
		if (pool == null) {
			pool = PrefabManager.instance.ObjectPool("velkoz");
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		timeToDelay -= Time.deltaTime;
		if (timeToDelay <= 0 && !isSpawning) {
			// This is VERY IMPORTANT, as we will occasionally call SoftUpdate
			//  more than once in a frame & thus spawn too many poros.
			isSpawning = true;

			maxSpawns = 1;
			for (int i = 0; i < maxSpawns; ++i) {
				// x follows the camera, 0.9 to its right, not the lane. currentLane still goes to
				// MoveToLaneBehavior.
				GameObject projectile = pool.Spawn(new Vector3(cameraTransform.position.x + 0.9f,
				                                               0.0f,
				                                               3f));
				MoveToLaneBehavior moveToLaneBehavior = projectile.GetComponent<MoveToLaneBehavior>();
				moveToLaneBehavior.currentLane = currentLane;
				moveToLaneBehavior.enabled = false;
				moveToLaneBehavior.enabled = true;

				RunAlongTrackBehavior runningBehavior = projectile.GetComponent<RunAlongTrackBehavior>();
				runningBehavior.enabled = true;

				// This enables the shared singleton controller. The projectile is not added to
				// laneContents.
				VelKozAnimationController animationController = VelKozAnimationController.instance;
				animationController.enabled = true;
			}
			isSpawning = false;
			enabled = false;
		}
	}
}
