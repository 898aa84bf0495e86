/*
 * Plays Lulu's entrance. On enable it locks the player's lane, shakes the cameras, records the
 * encounter and schedules the boss music. Each early soft update it waits timeToDelayEntrance,
 * then slides Lulu left until she is destinationCameraOffset from the camera. Disabling snaps her
 * to that spot and enables the title card.
 */
using UnityEngine;

public class LuluEntranceBehavior : MonoBehaviour {
	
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
	
	void Awake() {
		this.myTransform = this.transform;
		this.cameraTransform = CameraManager.instance.main.transform;
		this.titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
	}
	
	void OnEnable() {
		// The speed is fixed at enable time. For example, Lulu at x = 5, camera at 0, offset 1 and
		// 2 seconds give (5 - 1) / 2 = 2 units per second.
		this.speed = (this.myTransform.position.x - (this.cameraTransform.position.x + this.destinationCameraOffset)) / this.timeToArriveAtDestination;
		this.currentTime = 0.0f;
		ControlsManager.forcedLane = 3;
		CameraManager.instance.ShakeCameras(0.02f, false, true, false, 0.0f, 
		                                    this.cameraShakeSpeed, 0.0f, this.timeToShakeCamera, this.cameraShakeSpeed, 
		                                    false, false, true);

		StatisticsManager.IncrementStatistic(StatisticsManager.numLuluEncountersKey, false);
		EventManager.instance.QueueEvent(new BossEncounteredEvent(BossManager.instance.currentBoss));
		// The music waits for the whole entrance plus the title card's delay and arrival time.
		BossManager.instance.StartBossMusic(this.timeToDelayEntrance + 
		                                    this.timeToArriveAtDestination + 
		                                    this.titleCard.timeToDelayEntrance + 
		                                    this.titleCard.timeToArriveOnScreen);

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, this.SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, this.SoftUpdate);
		
		if (this.myTransform != null && this.cameraTransform != null) {
			// Snapping here puts Lulu exactly on the target even though the last frame's step may
			// overshoot it.
			this.myTransform.position = new Vector3(this.cameraTransform.position.x + this.destinationCameraOffset, 
			                                        this.myTransform.position.y, this.myTransform.position.z);
		}

		if (this.titleCard != null) {
			this.titleCard.enabled = true;
		}
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		if (this.currentTime < this.timeToDelayEntrance) {
			this.currentTime = this.currentTime + Time.deltaTime;
		}
		
		if (this.currentTime >= this.timeToDelayEntrance) {
			this.myTransform.Translate(-this.speed * Time.deltaTime, 0.0f, 0.0f);
			
			if (this.myTransform.position.x <= this.cameraTransform.position.x + this.destinationCameraOffset) {
				this.enabled = false;
			}
		}
	}
}
