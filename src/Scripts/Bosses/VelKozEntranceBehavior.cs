/*
 * Drives the boss entrance. On enable it forces the player lane to 3, starts a camera shake,
 * records the encounter statistic, queues an encounter event and schedules the boss music. After
 * timeToDelayEntrance it makes the boss visible and plays the entrance animation once. Disabling
 * re-enables the title card.
 */
using UnityEngine;
using System.Xml.Serialization;

public class VelKozEntranceBehavior : MonoBehaviour
{
	public float timeToDelayEntrance;
	public float cameraShakeSpeed;
	public float timeToShakeCamera;
	public tk2dSpriteAnimation velkozAnims;

	private float currentTime;
	private BossTitleCardBehavior titleCard;

	private float startAnimationTime;
	private float endAnimationTime;
	private bool hasStartedEntrance;

	private void Awake()
	{
		titleCard = GameObject.Find ("bossTitleCard").GetComponent<BossTitleCardBehavior> ();
	}

	private void OnEnable()
	{
		currentTime = 0.0f;

		ControlsManager.forcedLane = 3;
		CameraManager.instance.ShakeCameras (0.02f, false, true, false, 0.0f, cameraShakeSpeed, 0.0f, timeToShakeCamera, cameraShakeSpeed, false, false, true);

		StatisticsManager.IncrementStatistic (StatisticsManager.numVelKozEncountersKey);

		EventManager.instance.QueueEvent (new BossEncounteredEvent (BossManager.instance.currentBoss));

		tk2dSpriteAnimationClip startClip = velkozAnims.GetClipByName ("entrance_body_start");
		tk2dSpriteAnimationClip endClip = velkozAnims.GetClipByName ("entrance_body_end");
		// A clip's length in seconds is its frame count divided by its fps, so 12 frames at 24 fps
		// gives 0.5 s. The music waits for the entrance delay, both clips, and the title card's
		// delay and arrival time.
		startAnimationTime = startClip.frames.Length / startClip.fps;
		endAnimationTime = endClip.frames.Length / endClip.fps;
		BossManager.instance.StartBossMusic (timeToDelayEntrance + startAnimationTime + endAnimationTime + titleCard.timeToDelayEntrance + titleCard.timeToArriveOnScreen);

		hasStartedEntrance = false;

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		if (titleCard != null) {
			titleCard.enabled = true;
		}
	}

	private void SoftUpdate (GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		if (currentTime >= timeToDelayEntrance) {
			// The hasStartedEntrance flag makes visibility and the animation start only once, even
			// though this branch runs every frame after the delay.
			if (!hasStartedEntrance) {
				VelKozAnimationController.instance.SetVisible(true);
				VelKozAnimationController.instance.PlayEntranceAnimation ();
				hasStartedEntrance = true;
			}
			// The check is nested, so the behavior ends only after both the entrance delay and
			// timeToShakeCamera have passed.
			if (currentTime >= timeToShakeCamera) {
				enabled = false;
			}
		}
	}
}
