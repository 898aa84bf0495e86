/*
 * Spawns one unit and its companion after the delay, attaches the companion to the unit at a fixed
 * local offset, and then disables itself. Both pools are looked up only while null and are reused
 * on later enables. The soft-update subscription lasts only while the component is enabled.
 */
using UnityEngine;

public class LuluSpawn : SpawnBehavior
{
	private GameObjectPool pixPool;

	private void OnEnable()
	{
		if (pool == null)
		{
			pool = PrefabManager.instance.ObjectPool("lulu");
		}
		if (pixPool == null)
		{
			pixPool = PrefabManager.instance.ObjectPool("pix");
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
			GameObject gameObject = pool.Spawn(new Vector3(transform.position.x + 0.25f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, -0.075f, 3f), Quaternion.identity);
			gameObject.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
			gameObject.GetComponent<MoveToLaneBehavior>().enabled = false;
			gameObject.GetComponent<RunAlongTrackBehavior>().enabled = true;
			GameObject pix = pixPool.Spawn(Vector3.zero, Quaternion.identity);
			pix.transform.parent = gameObject.transform;
			// The offset is applied after parenting, so it is measured from the spawned unit
			// rather than the world origin.
			pix.transform.localPosition = new Vector3(-0.15f, 0.275f, -0.25f);
			PixAnimationController.instance.enabled = true;
			// This is called after the companion exists and its controller is enabled, and before
			// the unit's own controller is enabled.
			LuluAnimationController.instance.SetPixInfo();
			LuluAnimationController.instance.enabled = true;
		}
		isSpawning = false;
		base.enabled = false;
	}
}
