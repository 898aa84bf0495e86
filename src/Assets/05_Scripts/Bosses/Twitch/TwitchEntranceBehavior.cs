/*
 * Handles the boss's entrance. On enable it records the encounter, queues a BossEncounteredEvent
 * and schedules the boss music. It then waits timeToDelayEntrance in EarlySoftUpdate and disables
 * itself, and disabling it enables the title card.
 */
using UnityEngine;

public class TwitchEntranceBehavior : MonoBehaviour {
	public float			timeToDelayEntrance;
	
	private BossTitleCardBehavior			titleCard;

	private float							currentTime;

	private void Awake() {
		titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
	}

	private void OnEnable() {
		StatisticsManager.IncrementStatistic(StatisticsManager.numTwitchEncountersKey, false);
		EventManager.instance.QueueEvent(new BossEncounteredEvent(BossManager.instance.currentBoss));

		// The music delay adds this behaviour's delay to the title card's delay and arrival time,
		// so the music starts once the card is on screen.
		BossManager.instance.StartBossMusic(timeToDelayEntrance + titleCard.timeToDelayEntrance + titleCard.timeToArriveOnScreen);
		currentTime = 0f;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);

		if (titleCard != null) {
			titleCard.enabled = true;
		}
	}

	private void SoftUpdate(GameObject dispatcher) {
		currentTime += Time.deltaTime;
		if (currentTime >= timeToDelayEntrance) {
			this.enabled = false;
		}
	}
}
