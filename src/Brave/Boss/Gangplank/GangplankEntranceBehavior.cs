/*
 * Plays the boss's entrance. On enable it forces the player into lane 3, shakes the camera,
 * records the encounter and starts the music. After timeToDelayEntrance it enables the animation
 * controller, and it finishes after timeToArriveAtDestination more. Disabling snaps the boss to
 * its final camera offset and enables the title card.
 */
using UnityEngine;

public class GangplankEntranceBehavior : MonoBehaviour
{
	public float timeToDelayEntrance; 
	public float cameraShakeSpeed;
	public float timeToShakeCamera;
	public float destinationCameraOffset;
	public float timeToArriveAtDestination;
	private Transform myTransform;
	private Transform cameraTransform;
	private float currentTime;
	private GangplankTitleCardBehavior titleCard;
	
	private void Awake()
	{
		this.myTransform = this.transform;
		this.cameraTransform = CameraManager.instance.main.transform;
		this.titleCard = GameObject.Find("bossTitleCard").GetComponent<GangplankTitleCardBehavior>();
	}
	
	private void OnEnable()
	{
		this.currentTime = 0;
		ControlsManager.forcedLane = 3;
		CameraManager.instance.ShakeCameras(0.02f, false, true, false, 0, this.cameraShakeSpeed, 0, this.timeToShakeCamera, this.cameraShakeSpeed);
		StatisticsManager.IncrementStatistic(StatisticsManager.numGangplankEncountersKey);
		EventManager.instance.QueueEvent(new BossEncounteredEvent(BossManager.instance.currentBoss));
		// Music starts after the entrance and title-card timings combined; for example, 1 + 2 +
		// 0.5 + 0.5 gives a 4 second delay.
		BossManager.instance.StartBossMusic(timeToDelayEntrance + timeToArriveAtDestination + titleCard.timeToDelayEntrance + titleCard.timeToArriveOnScreen);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		if (this.myTransform != null && this.cameraTransform != null)
		{
			// The snap also runs when the entrance is disabled early, leaving the boss at camera x
			// plus destinationCameraOffset.
			this.myTransform.position = new Vector3(this.cameraTransform.position.x + this.destinationCameraOffset, this.myTransform.position.y, this.myTransform.position.z);
		}
		if (this.titleCard != null)
		{
			titleCard.enabled = true;
		}
	}
	
	private void SoftUpdate(GameObject e)
	{
		this.currentTime += Time.deltaTime;
		if (this.currentTime >= this.timeToDelayEntrance)
		{
			GangplankAnimationController.instance.enabled = true;
			if (this.currentTime >= this.timeToDelayEntrance + this.timeToArriveAtDestination)
			{
				this.enabled = false;
			}
		}
	}
}
