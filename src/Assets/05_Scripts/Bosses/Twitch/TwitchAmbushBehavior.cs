/*
 * Runs one ambush hop for the boss. On enable it stops the poro-driven chase and switches
 * invisibility on, waiting timeAfterInvisibilityToStart only if invisibility was off, then plays
 * the hop animation. When ExecuteHop is called, it picks a random destination relative to the
 * camera and drives the shared MoveToPositionRelativeToTargetBehavior there. On arrival FinishHop
 * starts a countdown in SoftUpdate; after timeToWaitAfterHop the behaviour disables itself and
 * asks TwitchBossManager for the next action.
 */
using UnityEngine;

public class TwitchAmbushBehavior : MonoBehaviour {
	public float							timeToWaitAfterHop;

	public float							minBoundRelativeToCamera;
	public float							maxBoundRelativeToCamera;
	public float							minDistanceToMove;

	public float							timeAfterInvisibilityToStart;

	private Transform						myTransform;
	private Transform						cameraTransform;

	private MoveToPositionRelativeToTargetBehavior	move;
	private TwitchMoveTowardsPlayerBehavior			poroMovement;
	private TwitchInvisibilityBehavior				invisibility;

	private BoundedMovement							playerBounds;

	private float			currentTime;
	private bool			isReadyToCountdown;

	private void Awake() {
		myTransform = transform;

		Camera mainCam = Camera.main;
		cameraTransform = mainCam.transform as Transform;

		move = GetComponent<MoveToPositionRelativeToTargetBehavior>();
		poroMovement = GetComponent<TwitchMoveTowardsPlayerBehavior>();
		invisibility = GetComponent<TwitchInvisibilityBehavior>();

		playerBounds = ChampionManager.instance.player.GetComponent<BoundedMovement>();
	}

	private void OnEnable() {
		isReadyToCountdown = false;

		poroMovement.enabled = false;
		if (!invisibility.enabled) {
			invisibility.enabled = true;
			// The delay applies only when invisibility has just been switched on, so the fade has
			// time to run before the hop; if it was already on, the hop starts at once.
			Invoke("StartProcess", timeAfterInvisibilityToStart);
		}
		else {
			StartProcess();
		}

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		if (move != null) {
			// Clearing the mover's events and disabling it stops a hop in progress when the ambush
			// is cut short before FinishHop runs.
			move.ClearEvents();
			move.enabled = false;
		}

		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject e) {
		if (isReadyToCountdown) {
			currentTime += Time.deltaTime;

			if (currentTime >= timeToWaitAfterHop) {
				this.enabled = false;
				TwitchBossManager.instance.SetNewAction();
			}
		}
	}

	public void StartProcess() {
		TwitchAnimationController.instance.PlayHopAnimation();
	}

	public void ExecuteHop() {
		float relativeDestinationX = myTransform.position.x - cameraTransform.position.x;
		// The integer Random.Range excludes 3 and returns 0, 1 or 2, so the jump goes to the
		// lower-x side two times in three.
		bool shouldJumpTowardsPlayer = Random.Range(0, 3) >= 1;
		// The bounds override the coin toss. Example with min -2, max 6 and minDistanceToMove 2:
		// at x -1, -1 - 2 = -3 is below -2, so the boss jumps the other way to a random x between
		// 1 and 6.
		if (relativeDestinationX - minDistanceToMove < minBoundRelativeToCamera) {
			shouldJumpTowardsPlayer = false;
		}
		else if (relativeDestinationX + minDistanceToMove > maxBoundRelativeToCamera) {
			shouldJumpTowardsPlayer = true;
		}

		if (shouldJumpTowardsPlayer) {
			relativeDestinationX = Random.Range(minBoundRelativeToCamera, relativeDestinationX - minDistanceToMove);
		}
		else {
			relativeDestinationX = Random.Range(relativeDestinationX + minDistanceToMove, maxBoundRelativeToCamera);
		}

		// The vertical destination is any height inside the player's movement bounds.
		float relativeDestinationY = Random.Range(playerBounds.BOTTOM_BOUND, playerBounds.TOP_BOUND);

		move.timeToArriveAtDestination = 0.4f;
		move.relativeDestination = new Vector3(relativeDestinationX, relativeDestinationY, 0);
		// The destination is relative to the camera, so the hop lands at the same spot on screen
		// while the camera moves.
		move.target = cameraTransform;
		move.moveX = move.moveY = true;
		move.moveZ = false;

		// FinishHop removes itself again, so handlers do not pile up across hops.
		move.OnArrival += FinishHop;
		move.enabled = true;
	}

	private void FinishHop(GameObject e) {
		move.OnArrival -= FinishHop;
		// The countdown starts only after landing; OnEnable sets isReadyToCountdown to false so
		// nothing counts before then.
		isReadyToCountdown = true;
		currentTime = 0;
	}
}
