/*
 * Keeps one globally reachable PowerupManager that decides which pickup to spawn, spawns it and
 * later removes it. CreatePowerup counts life or snax requests, uses shouldSpawnLife or
 * shouldSpawnSnax to pick a pooled prefab, sets up its movement, shadow and animation components,
 * then takes back the poros or row-clear bonuses that paid for it. When a pickup finishes falling,
 * StartPowerupAnimation plays its sprite. On each soft update, AutoCollectPowerups finds a live
 * pickup by its clone name, destroys it and spawns a collect effect at its position. Awake must
 * run before other code reads instance.
 */
using System;
using UnityEngine;

public class PowerupManager : MonoBehaviour {
	
	//singleton
	private static PowerupManager mInstance;
	/// <summary>
	/// Set only in Awake, so it reads null until a PowerupManager has woken; a second instance
	/// replaces the first.
	/// </summary>
	public static PowerupManager instance {
		get { 
			return mInstance;
		}
	}
	
	/// <summary>
	/// Compared with numLivesSpawned, which CreatePowerup increments before it chooses; with a
	/// value of 2 and no other condition true, spawns one and two are extra lives and spawn three
	/// becomes a stand-behind-Braum pickup.
	/// </summary>
	public int numLivesToSpawnBeforeBraum;
	public int numLivesSpawned;
	
	/// <summary>
	/// Works like the life threshold, but with numSnaxSpawned, choosing between the snax pickup and
	/// the plain powerup.
	/// </summary>
	public int numSnaxToSpawnBeforeTeleport;
	public int numSnaxSpawned;
	
	/// <summary>
	/// In Freljord and Shurima the counter is ignored, so an extra life appears only while an
	/// object tagged standBehindBraum exists or Baron Nashor is the boss; in other areas, staying
	/// at or below the threshold is also enough.
	/// </summary>
	public bool shouldSpawnLife {
		get {
			GameObject[] braumBehindObj = GameObject.FindGameObjectsWithTag("standBehindBraum");
			if (BackgroundManager.instance.currentBackground == Enums.BackgroundAreas.Freljord ||  BackgroundManager.instance.currentBackground == Enums.BackgroundAreas.Shurima)
			{
				return (braumBehindObj.Length > 0 || BossManager.instance.currentBoss == Enums.BossType.BaronNashor);
			}
			
			return (numLivesSpawned <= numLivesToSpawnBeforeBraum || braumBehindObj.Length > 0 || BossManager.instance.currentBoss == Enums.BossType.BaronNashor);
		}
	}
	
	public bool shouldSpawnSnax {
		get { 
			return (numSnaxSpawned <= numSnaxToSpawnBeforeTeleport);
		}
	}
	
	/// <summary>
	/// True when any of the four pickup names is present in the scene, as found by CurrentPowerup.
	/// </summary>
	public bool powerupExists {
		get {
			return CurrentPowerup() != null;
		}
	}
	
	void Awake () {
		mInstance = this;
		Init();
	}
	
	void OnLevelWasLoaded (int level) {
	
	}
	
	void OnEnable () {
		// Needs SoftPauseScript.instance to exist already; SoftUpdate then runs only while this
		// component is enabled.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
	}
	
	void OnDisable () {
		// Removing with a fresh delegate works because .NET delegates compare equal when target
		// and method match.
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
	}
	
	void SoftUpdate (GameObject e) {
		AutoCollectPowerups();
	}
	
	
	void Init () {
		numLivesSpawned = 0;
		numSnaxSpawned = 0;
	}
	
	//returns the object of the current powerup
	public GameObject CurrentPowerup () {
		// Searches by exact clone name in a fixed order (extra life, stand-behind-Braum, snax,
		// plain powerup) and returns the first match, so only one pickup is reported even if
		// several exist.
		GameObject correctObj = GameObject.Find("extraLifePickup(Clone)");
		if (correctObj != null) {
			return correctObj;
		}
		
		correctObj = GameObject.Find("standBehindBraumPickup(Clone)");
		if (correctObj != null) {
			return correctObj;
		}
		
		correctObj = GameObject.Find("poroSnaxPickup(Clone)");
		if (correctObj != null) {
			return correctObj;
		}
		
		correctObj = GameObject.Find("powerup(Clone)");
		if (correctObj != null) {
			return correctObj;
		}
		
		return null;
	}
	
	public bool HasMetLifeOrBraumConditions () {
		// The poro requirement must be met, and in story mode more than three rows must remain;
		// with NumRowsToClear of 20, 16 cleared passes (19 < 20) but 17 fails (20 < 20).
		return (PoroManager.instance.nextLifePoros >= Constants.instance.POROS_FOR_EXTRA_LIFE && (GameManager.instance.isInfiniteMode || LaneManager.instance.numRowsCleared + 3 < LaneManager.instance.NumRowsToClear()));
	}
	
	public bool HasMetSnaxOrTeleportConditions () {
		// Requires no active boss, the same rows-remaining rule, and at least
		// NUM_ROW_CLEARS_FOR_POWERUP row-clear bonuses; the negated "less than" makes this
		// "greater than or equal".
		return (BossManager.instance.currentBoss == Enums.BossType.None && (GameManager.instance.isInfiniteMode || LaneManager.instance.numRowsCleared + 3 < LaneManager.instance.NumRowsToClear()) && !(LaneManager.instance.numRowClearBonuses < Constants.instance.NUM_ROW_CLEARS_FOR_POWERUP));
	}
	
	public void CreatePowerup (bool extraLife, Transform poroTransform, int currentLane) {
		string powerupName = "powerup";
		if (extraLife) { 
			// The count goes up before shouldSpawnLife is read, so this spawn is already included
			// when the threshold is compared.
			instance.numLivesSpawned++;
			powerupName = shouldSpawnLife ? "extraLifePickup" : "standBehindBraumPickup";
		}
		else {
			instance.numSnaxSpawned++;
			powerupName = shouldSpawnSnax ? "poroSnaxPickup" : "powerup";
		}
		
		// The pickup is taken from the pool named after the prefab; that same name plus "(Clone)"
		// is what CurrentPowerup and AutoCollectPowerups search for.
		GameObject powerupObj = PrefabManager.instance.ObjectPool(powerupName).Spawn(poroTransform.position, Quaternion.identity);
	
		// The pickup keeps the lane it was spawned in but does not move between lanes; RunAway is
		// set to the static type and the pickup follows the camera target.
		MoveToLaneBehavior moveToLane = (MoveToLaneBehavior) powerupObj.GetComponent(typeof(MoveToLaneBehavior));		
		moveToLane.currentLane = currentLane;
		moveToLane.enabled = false;
		
		RunAwayFromPlayerBehavior runAway = (RunAwayFromPlayerBehavior) powerupObj.GetComponent(typeof(RunAwayFromPlayerBehavior));
		runAway.SetType(Enums.SpecialPoroType.Static);
		runAway.enabled = true;
		
		FollowTargetScript followTargetScript = (FollowTargetScript) powerupObj.GetComponent(typeof(FollowTargetScript));		
		followTargetScript.target = CameraManager.instance.cameraTarget;
		followTargetScript.enabled = true;
		
		float shadowYPosOffset = -0.081459f;
		
		FallToLaneBehavior fallToLane = (FallToLaneBehavior) powerupObj.GetComponent(typeof(FallToLaneBehavior));
		fallToLane.currentLane = currentLane;
		fallToLane.shadowY = shadowYPosOffset;
		fallToLane.enabled = false;
		// Subscribing here means each spawn adds one handler; StartPowerupAnimation removes it
		// again so a reused pooled object does not fire twice.
		fallToLane.OnFinished += StartPowerupAnimation;
		// Turning the component off and on forces Unity's disable and enable callbacks, even if
		// the pooled component was already enabled.
		fallToLane.enabled = true;
		
		ShadowBehavior shadowBehavior = (ShadowBehavior) powerupObj.GetComponent(typeof(ShadowBehavior));
		shadowBehavior.followParent = false;
		shadowBehavior.followBlitz = false;
		// The shadow is fixed to the lane's height plus the same offset given to
		// FallToLaneBehavior, instead of following the pickup.
		shadowBehavior.baseY = LaneManager.instance.lanes[currentLane].transform.position.y + shadowYPosOffset;
		shadowBehavior.enabled = true;
		
		tk2dSpriteAnimator animator = ((Transform) powerupObj.transform.FindChild("sprite")).GetComponent<tk2dSpriteAnimator>();
		// Holds the sprite on its first frame while the pickup falls; it plays once the fall
		// finishes.
		animator.StopAndResetFrame();
	
		AdjustZPositionBasedOnYPosition adjustZ = (AdjustZPositionBasedOnYPosition) powerupObj.GetComponent<AdjustZPositionBasedOnYPosition>();
		if (adjustZ != null) {
			adjustZ.enabled = false;
		}
		
		BPRSoundManager.instance.PlaySound(Constants.instance.PORO_POWERUP_SPAWN_SOUND, 0.5f);
		
		if (extraLife) {
			// Checked again after spawning: once the threshold has been passed, the counter
			// restarts at 0 so the cycle of lives then one Braum pickup repeats.
			if (!shouldSpawnLife) {
				numLivesSpawned = 0;
			}
			// Uses up the poros that HasMetLifeOrBraumConditions required.
			PoroManager.instance.nextLifePoros -= Constants.instance.POROS_FOR_EXTRA_LIFE;
		}
		else {
			if (!shouldSpawnSnax) {
				numSnaxSpawned = 0;
			}
			// Uses up the row-clear bonuses that HasMetSnaxOrTeleportConditions required.
			LaneManager.instance.numRowClearBonuses = 0;
		}
	}
	
	void StartPowerupAnimation (GameObject e) {
		// Unsubscribes first, so the handler runs once for each subscription made in
		// CreatePowerup.
		e.GetComponent<FallToLaneBehavior>().OnFinished -= StartPowerupAnimation;
	
		tk2dSpriteAnimator animator = ((Transform) e.transform.FindChild("sprite")).GetComponent<tk2dSpriteAnimator>();
		animator.PlayFrom(0);
	}
	
	/// <summary>
	/// Runs on every soft update and handles at most one pickup per call, in the same name order as
	/// CurrentPowerup; the life and Braum pickups pass true to DestroySelf and the others pass
	/// false.
	/// </summary>
	void AutoCollectPowerups () {
		Transform powerupTransform = null;
		GameObject extraLifePickup = GameObject.Find("extraLifePickup(Clone)");
		
		if (extraLifePickup != null) {
			powerupTransform = extraLifePickup.transform;
			extraLifePickup.GetComponent<ExtraLifePickupCollisionBehavior>().DestroySelf(true);
		}
		else {
			GameObject standBehindBraumPickup = GameObject.Find("standBehindBraumPickup(Clone)");
			
			if (standBehindBraumPickup != null) {
				powerupTransform = standBehindBraumPickup.transform;
				standBehindBraumPickup.GetComponent<StandBehindBraumPickupCollisionBehavior>().DestroySelf(true);
			}
			else {
				GameObject poroSnaxPickup = GameObject.Find("poroSnaxPickup(Clone)");
			
				if (poroSnaxPickup != null) {
					powerupTransform = poroSnaxPickup.transform;
					poroSnaxPickup.GetComponent<PoroSnaxPickupCollisionBehavior>().DestroySelf(false);
				}
				else {
					GameObject powerupPickup = GameObject.Find("powerup(Clone)");
					if (powerupPickup != null) {
						powerupTransform = powerupPickup.transform;
						powerupPickup.GetComponent<PowerupCollisionBehavior>().DestroySelf(false);
					}
				}
			}
		}
		
		if (powerupTransform != null) {
			// The position is read before destruction, and the collect effect is spawned there
			// only if some pickup was found.
			GameObject powerupCollectObj = PrefabManager.instance.ObjectPool("powerupCollect").Spawn(powerupTransform.position, Quaternion.identity);
			
			UnspawnAfterAnimationCompleteBehavior unspawnAfterAnimationComplete = (UnspawnAfterAnimationCompleteBehavior) powerupCollectObj.GetComponent(typeof(UnspawnAfterAnimationCompleteBehavior));
			// Toggling off and on restarts the pooled effect's enable logic; the follow script is
			// disabled while its target changes to the main camera.
			unspawnAfterAnimationComplete.enabled = false;
			unspawnAfterAnimationComplete.enabled = true;
			
			FollowTargetScript followTargetScript = (FollowTargetScript) powerupCollectObj.GetComponent(typeof(FollowTargetScript));		
			followTargetScript.enabled = false;
			followTargetScript.target = Camera.main.transform;
			followTargetScript.enabled = true;
		}
	}
}
