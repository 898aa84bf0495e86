/*
 * Plays out Katarina's defeat. Enabling clears her being-hit flag, reports the defeat and starts a
 * blink lasting timeToBlinkFor. Once that time passes, it spawns coin plumes at her position and
 * disables itself. Disabling returns this object to its pool, clears the Katarina bundle's pools
 * and destroys the coinTrail pool.
 */
using UnityEngine;

public class KatarinaBlinkAndDestroyBehavior : MonoBehaviour
{
    //Defines what happens when the player has defeated Katarina, sustaining the blink and then making the coin plumes that emerge
	public float timeToBlinkFor;
	
	private float currentTotalTime;
	
	private GameObjectPool pool;
    #region initializations
    void Awake()
    {
        // The pool is looked up by the object's name with "(Clone)" removed, so an instance named
        // X(Clone) uses pool X.
        pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));	
    }
    #endregion
	#region OnEnable/OnDisable
	void OnEnable()
	{
		KatarinaBossManager.instance.isBeingHit = false;
		BossManager.instance.DefeatBoss();
		KatarinaAnimationController.instance.SetBlinkEnabled(true, timeToBlinkFor);
		currentTotalTime = 0;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
        if (pool != null) {pool.Unspawn(gameObject);}
		PrefabManager.instance.ClearPoolsForBundle("Katarina");
		PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
    }
    #endregion
    #region updates
    void SoftUpdate(GameObject dispatcher)
	{
		currentTotalTime += Time.deltaTime;
		if(currentTotalTime >= timeToBlinkFor)
		{
			BossDefeatEffectManager.instance.MakeCoinPlumes(transform.position);
			this.enabled = false;
		}
	}
	#endregion
}
