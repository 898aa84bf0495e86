/*
 * Runs the split-screen backdrop shown when the boss-defeating punch lands, then hands off to
 * BossDefeatEffectManager. Enabling the component does several things: it soft-pauses the game,
 * tweens the two background halves in, shifts the player, punched object and boss along z, and
 * registers SoftUpdate. SoftUpdate counts down, starts the streaks and flash, and disables the
 * component when time runs out. OnDisable then swaps SoftUpdate for PostUpdate. PostUpdate waits
 * for certain player sprite frames, then tweens the halves back out and records the victory
 * through RealDisable. HideMeshes undoes the z shifts and only acts once the component is
 * disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class PunchEffectBackgroundManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so instance returns whichever of these woke last.
	/// </summary>
	private static PunchEffectBackgroundManager mInstance = null;
	public static PunchEffectBackgroundManager instance { get { return mInstance; } }
	
	#region Public Variables
	
	#region Timing
	
	public float timeToArriveAtMiddle;
	public float timeToStayOnScreen;
	public float relativeTimeToStartStreaks;

	#endregion

	#region Transforms

	private Transform myTransform;
	private Transform player;
	/// <summary>
	/// Shifted along z while the effect runs and set to null by HideMeshes, so it has to be
	/// assigned again before each effect.
	/// </summary>
	[HideInInspector] public Transform punchedObject;
	private Transform boss;

	private TweenPosition leftHalf;
	private TweenPosition rightHalf;

	public MeshRenderer leftHalfMesh;
	public MeshRenderer rightHalfMesh;

	#endregion

	#region Streaks

	private float currentTime;
	private float totalTime;

	private List<PunchEffectBackgroundStreakBehavior> streaks;

	private bool hasStartedStreaks;
	
	#endregion

	#region Flash
	
	private PunchEffectBackgroundFlashBehavior flash;
	
	private bool hasShownFlash;

	#endregion

	#region Punch logic

	private tk2dSprite playerSprite;

	#endregion

	#region Z Adjusting

	private AdjustZPositionBasedOnYPosition playerZAdjust;
	private AdjustZPositionBasedOnYPosition punchedObjectZAdjust;
	private AdjustZPositionBasedOnYPosition bossZAdjust;

	#endregion
	
	#region Deadly venom

	private DeadlyVenomBehavior deadlyVenom;

	#endregion

	#endregion

	void Awake () {
		mInstance = this;

		myTransform = transform;
		// This object sits directly under the player, so the parent is the player transform; the
		// sprite, z adjuster and venom lookups below all go through it.
		player = myTransform.parent;

		Transform left = myTransform.Find("left");
		leftHalf = left.GetComponent<TweenPosition>();
		leftHalfMesh = left.GetComponent<MeshRenderer>();

		Transform right = myTransform.Find("right");
		rightHalf = right.GetComponent<TweenPosition>();
		rightHalfMesh = right.GetComponent<MeshRenderer>();

		streaks = new List<PunchEffectBackgroundStreakBehavior>();
		Transform streaksTransform = myTransform.FindChild("streaks");
		for (int i = 0; i < streaksTransform.childCount; i++) {
			streaks.Add(streaksTransform.GetChild(i).GetComponent<PunchEffectBackgroundStreakBehavior>());
		}

		flash = myTransform.Find("flash").GetComponent<PunchEffectBackgroundFlashBehavior>();

		playerSprite = player.Find("sprites").FindChild("body").GetComponent<tk2dSprite>();

		playerZAdjust = player.GetComponent<AdjustZPositionBasedOnYPosition>();
		
		deadlyVenom = player.GetComponent<DeadlyVenomBehavior>();
	}

	void OnEnable () {
		// The soft-pause flag stays raised for the whole effect and is lowered again in OnDisable.
		SoftPauseScript.softPaused = true;
		
		deadlyVenom.num = 0;

		leftHalf.duration = timeToArriveAtMiddle;
		leftHalf.ResetToBeginning();
		leftHalf.PlayForward();
		
		rightHalf.duration = timeToArriveAtMiddle;
		rightHalf.ResetToBeginning();
		rightHalf.PlayForward();
		
		BPRSoundManager.instance.StopAllMusic(1);
		BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_DEFEAT_BACKGROUND_EFFECT_SOUND, 1.5f);

		// currentTime counts down from the full span. For example, 0.5 s to arrive plus 1.5 s on
		// screen gives 2 s before SoftUpdate ends the effect.
		totalTime = timeToArriveAtMiddle + timeToStayOnScreen;
		currentTime = totalTime;
		
		GameObject bossObject = BossManager.instance.currentBossObject;
		if (bossObject != null) {
			boss = bossObject.transform;
		}

		// Player, punched object and boss get distinct z shifts (-16, -16.15, -17.15), which fixes
		// their depth order against each other. HideMeshes adds back the same amounts. Their z
		// adjusters are switched off so they cannot overwrite the shift.
		player.Translate(0, 0, -16);
		playerZAdjust.enabled = false;

		if (punchedObject != null) {
			punchedObject.Translate(0, 0, -16.15f);
			punchedObjectZAdjust = punchedObject.GetComponent<AdjustZPositionBasedOnYPosition>();
		}

		if (boss != null) {
			boss.Translate(0, 0, -17.15f);
			bossZAdjust = boss.GetComponent<AdjustZPositionBasedOnYPosition>();
			if (bossZAdjust != null) {
				bossZAdjust.enabled = false;
			}
		}
		
		leftHalfMesh.enabled = true;
		rightHalfMesh.enabled = true;

		UIVisibilityManager.instance.SetVisible(false);

		hasStartedStreaks = false;

		hasShownFlash = false;

		Transform streaksTransform = myTransform.FindChild("streaks");
		// The streaks are placed from the camera's x offset from the player. If the camera is 3
		// units right of the player, the streaks sit at local x -3 - 0.9 = -3.9.
		float camOffsetFromPlayerForX = CameraManager.instance.main.transform.position.x - player.position.x;
		streaksTransform.localPosition = new Vector3(-camOffsetFromPlayerForX - 0.9f, 0, -1);

		// The handler is registered under SoftPause because the game was just soft-paused;
		// OnDisable removes it.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.softPaused = false;

		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
		// PostUpdate keeps running after this component is disabled, until RealDisable removes it.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, PostUpdate);
	}

	void SoftUpdate (GameObject dispatcher) {
		currentTime -= Time.deltaTime;

		// Streaks switch on once, when the remaining time falls to the given fraction of the
		// total. With a total of 2 s and a fraction of 0.75, they start at 1.5 s left, which is
		// 0.5 s in.
		if (!hasStartedStreaks && currentTime <= totalTime * relativeTimeToStartStreaks) {
			hasStartedStreaks = true;
			for (int i = 0; i < streaks.Count; i++) {
				streaks[i].enabled = true;
			}
		}

		// This block runs only on the first tick after enabling.
		if (!hasShownFlash) {
			hasShownFlash = true;
			flash.enabled = true;

			BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_DEFEAT_BACKGROUND_EFFECT_SHEEN_SOUND, 1.5f);
			
			// So that the player cannot collect the power-up that has just spawned
			if (GameObject.Find("tibbers(Clone)") != null) {
				PrefabManager.instance.ObjectPool("tibbers").Unspawn(GameObject.Find("tibbers(Clone)"));
			}
		}
		
		// BossDefeatEffectManager is enabled before this component disables itself. Disabling
		// triggers OnDisable, which clears the soft pause and hands control to PostUpdate.
		if (currentTime <= 0) {
			// Fixes bug where animation is still visible in the background before the champion model is replaced in BossDefeatEffectManager
			PlayerAnimationController.instance.FinishUppercutAnimation(true);
			
			BossDefeatEffectManager.instance.enabled = true;
			enabled = false;
		}
	}

	void PostUpdate (GameObject dispatcher) {
		if (player != null && playerSprite != null) {
			// The target frame depends on the player object's name: names containing thresh wait
			// for uppercut-06, and all others wait for uppercut-07. The bosspunch-11 and
			// bosspunch-12 frames also end the wait.
			int frameNum = player.name.Contains("thresh") ?  6 : 7;
			if (playerSprite.CurrentSprite.name.Contains("uppercut-0" + frameNum)
				|| playerSprite.CurrentSprite.name.Contains("bosspunch-11") || playerSprite.CurrentSprite.name.Contains("bosspunch-12")) {
				// The halves leave in half the time they took to arrive.
				leftHalf.duration = timeToArriveAtMiddle / 2;
				leftHalf.PlayReverse();

				rightHalf.duration = timeToArriveAtMiddle / 2;
				rightHalf.PlayReverse();

				for (int i = 0; i < streaks.Count; i++) {
					streaks[i].enabled = false;
				}

				// This branch is reached once, because RealDisable removes this handler.
				RealDisable();
			}
		}
	}

	void RealDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, PostUpdate);

		if (BossManager.instance != null) {
			// The statistic name joins the current boss and the base champion, so each pair gets
			// its own victory counter.
			string statName = "num" + BossManager.instance.currentBoss + "VictoriesAs" + ChampionManager.instance.currentBaseChampion;
			StatisticsManager.IncrementStatistic(statName, true);
		}

		if (EventManager.instance != null) {
			EventManager.instance.QueueEvent(new BossDefeatedEvent(BossManager.instance.currentBoss));

			BossManager.instance.CheckForConsecutiveKills();
		}
	}

	public void HideMeshes () {
		// Nothing happens while the effect is still enabled. Afterwards each z shift from OnEnable
		// is reversed by the same amount.
		if (!enabled) {
			UIVisibilityManager.instance.SetVisible(true);

			leftHalfMesh.enabled = false;
			rightHalfMesh.enabled = false;

			player.Translate(0, 0, 16);
			playerZAdjust.enabled = true;

			if (punchedObject != null) {
				punchedObject.Translate(0, 0, 16.15f);
				punchedObject = null;
			}

			if (boss != null) {
				boss.Translate(0, 0, 17.15f);
			}
		}
	}

}
