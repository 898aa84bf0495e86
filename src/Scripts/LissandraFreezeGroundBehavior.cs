/*
 * On enable, plays the ice-summoning animation and sets the player's groundIsFrozen flag. After
 * timeToWaitAfterFreezing seconds it requests a new boss action and disables itself. Nothing in
 * this class sets the flag back.
 */
using UnityEngine;

public class LissandraFreezeGroundBehavior : MonoBehaviour {

	public float timeToWaitAfterFreezing;

	PlayerMovementBehavior playerMovement;

	float currentTime;

	void Awake() {
		playerMovement = ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>();
	}

	void OnEnable() {
		currentTime = 0;

		LissandraAnimationController.instance.PlaySummoningIceAnimation();

		playerMovement.groundIsFrozen = true;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		currentTime += Time.deltaTime;

		if(currentTime >= timeToWaitAfterFreezing) {
			LissandraBossManager.instance.SetNewAction();
			this.enabled = false;
		}
	}	
}
