using System.Collections.Generic;
using UnityEngine;

// Represents spawning the "Under Construction" sign in jungle levels. Inherits from SpawnBehavior
//  which allows for generic functionality.
public class UnderConstructionSignSpawn : SpawnBehavior {
	
	// IMPORTANT: Jungle lanes must always be jungle lanes!
	//  If we change lane placement, maybe we should make these
	//  game parameters.
	private BoundedMovement playerBounds;
	/// <summary>
	/// Holds only the most recently spawned sign. RestoreBounds removes just this one.
	/// </summary>
	private GameObject sign;

	/// <summary>
	/// Idempotent. It is called from OnEnable and RestoreBounds so the pool and bounds exist even
	/// if the spawn never ran.
	/// </summary>
	private void Init() {
		if (pool == null) {
			pool = PrefabManager.instance.ObjectPool("underConstructionSign");
		}
		if (playerBounds == null) {
			playerBounds = ChampionManager.instance.player.GetComponent<BoundedMovement>();
		}
	}

	private void OnEnable() {
		// Note: we need to initialize in the beginning, such that instantiated
		//  signs can be Unspawned correctly.
		Init();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		timeToDelay -= Time.deltaTime;
		if (timeToDelay <= 0 && !isSpawning) {
			// This is VERY IMPORTANT, as we will occasionally call SoftUpdate
			//  more than once in a frame & thus spawn too many poros.
			isSpawning = true;

			Transform lane = LaneManager.instance.lanes[currentLane].transform;

			maxSpawns = 1;
			for (int i = 0; i < maxSpawns; ++i) {
				// x = lane x + 0.75 + distanceToAdd + 0.031255, so the sign sits further right
				// than other spawns.
				sign = pool.Spawn(new Vector3(lane.position.x + 0.75f
				                              + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd +
				                              0.031255f,
				                              0f,
				                              -0.0001f));
				LaneManager.instance.spawns[currentLane].laneContents.Add(sign);

				//Lane 3 : bottomBounds, Lane 4 : topBounds
				if (currentLane < 3) {
					playerBounds.TOP_BOUND = LaneManager.instance.lanes[currentLane + 1].transform.position.y;
				}
				else if (currentLane > 3) {
					playerBounds.BOTTOM_BOUND = LaneManager.instance.lanes[currentLane - 1].transform.position.y;
				}
			}
			isSpawning = false;
			enabled = false;
		}
	}

	/// <summary>
	/// Resets only the bound that matches currentLane, so currentLane must still equal the spawn
	/// lane. With no sign it only resets bounds.
	/// </summary>
	public void RestoreBounds() {
		Init();
		//lane 3
		if (currentLane < 3) {
			playerBounds.TOP_BOUND = playerBounds.DEFAULT_TOP_BOUND;
		}
		//lane 4
		if(currentLane > 3) {
			playerBounds.BOTTOM_BOUND = playerBounds.DEFAULT_BOTTOM_BOUND;
		}

		if (sign != null) {
			LaneManager.instance.spawns[currentLane].laneContents.Remove(sign);        
			pool.Unspawn(sign);
		}
		sign = null;
	}
}
