/*
 * Handles the player's death by either spending a one-time Guardian Angel revive or running the
 * game-over sequence. On the game-over path, OnEnable halts and tidies active systems, enables
 * Nashor's eat behaviour and registers SoftUpdate. SoftUpdate removes slow poros past the camera
 * and brings the run speed linearly to zero. After Nashor reports eating the player and a further
 * wait, it saves results and opens the game-over popup. BaronNashorGameOverEatPlayerBehavior sets
 * hasBeenEaten as the handoff, and the static instance lets it reach this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndGameBehavior : MonoBehaviour {

	/// <summary>
	/// Assigned in each Awake, so it refers to whichever instance woke last.
	/// </summary>
	private static EndGameBehavior mInstance;

	public static EndGameBehavior instance {
		get {
			return mInstance;
		}
	}

	// PUBLIC VARIABLES
	public bool gameIsOver;
	public float timeToComeToStop;
	public float timeToWaitAfterBeingEaten;

	// PRIVATE VARIABLES
	private float slowDownSpeed;
	private float timeToSwitchScreens;

	/// <summary>
	/// Allows one Guardian Angel revive per level load; cleared in Awake and OnLevelWasLoaded.
	/// </summary>
	public bool hasRevived;
	public bool hasBeenEaten;
	private bool hasPlayedStopAnimation;

	private void Awake() {
		mInstance = this;
		gameIsOver = false;
		hasRevived = false;
	}

	private void OnLevelWasLoaded(int level) {
		hasRevived = false;
	}

	private void OnEnable() {

			// Game over happens without the upgrade or after it has been used; otherwise the else
			// branch revives instead.
			if (!UpgradeManager.instance.UpgradesContain(Enums.UpgradeNames.GuardianAngel) || hasRevived) {

				BPRSoundManager.instance.StopAllMusic(0.5f);

				gameIsOver = true;

				SpeedManager.instance.shouldUpdate = false;

				// A fixed deceleration that reaches zero in timeToComeToStop seconds; for example,
				// speed 6 over 2 seconds gives 3 units per second.
				slowDownSpeed = SpeedManager.instance.currentSpeed / timeToComeToStop;
				timeToSwitchScreens = timeToWaitAfterBeingEaten;

				MultiplierManager.instance.ResetMultiplier(false);

				PrefabManager.instance.ObjectPool("magePoroBeam").UnspawnAll();
				PrefabManager.instance.ObjectPool("extraLifePickup").UnspawnAll();

				BossManager.instance.EndBossAttacks();

				if (BossManager.instance.currentManager != null) { // The current boss behaviors essentially need to be disabled; we have to do it explicitly otherwise our bosses will go off the screen too if they're moving too fast
					BossManager.instance.currentManager.enabled = false;
				}

				SetInitialSaveData();

				if (LuluAnimationController.instance != null && GameObject.Find("pix(Clone)") != null) {
					LuluAnimationController.instance.MovePixToLulu();
				}

				if (!ChampionManager.instance.player.name.Contains("urf")) {
					SlowPlayerBehavior pixSlowScript = ChampionManager.instance.player.GetComponent<SlowPlayerBehavior>();
					pixSlowScript.enabled = false;
					pixSlowScript.DissipateEffect();

					ChampionManager.instance.player.GetComponent<FullSlowPlayerBehavior>().enabled = false;
				}

				ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>().speedFactor = 1;

				PlayerAnimationController.instance.PlayPixSlowDownSequence(false);

				Transform grab = ChampionManager.instance.playerTransform.FindChild("grab");
				if (grab != null) {
					GrabExpandBehavior grabExpand = grab.GetComponent<GrabExpandBehavior>();
					GrabRetractBehavior grabRetract = grab.GetComponent<GrabRetractBehavior>();
					if (grabExpand.enabled || grabRetract.enabled) {
						grabExpand.enabled = false;
						// Switching the retract component on and then off runs its enable and
						// disable handlers once without leaving it active.
						grabRetract.enabled = true;
						grabRetract.enabled = false;
						PlayerAnimationController.instance.PlayEndGrabAnimation();
					}

					Transform grabbedPoro = grab.FindChild("poro(Clone)");
					if (grabbedPoro != null) {
						grabbedPoro.GetComponent<PoroCollisionBehavior>().StuffPoro();
					}
				}

				GameManager.instance.baronNashor.GetComponent<BaronNashorGameOverEatPlayerBehavior>().enabled = true;

				// Cleared so the screen-switch countdown in SoftUpdate waits for this run's eat
				// event.
				hasBeenEaten = false;

				if (BossManager.instance.currentBoss == Enums.BossType.Annie) {
					BPRSoundManager.instance.StopSound(Constants.instance.ANNIE_TAKE_THAT_SOUND);
					BPRSoundManager.instance.StopSound(Constants.instance.ANNIE_YOU_SMELL_LIKE_BURNING_SOUND);

					BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_BEATEN_BY_A_LITTLE_GIRL_SOUND);
				}

				if (!ChampionManager.instance.player.name.Contains("urf")) {
					ChampionManager.instance.player.GetComponent<DeadlyVenomBehavior>().num = 0; // Make sure poison is turned off so that the player doesn't get hurt on the game over screen
				}

				Invoke("PlayGameOverStinger", 0.75f);

				// Turn off arrow manager
				ControlArrowManager.instance.enabled = false;
				ControlArrowManager.instance.FadeArrowsOut(true, true);

				hasPlayedStopAnimation = false;

				var braum = GameObject.FindGameObjectWithTag("standBehindBraum");
				if (braum != null) {
					braum.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = false;
				}

				SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
			} else {
				// Revive path: records the revive as used, hands control to GuardianAngelBehavior,
				// and disables this component so the next death can enable it again.
				hasRevived = true;
				gameIsOver = false;

				ChampionManager.instance.player.GetComponent<GuardianAngelBehavior>().enabled = true;

				enabled = false;
			}


	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		// Delete porogui
		for (var i = 0; i < LaneManager.instance.spawns.Length; i++) {
			var spawn = LaneManager.instance.spawns[i];

			for (var j = 0; j < spawn.laneContents.Count; j++) {
				var poro = spawn.laneContents[j];

				if (poro.GetComponent<RunBackToRightSideBehavior>() != null) {
					RunBackToRightSideBehavior run = poro.GetComponent<RunBackToRightSideBehavior>();
					if (run.enabled) {
						run.enabled = false;
					}
				}

				var porogui = poro.GetComponent<RunAwayFromPlayerBehavior>();
				if (porogui != null) {
					if (porogui.speedType == Enums.PoroSpeed.Static || porogui.speedType == Enums.PoroSpeed.Normal) {
						// Only static and normal-speed poros at least 1.55 units right of the
						// camera are removed. Each goes back to the pool named after the object
						// without its "(Clone)" suffix.
						if (poro.transform.position.x >= CameraManager.instance.main.transform.position.x + 1.55f) {
							spawn.laneContents.Remove(poro);
							PrefabManager.instance.ObjectPool(poro.name.Replace("(Clone)", string.Empty)).Unspawn(poro);
						}
					}
				}
			}
		}

		if (SpeedManager.instance.currentSpeed > 0) {
			// Mathf.Max keeps the speed from going below zero when a frame's step overshoots.
			SpeedManager.instance.currentSpeed = Mathf.Max(0, SpeedManager.instance.currentSpeed - slowDownSpeed * Time.deltaTime);
		}

		if (SpeedManager.instance.currentSpeed <= 0) {
			// The stop animation plays once, on the first frame the speed is zero.
			if (!hasPlayedStopAnimation) {
				PlayerAnimationController.instance.PlayGameOverAnimation();
				hasPlayedStopAnimation = true;
			}

			if (hasBeenEaten) {
				timeToSwitchScreens -= Time.deltaTime;
				// The countdown runs only while stopped and eaten, so the popup opens
				// timeToWaitAfterBeingEaten seconds after the later of those two events.
				if (timeToSwitchScreens <= 0) {
					SetFinalSaveData();

					SoftPauseScript.softPaused = true;

					PopupManager.instance.currentPopup = Enums.PopupType.GameOver;

					// The results-screen callout shows at most once, and only when total gold
					// covers the cheapest upgrade.
					if (!UpgradeManager.instance.hasShownResultsScreenCallout && CurrencyManager.instance.totalGold >= UpgradeManager.instance.CheapestUpgradePrice()) {
						UpgradeManager.instance.hasShownResultsScreenCallout = true;
						PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ResultsScreenCallout;
					}

					enabled = false;
				}

			}
		}

	}

	private void PlayGameOverStinger() {
		BPRSoundManager.instance.PlayMusic(Constants.instance.GAME_OVER_STINGER, 0.25f, 0, false);
	}

	public void SetInitialSaveData() {
		AchievementsManager.SaveAchievements();

		StatisticsManager.SaveStatistics();

		EventManager.instance.QueueEvent(new GameEndedEvent());
	}

	public void SetFinalSaveData(bool isFromEndGame = false) {
		// Read before any update, so the game-over screen gets the previous best even when this
		// run beats it.
		int oldHighScore = PoroManager.instance.highScore;
		// High scores are recorded only in infinite mode, and only a strictly higher catch count
		// replaces and reports one.
		if (GameManager.instance.isInfiniteMode && PoroManager.instance.numPorosCaught > PoroManager.instance.highScore) {
			PoroManager.instance.highScore = PoroManager.instance.numPorosCaught;
			SocialGamingManager.instance.ReportScore(PoroManager.instance.highScore, Constants.instance.INFINITE_MODE_LEADERBOARD_INDEX);
		}


		SaveDataManager.instance.Save();

		SetGameOverScreenInfoBehavior.instance.oldScore = oldHighScore;
		SetGameOverScreenInfoBehavior.instance.isFromEndGame = isFromEndGame;
		SetGameOverScreenInfoBehavior.instance.enabled = true;

	}

}
