/*
 * Sends the boss back into a Zaun pipe. OnEnable picks the closest pipe, and SoftUpdate waits
 * until that pipe is no more than 1.5 ahead of the boss. It then hands movement to
 * MoveToPositionRelativeToTargetBehavior aimed at the pipe, stops track running and the poro
 * chase, and plays the run-back animation. On arrival it plays the duck animation. MoveToNextPart
 * hides the boss, resumes running, disables itself and requests the next action.
 */
using UnityEngine;

public class TwitchMoveToUpperPipeBehavior : MonoBehaviour {
	private Transform myTransform;

	private MoveToPositionRelativeToTargetBehavior	moveTo;
	private RunAlongTrackBehavior					run;
	private TwitchMoveTowardsPlayerBehavior			poroMovement;

	private Transform pipe;
	/// <summary>
	/// The move is set up and OnArrival subscribed only once per enable.
	/// </summary>
	private bool				hasStarted;

	private void Awake() {
		myTransform = transform;
		
		moveTo = GetComponent<MoveToPositionRelativeToTargetBehavior>();
		run = GetComponent<RunAlongTrackBehavior>();
		poroMovement = GetComponent<TwitchMoveTowardsPlayerBehavior>();
	}

	private void OnEnable() {
		pipe = BackgroundManager.instance.closestZaunPipe(myTransform, 1.5f);

		hasStarted = false;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject e) {
		if (!hasStarted) {
			if (pipe.transform.position.x <= myTransform.position.x + 1.5f) {
				// The offset is relative to the pipe, so the boss follows the pipe as it scrolls.
				moveTo.relativeDestination = new Vector3(-0.125f, -0.086f, 0f);
				moveTo.target = pipe;
				moveTo.OnArrival += OnArrivedAtTarget;
				moveTo.moveX = moveTo.moveY = true;
				moveTo.moveZ = false;
				moveTo.timeToArriveAtDestination = 0.75f;
				moveTo.enabled = true;

				run.enabled = false;
				poroMovement.enabled = false;

				TwitchAnimationController.instance.PlayRunBackIntoPipeAnimation();

				hasStarted = true;
			}
		}
	}

	private void OnArrivedAtTarget(GameObject e) {
		// Unsubscribing keeps later moves from replaying this animation.
		moveTo.OnArrival -= OnArrivedAtTarget;
		TwitchAnimationController.instance.PlayDuckIntoPipeAnimation();
	}

	public void MoveToNextPart() {
		TwitchAnimationController.instance.SetVisible(false);
		run.enabled = true;
		this.enabled = false;
		TwitchBossManager.instance.SetNewAction();
	}
}
