/*
 * Moves the existing baron object held by GameManager into play once the countdown expires. It
 * does not use a pool. It registers for soft updates while enabled, then places the object on
 * currentLane behind the player. Finally it disables itself.
 */
using UnityEngine;

public class BaronNasherSpawn : SpawnBehavior
{
	private void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		timeToDelay -= Time.deltaTime;
		// The countdown keeps running below zero while GameManager has no baron object. The spawn
		// then happens on the first tick after one is assigned.
		if (!(timeToDelay <= 0f) || !(GameManager.instance.baronNashor != null) || isSpawning)
		{
			return;
		}
		isSpawning = true;
		maxSpawns = 1;
		for (int i = 0; i < maxSpawns; i++)
		{
			GameObject baronNashor = GameManager.instance.baronNashor;
			baronNashor.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
			baronNashor.GetComponent<MoveToLaneBehavior>().enabled = false;
			baronNashor.GetComponent<MoveToLaneBehavior>().enabled = true;
			baronNashor.GetComponent<RunAlongTrackBehavior>().enabled = true;
			// The object is placed 2 units behind the player. With the player at x 20, it goes to
			// (18, -0.075, 3).
			baronNashor.transform.position = new Vector3(ChampionManager.instance.playerTransform.position.x - 2f, -0.075f, 3f);
			baronNashor.GetComponent<BaronNasherEntranceBehavior>().enabled = true;
		}
		isSpawning = false;
		base.enabled = false;
	}
}
