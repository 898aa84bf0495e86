/*
 * After timeToWaitBeforeCast, picks a random lane whose front poro can be set on fire and moves
 * Annie to it through MoveToLaneBehavior. On arrival, every object in that lane is set to the fire
 * type. The selection retries each frame while any lane is empty, and the attack ends early if the
 * player was stunned at the start and recovers.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnnieIncinerateBehavior : MonoBehaviour {
	
	public float timeToWaitBeforeCast;
	
	private Transform myTransform;
	private SpawnManager[] spawns;
	
	private StunnedBehavior playerStun;
	
	private List<int> validLanes;
	
	private float currentTime;
	
	private bool playerWasOnFire;
	
	private MoveToLaneBehavior laneMovement;
	
	private int lane;
	
	private void Awake() {
		myTransform = transform;
		spawns = LaneManager.instance.spawns;
		playerStun = ChampionManager.instance.player.GetComponent<StunnedBehavior>();
		laneMovement = GetComponent<MoveToLaneBehavior>();
	}
	
	private void OnEnable() {
		validLanes = new List<int>();
		
		currentTime = 0f;
		
		// Records whether the player was already stunned, so recovery from that stun can end the
		// attack early.
		playerWasOnFire = playerStun.enabled;
		
		lane = 0;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		if(lane == 0) {
			currentTime += Time.deltaTime;
			
			//End early
			if(playerWasOnFire && !playerStun.enabled) {
				AnnieBossManager.instance.SetNewAction();
				this.enabled = false;
			}
			else if(currentTime >= timeToWaitBeforeCast) {				
				bool validLane = true;
				
				validLanes.Clear();
				
				// Lanes in spawns are numbered from 1 to NUM_LANES.
				for(int i = 1; i <= Constants.instance.NUM_LANES; i++) {	
					List<GameObject> laneContents = spawns[i].laneContents;
					
					if(laneContents.Count <= 0) {
						validLane = false;
						
						break;
					}
					else {
						//Make sure the first poro isn't already on fire and has no potential squeeze
						if(laneContents[0].name.Contains("poro") && laneContents[0].GetComponent<RunAwayFromPlayerBehavior>().speedType != Enums.PoroSpeed.Fire && !laneContents[0].GetComponent<PoroCollisionBehavior>().hasStartedSqueeze) {
							validLanes.Add(i);
						}
					}
				}
				
				// If any lane was empty, nothing is chosen and the behavior stays enabled to try
				// again next frame.
				if(validLane) {
					if(validLanes.Count > 0) {
						validLanes = validLanes.ShuffleIntList();
						
						lane = validLanes[0];
						
						// IncinerateLane stays subscribed after this component disables itself, so
						// the attack finishes through the arrival callback.
						laneMovement.OnArrival += IncinerateLane;
				
						laneMovement.overrideJump = true;
						laneMovement.forceMovement = true;
						laneMovement.overrideAdjustZ = true;
				
						laneMovement.currentLane = lane;
					}
					else {
						AnnieBossManager.instance.SetNewAction();
					}
					
					this.enabled = false;
				}
			}
		}
	}
	
	private void IncinerateLane(GameObject e) {
		// Ignored while Annie is being hit or an action is already queued; it then stays
		// subscribed and acts on a later arrival.
		if(!AnnieBossManager.instance.isBeingHit && AnnieBossManager.instance.nextAction == Enums.AnnieActions.None) {
			laneMovement.OnArrival -= IncinerateLane;
			
			laneMovement.overrideJump = true;
			
			List<GameObject> laneContents = spawns[lane].laneContents;
				
			for(int i = 0; i < laneContents.Count; i++) {
				laneContents[i].GetComponent<RunAwayFromPlayerBehavior>().SetType(Enums.SpecialPoroType.Fire, true);
			}
			
			if(laneContents.Count > 0) {
				// Annie turns her head when the last object in the lane is left of her.
				if(laneContents[laneContents.Count - 1].transform.position.x < myTransform.position.x) {
					AnnieAnimationController.instance.PlayTurnHeadAnimation();
				}
			}
			
			AnnieAnimationController.instance.PlayIncinerateAnimation();
			
			AnnieBossManager.instance.SetNewAction();
		}
	}
}
