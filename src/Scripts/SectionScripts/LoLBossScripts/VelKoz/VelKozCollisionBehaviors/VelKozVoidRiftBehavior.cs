/*
 * Runs the void rift attack as a timed sequence: move to the player's lane, open a pooled rift
 * beside the boss, show its hit part, close it, then request a new action. Each step waits on an
 * event from lane movement, animation or unspawning. That event resets currentTime and sets the
 * next ready flag, and SoftUpdate performs the step once its configured wait has passed. The has
 * flags make each step run once per enable.
 */
using UnityEngine;

public class VelKozVoidRiftBehavior : MonoBehaviour {
	public float timeToWaitBeforeMovingToLane;
	public float timeToWaitBeforeMakingRift;
	public float timeToWaitBeforeOpeningRift;
	public float timeToWaitBeforeClosingRift;
	public float timeToWaitBeforeSettingNewAction;

	Transform myTransform;
	MoveToLaneBehavior moveToLane;

	Transform playerTransform;
	Transform cameraTransform;

	Transform voidRift;
	Transform voidRiftHit;
	GameObjectPool voidRiftPool;

	float currentTime;
	bool hasMovedToLane;
	bool hasMadeRift;
	bool hasOpenedRift;
	bool hasClosedRift;

	bool isReadyToMakeRift;
	bool isReadyToOpenRift;
	bool isReadyToCloseRift;
	bool isReadyToSetNewAction;

	void Awake () {
		myTransform = transform;
		moveToLane = GetComponent<MoveToLaneBehavior>();

		playerTransform = ChampionManager.instance.playerTransform;
		cameraTransform = Camera.main.transform;

		voidRiftPool = PrefabManager.instance.ObjectPool("voidRift");
	}

	void OnEnable () {
		currentTime = 0;
		hasMovedToLane = false;
		hasMadeRift = false;
		hasOpenedRift = false;
		hasClosedRift = false;
		isReadyToMakeRift = false;
		isReadyToOpenRift = false;
		isReadyToCloseRift = false;
		isReadyToSetNewAction = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}


	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate (GameObject dispatcher) {
		// The else-if chain does at most one step per update; while a step awaits its event no
		// branch matches and only the timer advances.
		currentTime += Time.deltaTime;
		if (!hasMovedToLane) {
			if (currentTime >= timeToWaitBeforeMovingToLane) {
				// Moving waits both for the delay and for the boss to be no further than 0.9 right
				// of the camera.
				if (myTransform.position.x <= cameraTransform.position.x + 0.9f) {
					MoveToLane();
				}
			}
		} else if (!hasMadeRift && isReadyToMakeRift) {
			if (currentTime >= timeToWaitBeforeMakingRift) {
				MakeRift();
			} 
		} else if (!hasOpenedRift && isReadyToOpenRift) {
			if (currentTime >= timeToWaitBeforeOpeningRift) {
				OpenRift();
			}
		} else if (!hasClosedRift && isReadyToCloseRift) {
			if (currentTime >= timeToWaitBeforeClosingRift) {
				CloseRift();
			}
		} else if (isReadyToSetNewAction) {
			if (currentTime >= timeToWaitBeforeSettingNewAction) {
			  	SetNewAction();
			}
		}
	}

	void MoveToLane () {
		hasMovedToLane = true;
		// The lane is clamped to 1 through 5; e.g. a closest index of 0 becomes 1 and 7 becomes 5.
		int lane = Mathf.Clamp(LaneManager.instance.ClosestLaneIndexToObject(playerTransform), 1, 5);
		moveToLane.enabled = false;
		moveToLane.currentLane = lane;
		moveToLane.overrideInitialPlacement = true;
		moveToLane.forceMovement = true;
		moveToLane.overrideJump = true;
		moveToLane.overrideAdjustZ = true;
		moveToLane.OnArrival += SetReadyToMakeRift;
		moveToLane.enabled = true;
	}

	void SetReadyToMakeRift (GameObject e) {
		// Handlers remove themselves first, so the shared movement, animator or unspawn component
		// does not call them again on later use.
		moveToLane.OnArrival -= SetReadyToMakeRift;
		currentTime = 0;
		isReadyToMakeRift = true;
	}

	void MakeRift () {
		hasMadeRift = true;
		VelKozAnimationController.instance.PlayVoidRiftAnimation();
		// The rift spawns at a fixed x offset left of the boss, at the boss's height and z 0.01.
		voidRift = voidRiftPool.Spawn(new Vector3(myTransform.position.x - 1.446535f, myTransform.position.y, 0.01f)).transform;
		voidRift.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
		tk2dSpriteAnimator sa = voidRift.GetComponent<tk2dSpriteAnimator>();
		sa.PlayFrom("void_rift_open", 0);
		sa.AnimationCompleted += SetReadyToOpenRift;

		voidRiftHit = voidRift.transform.Find("hit");
		// The hit part is placed in front, hidden, reset to its first frame and has its collider
		// off until OpenRift.
		voidRiftHit.position = new Vector3(voidRiftHit.position.x, voidRiftHit.position.y, -0.031f);
		voidRiftHit.GetComponent<MeshRenderer>().enabled = false;
		voidRiftHit.GetComponent<tk2dSpriteAnimator>().StopAndResetFrame();
		voidRiftHit.GetComponent<BoxCollider>().enabled = false;

		BPRSoundManager.instance.PlaySound(Constants.instance.VELKOZ_VOID_RIFT_SOUND, 1);
	}

	void SetReadyToOpenRift (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		animator.AnimationCompleted -= SetReadyToOpenRift;
		// Only the end of the opening clip advances the sequence; the rift then loops while
		// waiting to open.
		if (clip.name == "void_rift_open") {
			currentTime = 0;
			isReadyToOpenRift = true;
			animator.PlayFrom("void_rift_loop", 0);
		}
	}

	void OpenRift () {
		hasOpenedRift = true;
		// Showing the hit part, playing its clip and enabling its collider let the rift hit; the
		// clip's completion ends that window.
		voidRiftHit.GetComponent<MeshRenderer>().enabled = true;
		tk2dSpriteAnimator sa = voidRiftHit.GetComponent<tk2dSpriteAnimator>();
		sa.Play();
		sa.AnimationCompleted += SetReadyToCloseRift;

		voidRiftHit.GetComponent<BoxCollider>().enabled = true;
	}

	void SetReadyToCloseRift (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		animator.AnimationCompleted -= SetReadyToCloseRift;
		if (clip.name == "void_rift_hit") {
			// Hides the hit part and turns off its collider as soon as its clip ends.
			voidRiftHit.GetComponent<MeshRenderer>().enabled = false;
			voidRiftHit.GetComponent<BoxCollider>().enabled = false;
			currentTime = 0;
			isReadyToCloseRift = true;
		}
	}

	void CloseRift () {
		hasClosedRift = true;
		UnspawnAfterAnimationCompleteBehavior uaacb = voidRift.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
		// The rift unspawns after its animation, and OnUnspawn then leads to the final wait.
		uaacb.enabled = true;
		uaacb.OnUnspawn += SetReadyToSetNewAction;
	}

	void SetReadyToSetNewAction (GameObject e) {
		voidRift.GetComponent<UnspawnAfterAnimationCompleteBehavior>().OnUnspawn -= SetReadyToSetNewAction;
		currentTime = 0;
		isReadyToSetNewAction = true;
	}

	void SetNewAction () {
		VelKozBossManager.instance.SetNewAction();
		// Disabling removes SoftUpdate from the handler through OnDisable.
		enabled = false;
	}
}
