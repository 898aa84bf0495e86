/*
 * Runs the boss's defeat sequence. On enable it marks the boss defeated and starts the blink, then
 * counts soft-paused time until the blink ends. It then makes coin plumes and disables itself,
 * which returns the object to its pool and clears the Gangplank pools.
 */
using UnityEngine;

public class GangplankBlinkAndDestroyBehavior : MonoBehaviour
{
	public float timeToBlinkFor;
	private float currentTotalTime;
	private GameObjectPool pool;
	
	private void Awake()
	{
		// The pool is found from the instance name with "(Clone)" removed, so the object must be
		// named after its pool.
		this.pool = PrefabManager.instance.ObjectPool(this.gameObject.name.Replace("(Clone)", string.Empty));
	}
	
	private void OnEnable()
	{
		GangplankBossManager.instance.isBeingHit = false;
		BossManager.instance.DefeatBoss();
		GangplankAnimationController.instance.SetBlinkEnabled(true, this.timeToBlinkFor);
		currentTotalTime = 0;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (this.pool != null)
		{
			this.pool.Unspawn(this.gameObject);
		}
		PrefabManager.instance.ClearPoolsForBundle("Gangplank");
		PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
	}
	
	private void SoftUpdate(GameObject e)
	{
		this.currentTotalTime += Time.deltaTime;
		if (currentTotalTime >= this.timeToBlinkFor)
		{
			BossDefeatEffectManager.instance.MakeCoinPlumes(this.transform.position);
			this.enabled = false;
		}
	}
}
