/*
 * Runs the Guardian Angel revive: refills lives, spawns an angel poro at the left edge of the
 * view, and soft-pauses the game. It stays paused until ResumeGame unpauses it, flashes the screen
 * and refreshes the UI. While enabled, SoftUpdate checks whether every lane poro is off screen to
 * the right and counts toward timeToRevive. When the time is reached it disables the component,
 * which unregisters both handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuardianAngelBehavior : MonoBehaviour {

	public float timeToRevive;
	public float flashTime;

	private GameObjectPool angelPoroPool;
	private float currentTime;

	[HideInInspector]
	public Vector3 deathPosition;

	[HideInInspector]
	public bool isReviving;

	[HideInInspector]
	public bool allPorosOffScreen;

	private void OnEnable() {

		// The pool is looked up once and reused on later revives.
		if (angelPoroPool == null) {
			angelPoroPool = PrefabManager.instance.ObjectPool("angelPoro");
		}

		currentTime = 0;
			isReviving = false;

			HealthManager.instance.lives = LivesUIManager.instance.maxLives;

			// Spawns at the camera's left edge, adjusted for aspect ratio, at the death height but
			// no higher than 0.05, and in front at z -1.
			GameObject angelPoro = angelPoroPool.Spawn(new Vector3(Camera.main.transform.position.x - 1.55f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, Mathf.Min(deathPosition.y, 0.05f), -1)); 
			AngelPoroMovementBehavior angelPoroBehavior = angelPoro.GetComponent<AngelPoroMovementBehavior>();
			angelPoroBehavior.enabled = false;
			// Switching off and on restarts the angel poro's movement even if the pooled object
			// returns with it already enabled.
			angelPoroBehavior.enabled = true;

			SoftPauseScript.softPaused = true;

			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftPause);
			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.InitialSoftUpdate, SoftUpdate);


		}

		private void OnDisable() {
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftPause);
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.InitialSoftUpdate, SoftUpdate);
		}

		private void SoftPause(GameObject dispatcher) {
		}

		public void ResumeGame() {
			// Zeroing the clock here means timeToRevive is measured from the resume rather than
			// from OnEnable.
			currentTime = 0;
			isReviving = true;

			SoftPauseScript.softPaused = false;
			CameraManager.instance.FlashScreen(flashTime);

			LivesUIManager.instance.UpdateUI(LivesUIManager.instance.maxLives, false, false);

			LivesUIManager.instance.PlayGuardianAngelSequence();

			BPRSoundManager.instance.PlayCurrentMusic();


			// Reset things other than the player
			GameObject.Find("item 1 window").GetComponent<SetUpgradeIconBehavior>().UpdateIcon(true);
			GameObject.Find("item 2 window").GetComponent<SetUpgradeIconBehavior>().UpdateIcon(true);
		}

		private void SoftUpdate(GameObject dispatcher) {
			allPorosOffScreen = true;

			for (var i = 0; i < LaneManager.instance.spawns.Length; i++) {
				List<GameObject> poroList = LaneManager.instance.spawns[i].laneContents;

				for (var j = 0; j < poroList.Count; j++) {
					// A poro counts as on screen when it is left of camera x + 1.75 plus the
					// aspect offset. One such poro keeps the flag false; break only ends that
					// lane's loop.
					if (poroList[j].transform.position.x < CameraManager.instance.main.transform.position.x + 1.75f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd) {
						allPorosOffScreen = false;
						break;
					}

				}
			}

			currentTime += Time.deltaTime;
			if (currentTime >= timeToRevive) {

				enabled = false;
			}
		}
	}
