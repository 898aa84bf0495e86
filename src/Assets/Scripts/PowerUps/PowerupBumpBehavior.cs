/*
 * After a bounce, moves an unparented powerup rightward toward a point ahead of the camera, waits,
 * and then hands it back to other behaviours. OnEnable sets the speed so the distance is covered
 * in TIME_TO_RETURN_TO_RIGHT, plays the current champion's bump sound and registers SoftUpdate in
 * the early soft-update group. SoftUpdate moves the powerup, eases the speed to zero over the last
 * fifth of that time, counts down TIME_TO_WAIT_AFTER_BOUNCE once the powerup arrives or stops, and
 * then disables the component. A parented object disables the component immediately.
 */
using UnityEngine;

public class PowerupBumpBehavior : MonoBehaviour
{
	private Transform myTransform;

	private Transform cameraTransform;

	private RunAwayFromPlayerBehavior run;

	public float speed;

	private float timeToLull;

	private float destinationXModifier;

	public bool canStartRunning;

	private RunAlongTrackBehavior runWithTrack;

	private float slowModifier;

	private float currentTime;

	private void Awake()
	{
		myTransform = base.transform;
		cameraTransform = Camera.main.transform;
		run = GetComponent<RunAwayFromPlayerBehavior>();
		runWithTrack = GetComponent<RunAlongTrackBehavior>();
		speed = 2.1f / Constants.instance.TIME_TO_RETURN_TO_RIGHT;
	}

	private void OnEnable()
	{
		if (myTransform.parent == null)
		{
			destinationXModifier = 1.45f;
			// Example: with camera x 10, distanceToAdd 0.2 and the powerup at 9.15, the target is
			// 11.65 and the distance is 2.5. With TIME_TO_RETURN_TO_RIGHT at 0.5 the speed is 5
			// units per second.
			float x = cameraTransform.position.x + destinationXModifier + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
			speed = Mathf.Abs(x - myTransform.position.x) / Constants.instance.TIME_TO_RETURN_TO_RIGHT;
			timeToLull = Constants.instance.TIME_TO_WAIT_AFTER_BOUNCE;
			destinationXModifier = 1.45f;
			canStartRunning = true;
			runWithTrack.enabled = true;
			slowModifier = 1f;
			currentTime = 0f;
		}
		else
		{
			base.enabled = false;
			return;
		}
		switch (ChampionManager.instance.currentBaseChampion)
		{
		case Enums.BasePlayableChampions.Thresh:
			BPRSoundManager.instance.PlaySound(Constants.instance.THRESH_BUMP_SOUND, 0.5f);
			break;
		case Enums.BasePlayableChampions.Nautilus:
			BPRSoundManager.instance.PlaySound(Constants.instance.NAUTILUS_BUMP_SOUND, 0.5f);
			break;
		default:
			BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_BUMP_SOUND, 0.5f);
			break;
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		// On exit, an unparented powerup gets RunAwayFromPlayerBehavior back, and track running is
		// switched off.
		if (myTransform.parent == null && run != null)
		{
			run.enabled = true;
		}
		if (runWithTrack.enabled)
		{
			runWithTrack.enabled = false;
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (!(myTransform.parent == null))
		{
			base.enabled = false;
			return;
		}
		// While game speed is zero or less, nothing moves and the timers do not advance.
		if (!canStartRunning || !(SpeedManager.instance.currentSpeed > 0f))
		{
			return;
		}
		float x = cameraTransform.position.x + destinationXModifier + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
		Vector3 destination = new Vector3(x, myTransform.position.y, myTransform.position.z);
		currentTime += Time.deltaTime;
		float currentSpeed = speed;
		// Over the last fifth of the return time, speed lerps to zero. With T = 1, at currentTime
		// 0.9 t is 0.5 and the speed is halved; from 1.0 onward it is 0.
		if (currentTime >= 4f * Constants.instance.TIME_TO_RETURN_TO_RIGHT / 5f)
		{
			float t = (currentTime - 4f * Constants.instance.TIME_TO_RETURN_TO_RIGHT / 5f) / (Constants.instance.TIME_TO_RETURN_TO_RIGHT / 5f);
			currentSpeed = Mathf.Lerp(speed, 0f, t);
		}
		float deltaTime = Time.deltaTime;
		// slowModifier is set to 1 in OnEnable, which makes the (2 - slowModifier) factor 1 here.
		myTransform.position = Vector3.MoveTowards(myTransform.position, destination, currentSpeed * deltaTime * (2f - slowModifier));
		// The lull countdown starts once the target is reached or the speed has eased to zero,
		// whichever happens first.
		if (!(myTransform.position.x >= destination.x) && !(currentSpeed == 0f))
		{
			return;
		}
		timeToLull -= Time.deltaTime;
		if (!(timeToLull <= 0f))
		{
			return;
		}
		StandBehindBraumPickupCollisionBehavior standBehindBraumPickup = GetComponent<StandBehindBraumPickupCollisionBehavior>();
		if (standBehindBraumPickup != null)
		{
			// Before the component disables itself, the pickup helper's old lane is set to its new
			// lane.
			standBehindBraumPickup.oldLane = standBehindBraumPickup.newLane;
		}
		base.enabled = false;
	}
}
