/*
 * After a delay, slides Annie from her spawn position to a point a fixed offset from the camera
 * while the cameras shake. It also counts the encounter, queues the encounter event and schedules
 * the boss music. Disabling it snaps her exactly onto the destination and shows the boss title
 * card.
 */
using UnityEngine;

public class AnnieEntranceBehavior : MonoBehaviour {
	
	public float timeToDelayEntrance;
	
	public float cameraShakeSpeed;
	public float timeToShakeCamera;
	
	public float destinationCameraOffset;
	
	public float timeToArriveAtDestination;
	
	private Transform myTransform;
	private Transform cameraTransform;
	
	private float speed;
	
	private float currentTime;
	
	private BossTitleCardBehavior titleCard;
	
	private void Awake() {
		myTransform = transform;
		cameraTransform = CameraManager.instance.main.transform;
		
		titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
	}
	
	private void OnEnable() {		
		// The speed covers the whole distance in timeToArriveAtDestination: Annie at x 10, camera
		// at 0 and offset 2 over 4 seconds gives 2 units per second, applied leftward.
		speed = (myTransform.position.x - (cameraTransform.position.x + destinationCameraOffset)) / timeToArriveAtDestination;
		
		currentTime = 0f;
		
		ControlsManager.forcedLane = 3;
		
		CameraManager.instance.ShakeCameras(0.02f, false, true, false, 0f, cameraShakeSpeed, 0f, timeToShakeCamera, cameraShakeSpeed, false, false, true);
		
		StatisticsManager.IncrementStatistic(StatisticsManager.numAnnieEncountersKey, false);
		
		EventManager.instance.QueueEvent(new BossEncounteredEvent(BossManager.instance.currentBoss));
		
		// The music waits for the entrance delay and travel time plus the title card's delay and
		// arrival time.
		BossManager.instance.StartBossMusic(timeToDelayEntrance + timeToArriveAtDestination + titleCard.timeToDelayEntrance + titleCard.timeToArriveOnScreen);
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		
		if(myTransform != null && cameraTransform != null) {
			myTransform.position = new Vector3(cameraTransform.position.x + destinationCameraOffset, myTransform.position.y, myTransform.position.z);
		}
		
		if(titleCard != null) {
			titleCard.enabled = true;
		}
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		if(currentTime < timeToDelayEntrance) {
			currentTime += Time.deltaTime;
		}
		
		if(currentTime >= timeToDelayEntrance) {
			myTransform.Translate(-speed * Time.deltaTime, 0f, 0f);
		
			// The target follows the camera's current position, and OnDisable corrects any
			// overshoot.
			if(myTransform.position.x <= cameraTransform.position.x + destinationCameraOffset) {
				this.enabled = false;
			}
		}
	}
	
}
