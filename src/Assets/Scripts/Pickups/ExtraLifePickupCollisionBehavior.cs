/*
 * Handles an extra-life pickup that the player can bump, grab and then consume. A poro hit box
 * contact pushes a loose pickup away, but once PrepSqueeze has attached it to a grab point,
 * contact marks it activated instead. A later contact with the pickup at or left of the hit box's
 * far edge calls DestroySelf. DestroySelf grants a life, or gold when lives are full, frees the
 * pickup's lane slot and returns it to its pool. OnEnable clears the per-use flags because pooled
 * instances are reused.
 */
using UnityEngine;

public class ExtraLifePickupCollisionBehavior : GrabbableCollisionBehavior {
	public bool hasStartedSqueeze;
	public bool hasBeenPulled;
	Transform myTransform;
	GameObjectPool pool;
	bool hasCollided;
	bool hasActivated;
	bool hasFinishedActivation;
	RunAwayFromPlayerBehavior run;
	float currentTime;
	ShadowBehavior shadow;
	tk2dSpriteAnimator animator;
	
	private Transform textEffectPanel;
	
	private Camera mainCamera;
	private Transform cameraTransform;
	
	void Awake() {
		myTransform = transform;
		// The pool key is the instance name without Unity's "(Clone)" suffix; DestroySelf falls
		// back to Destroy when no pool is returned.
		pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));
		run = GetComponent<RunAwayFromPlayerBehavior>();
		shadow = GetComponent<ShadowBehavior>();
		animator = myTransform.Find("sprite").GetComponent<tk2dSpriteAnimator>();
		textEffectPanel = GameObject.Find("Text Effect Panel").transform;
		mainCamera = Camera.main;
		cameraTransform = mainCamera.transform;
	}

	/// <summary>
	/// Pooled pickups are re-enabled rather than recreated, so a reused instance must start
	/// ungrabbed and unactivated.
	/// </summary>
	void OnEnable() {
		hasStartedSqueeze = false;
		hasBeenPulled = false;
		hasCollided = false;
		hasActivated = false;
	}
	
	void OnTriggerStay(Collider trig) {
		if(trig.name.Contains("poro hit box")) {
			if(!hasActivated) {
				// hasCollided stops one continuing contact from bumping or activating again until
				// OnTriggerExit clears it.
				if(!hasCollided) {
					hasCollided = true;
					
					// A parent exists only after PrepSqueeze attached the pickup to the grab
					// point; a loose pickup is bumped instead.
					if(myTransform.parent != null) {
						ActivatePowerup();
					} else {
						run.enabled = false;
						GetComponent<PowerupBumpBehavior>().enabled = true;
						EventManager.instance.QueueEvent(new PowerupBumpedEvent(gameObject));
					}
				}
			} else {
				// Example: a hit box at x 2.0 whose collider is 0.5 wide consumes the pickup once
				// its x is 2.5 or less; the width is the collider's unscaled local size.
				if(myTransform.position.x <= (trig.transform.position + new Vector3(trig.GetComponent<BoxCollider>().size.x, 0f)).x) {
					DestroySelf();
				}
			}
		}
	}

	void OnTriggerExit(Collider trig) {
		hasCollided = false;
	}

	/// <summary>
	/// The guard makes repeated grabs do nothing until DestroySelf clears the flag, and hasCollided
	/// is reset so the next poro contact, now with a parent, activates the pickup.
	/// </summary>
	public override void PrepSqueeze (Transform grab) {
		if(!hasStartedSqueeze) {
			hasStartedSqueeze = true;
			run.enabled = false;
			shadow.followParent = false;
			shadow.followBlitz = true;
			myTransform.parent = grab;
			myTransform.localPosition = new Vector3(0f, 0f, 0.01f);
			animator.StopAndResetFrame();
			hasCollided = false;
		}
	}

	public override void SqueezeSelf ()
	{
	}
	
	public override void PullSelf (bool fromPowerup = false) {
		hasBeenPulled = true;
	}
	
	public void DestroySelf(bool activate = true) {
		SpawnManager currentSpawn = LaneManager.instance.spawns[GetComponent<MoveToLaneBehavior>().currentLane];
		currentSpawn.laneContents.Remove(gameObject);
		// When this was the last object in its lane, a new row is spawned so the lane is refilled.
		if(currentSpawn.laneContents.Count <= 0) {
			currentSpawn.SpawnNewRow(false, false, false);
		}
		myTransform.parent = null;
		
		if(activate) {
			// Example: with MAX_LIVES 3 and 2 lives, lives becomes 3; at 3 lives the gold branch
			// runs instead.
			if(HealthManager.instance.lives < Constants.instance.MAX_LIVES) {
				
				HealthManager.instance.lives = Mathf.Min(Constants.instance.MAX_LIVES, HealthManager.instance.lives + 1);
				// The life indicator spawns at the player's offset from the camera, raised by 0.2.
				Vector3 pos = ChampionManager.instance.playerTransform.position - Camera.main.transform.position;
				GameObject update = PrefabManager.instance.ObjectPool("extraLife").Spawn(new Vector3(pos.x, pos.y + 0.2f, 0), Quaternion.identity, Vector3.zero);
				ExtraLifeMovementBehavior movement = update.GetComponent<ExtraLifeMovementBehavior>();
				// Turning the behavior off and on again runs its OnDisable and OnEnable,
				// restarting it on the reused pooled object.
				movement.enabled = false;
				movement.enabled = true;
			} else {
				
				CurrencyManager.instance.currentGold += Constants.instance.EXTRA_LIFE_PICKUP_GOLD;

				GameObject newText = (GameObject)PrefabManager.instance.ObjectPool("bonusPointsNGUI").Spawn(Vector3.zero, Quaternion.identity, Vector3.zero);
				newText.transform.parent = textEffectPanel;
				// The bonus text is placed in panel pixels, 0.5 right of the player relative to
				// the camera's x and 0.15 above the player.
				newText.transform.localPosition = new Vector3(
					PixelPerfect.ToPixels(ChampionManager.instance.playerTransform.position.x + 0.5f - cameraTransform.position.x, mainCamera),
					PixelPerfect.ToPixels(ChampionManager.instance.playerTransform.position.y + 0.15f, mainCamera), 
					0);
				BonusTextEffectBehavior effect = newText.GetComponent<BonusTextEffectBehavior>();
				effect.enabled = false;
				effect.enabled = true;
				UILabel label = newText.transform.Find("text").GetComponent<UILabel>();
				label.text = string.Format("{0}\n+{1}{2}", Localization.Get("bonusgold text"), NumberFormatTool.FormattedNumber(Constants.instance.EXTRA_LIFE_PICKUP_GOLD), Localization.Get("gold"));
			}
			BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_EXTRA_LIFE_SOUND, 0.5f);
		}

		EventManager.instance.QueueEvent(new PowerupLostEvent(gameObject));
		if(pool != null) {
			pool.Unspawn(gameObject);
		} else {
			Destroy(gameObject);
		}
		
		PlayerAnimationController.instance.doorState = 3;
		
		// The grab flags are cleared so this instance can be grabbed again when it is next
		// spawned.
		hasStartedSqueeze = false;
		hasBeenPulled = false;
	}

	void ActivatePowerup() {
		hasActivated = true;
	}
}
