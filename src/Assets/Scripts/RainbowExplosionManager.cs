/*
 * Times the rainbow power-up's clearing of poros in real seconds, then refills the lanes. OnEnable
 * resets the timer and registers SoftUpdate for both normal and soft-paused updates. SoftUpdate
 * destroys poros during a time window, restores the game time scale once, respawns rows once and
 * finally disables the component. If the component is disabled early, OnDisable forces the
 * respawn.
 */
using UnityEngine;

public class RainbowExplosionManager : MonoBehaviour {

	public float timeToDisplayExplosions;
	public float timeToReenableSpawns;
	public float timeToDestroyPoros;
	
	private float currentTime;

	private MoveWaveAlongScreenBehavior wave;
	
	private bool hasRecreatedSpawns;
	private bool hasDestroyedPoros;

	void Awake () {
		// A negative previous level index means this scene was the first one loaded, and Unity
		// does not call OnLevelWasLoaded for the first scene.
		if (ScreenManager.instance.previousLevelIndex < 0) {
			Init();
		}
	}

	void OnLevelWasLoaded (int level) {
		if (level == Constants.instance.GAME_SCREEN_INDEX) {
			Init();
		}
	}
	
	void Init () {
		// Players whose object name contains urf get no wave; SpawnNewPoros checks wave for null.
		if (!ChampionManager.instance.playerTransform.name.Contains("urf")) {
			wave = ChampionManager.instance.playerTransform.FindChild("powerup wave").GetComponent<MoveWaveAlongScreenBehavior>();
		}
	}

	void OnEnable () {
		currentTime = 0;
		
		hasRecreatedSpawns = false;
		hasDestroyedPoros = false;
		
		// Registering on both update types keeps the timer advancing whether or not the game is
		// soft-paused.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
		
		// Don't recreate spawns or destroy poros if disabled before this happens in the normal way - prevents game from freezing after paused immediately after landing on power-up
		hasDestroyedPoros = true;	
		// Respawning here stops the lanes staying empty when the effect is cut short before its
		// timed respawn.
		if (!hasRecreatedSpawns) {
			SpawnNewPoros();
		}
	}

	void SoftUpdate (GameObject dispatcher) {
		if (Time.timeScale != 0) {
			// Dividing by timeScale turns scaled delta back into real seconds: 0.008 at a scale of
			// 0.5 adds 0.016. At scale 0 the timer does not move.
			currentTime += Time.deltaTime / Time.timeScale;
		}
		
		// Within the window, every poro and poro-suit minion in every lane is destroyed on each
		// tick, which also catches ones added after the first pass.
		if (currentTime >= timeToDestroyPoros && currentTime < timeToDisplayExplosions + timeToReenableSpawns) {
			for (int i = 0; i < LaneManager.instance.spawns.Length; i++) {
				for (int j = 0; j < LaneManager.instance.spawns[i].laneContents.Count; j++) {
					GameObject content = LaneManager.instance.spawns[i].laneContents[j];
					
					if (content.name.Contains("poro(Clone)")) {
						content.GetComponent<PoroCollisionBehavior>().PowerupDestruction();
					} else if (content.name.Contains("minionInPoroSuit")) {
						content.GetComponent<MinionInPoroSuitCollisionBehavior>().PowerupDestruction();
					}
				}
			}
			
			if (!hasDestroyedPoros) {
				hasDestroyedPoros = true;
				Time.timeScale = GameManager.instance.gameTimeScale;
				CameraManager.instance.FlashScreen(0.05f);
				PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Happy, Enums.ExpressionPriority.Powerup, 4);
			}
		}

		if (!hasRecreatedSpawns && currentTime >= timeToDisplayExplosions + timeToReenableSpawns) {
			SpawnNewPoros();
		}
		
		if (currentTime >= timeToDisplayExplosions + 1) {
			enabled = false;
		}
	}

	void SpawnNewPoros () {
		if (wave != null) {
			wave.enabled = false;
		}
		
		if (Constants.instance != null) {
			// Lanes run from index 1 to NUM_LANES inclusive. Every lane is flagged
			// justFinishedPowerup, but only empty lanes get a new row.
			for (int i = 1; i <= Constants.instance.NUM_LANES; i++) {
				if (LaneManager.instance != null) {
					SpawnManager spawn = LaneManager.instance.spawns[i];
					if (spawn != null) {
						spawn.justFinishedPowerup = true;
						if (spawn.laneContents.Count <= 0) {
							spawn.SpawnNewRow(true, true);
						}
					}
				}
			}
		}
		
		PowerupComboManager.instance.ResetCombo(false);
		hasRecreatedSpawns = true;
	}

}
