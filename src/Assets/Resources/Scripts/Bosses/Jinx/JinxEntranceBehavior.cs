/*
 * Runs Jinx's entrance. Enabling locks the player to lane 3, shakes the cameras, records the
 * encounter statistic and event, and schedules the boss music. Each late soft update slides her
 * from relativeStartingX to destinationCameraOffset, both measured from the camera. Disabling
 * snaps her to that offset and enables the title card.
 */
using UnityEngine;

public class JinxEntranceBehavior : MonoBehaviour {
	
	private Transform myTransform;
	private Transform cameraTransform;
	public float timeToDelayEntrance;
	private float currentTime;
	public float cameraShakeSpeed;
	public float timeToShakeCamera;
	public float destinationCameraOffset;
	public float timeToArriveAtDestination;

	private BossTitleCardBehavior titleCard;
	private float relativeStartingX;

    void Awake()
    {
        myTransform = transform;
        cameraTransform = CameraManager.instance.main.transform;
		titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
    }

	void OnEnable()
	{
		currentTime = 0;
		ControlsManager.forcedLane = 3;
		CameraManager.instance.ShakeCameras(0.02f, false, true, false, 0, cameraShakeSpeed, 0, timeToShakeCamera, cameraShakeSpeed);
		StatisticsManager.IncrementStatistic(StatisticsManager.numJinxEncountersKey);
		EventManager.instance.QueueEvent(new BossEncounteredEvent(BossManager.instance.currentBoss));
		// The music is delayed by the shake time plus the title card's delay and arrival time.
		BossManager.instance.StartBossMusic(timeToShakeCamera + titleCard.timeToDelayEntrance + titleCard.timeToArriveOnScreen);
		relativeStartingX = -1.6f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);

        if (myTransform != null && cameraTransform != null)
        {
            myTransform.position = new Vector3(cameraTransform.position.x + destinationCameraOffset, myTransform.position.y, myTransform.position.z);
        }
        
        if(titleCard != null)
		{
			titleCard.enabled = true;
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		
		if(currentTime >= timeToDelayEntrance)
		{
			JinxAnimationController.instance.enabled = true;

			// Progress counts from the end of the delay. With delay 1 and arrival 2 she is halfway
			// at 2 seconds, and Mathf.Lerp stops at the destination after that.
			float positionX = Mathf.Lerp(relativeStartingX, destinationCameraOffset, (currentTime - timeToDelayEntrance) / timeToArriveAtDestination);
			// Min stops her from passing destinationCameraOffset while the camera moves.
			myTransform.position = new Vector3(Mathf.Min(cameraTransform.position.x + positionX, cameraTransform.position.x + destinationCameraOffset), myTransform.position.y, myTransform.position.z);
			
			// This end check runs only after the delay, so the behaviour stops at the later of the
			// delay and the shake time.
			if(currentTime >= timeToShakeCamera)
			{
				enabled = false;
			}
		}
	}
}
