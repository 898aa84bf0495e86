/*
 * Brings Baron Nashor to the player's height on game over and, once he is close enough
 * horizontally, plays the eating animation and sets EndGameBehavior.hasBeenEaten. OnEnable applies
 * a champion-specific leftward shift, except when Nashor is the current boss, then registers
 * SoftUpdate.
 */
using UnityEngine;

public class BaronNashorGameOverEatPlayerBehavior : MonoBehaviour {
	
	public float movingToPlayerYSpeed;
	
	private Transform myTransform;
	private Transform playerTransform;
	
	private void Awake() {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
	}
	
	private void OnEnable() {
		
		if (BossManager.instance.currentBoss != Enums.BossType.BaronNashor) {
			if (playerTransform.name.Contains("arcade")) {
				myTransform.Translate(-2.5f, 0, 0);
			} else if (playerTransform.name.Contains("nautilus")) {
				myTransform.Translate(-1.5f, 0, 0);
			} else if(playerTransform.name.Contains("urf")){
				myTransform.Translate(-2, 0, 0);
			}
			
		}
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		
		// Only y changes here, by at most movingToPlayerYSpeed units per second; x and z are kept.
		myTransform.position = Vector3.MoveTowards(myTransform.position, new Vector3(myTransform.position.x, playerTransform.position.y, myTransform.position.z), movingToPlayerYSpeed * Time.deltaTime);
		// Fires once x is within 0.8 of the player or beyond it; a player at 5 triggers at 4.2 or
		// more. Disabling afterwards unregisters SoftUpdate, so this runs once.
		if (myTransform.position.x >= playerTransform.position.x - 0.8f) {
			BaronNasherAnimationController.instance.PlayEatingChampionAnimation();
			EndGameBehavior.instance.hasBeenEaten = true;
			enabled = false;
		}
	}
}
