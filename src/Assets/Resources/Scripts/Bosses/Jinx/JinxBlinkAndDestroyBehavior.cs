/*
 * Plays a defeated boss's exit. Enabling marks the boss defeated; the body mesh then toggles every
 * timeBetweenStates until timeToBlinkFor has passed, after which coin plumes spawn and the
 * behaviour disables itself. Disabling returns the object to its pool and clears the Jinx
 * singleton and pools.
 */
using UnityEngine;

public class JinxBlinkAndDestroyBehavior : MonoBehaviour {

	private MeshRenderer mesh;

	public float timeToBlinkFor;
	public float timeBetweenStates;
	private float currentTotalTime;
	private float currentBlinkTime;

	private GameObjectPool pool;

    void Awake()
    {
		mesh = transform.FindChild("sprites").FindChild("body").GetComponent<MeshRenderer>();
		// The pool is looked up by prefab name, with the "(Clone)" suffix that instantiation adds
		// removed.
		pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));
    }

	void OnEnable()
	{
		JinxBossManager.instance.isBeingHit = false;
		BossManager.instance.DefeatBoss();
		currentTotalTime = 0;
		currentBlinkTime = 0;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		if(pool != null)
		{
			pool.Unspawn(gameObject);
		}

		JinxBossManager.ClearInstance();
		PrefabManager.instance.ClearPoolsForBundle("Jinx");
		PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentBlinkTime += Time.deltaTime;
		currentTotalTime += Time.deltaTime;
		if(currentTotalTime < timeToBlinkFor)
		{
			// The blink timer resets to zero instead of subtracting, so 0.1 seconds between states
			// over 1 second gives about ten toggles.
			if(currentBlinkTime >= timeBetweenStates)
			{
				mesh.enabled = !mesh.enabled;
				currentBlinkTime = 0;
			}
		}
		else
		{
			BossDefeatEffectManager.instance.MakeCoinPlumes(transform.position);
			enabled = false;
		}
	}
}
