/*
 * Uses the same one-shot delayed spawn, but also takes a companion from a second pool and makes it
 * a child of the spawned unit. Each pool is fetched only while still null and is reused on later
 * enables. SoftUpdate stays subscribed only until the component disables itself after spawning.
 */
using UnityEngine;

public class AnnieSpawn : SpawnBehavior
{
	private GameObjectPool tibbersPool;

	private void OnEnable()
	{
		if (pool == null)
		{
			pool = PrefabManager.instance.ObjectPool("annie");
		}
		if (tibbersPool == null)
		{
			tibbersPool = PrefabManager.instance.ObjectPool("tibbers");
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		timeToDelay -= Time.deltaTime;
		if (!(timeToDelay <= 0f) || isSpawning)
		{
			return;
		}
		isSpawning = true;
		Transform transform = LaneManager.instance.lanes[currentLane].transform;
		maxSpawns = 1;
		for (int i = 0; i < maxSpawns; i++)
		{
			GameObject gameObject = pool.Spawn(new Vector3(transform.position.x + 0.25f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0f, 3f), Quaternion.identity);
			gameObject.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
			gameObject.GetComponent<MoveToLaneBehavior>().enabled = false;
			// Turning the component off and then on makes Unity run its OnDisable and OnEnable
			// after currentLane is set, even if the pooled instance was left enabled.
			gameObject.GetComponent<MoveToLaneBehavior>().enabled = true;
			gameObject.GetComponent<RunAlongTrackBehavior>().enabled = true;
			GameObject tibbers = tibbersPool.Spawn(Vector3.zero, Quaternion.identity);
			tibbers.transform.parent = gameObject.transform;
			// The position is set after parenting, so the offset is local to the unit and the
			// companion moves with it.
			tibbers.transform.localPosition = new Vector3(0.1561325f, 0.1126422f, 0.03f);
			AnnieAnimationController.instance.enabled = true;
			TibbersAnimationController.instance.enabled = true;
		}
		isSpawning = false;
		base.enabled = false;
	}
}
