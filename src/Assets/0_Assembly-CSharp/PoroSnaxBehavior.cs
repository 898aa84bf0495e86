/*
 * While enabled, enlarges the poro to 1.25 scale, sets the LocalTimeScale on its top-level parent
 * to 0.25, and attaches a pooled effect as a child. After timeToLast seconds it disables itself.
 * OnDisable resets the scale to one and the factor to zero, and returns the effect to the pool.
 */
using UnityEngine;
using Enums;

public class PoroSnaxBehavior : MonoBehaviour 
{
	public float timeToLast;

	private Transform myTransform;
	private LocalTimeScale localTimeScale;
	private GameObjectPool effectPool;

	private float currentTime;
	private Transform effect;
	
	private void Awake()
	{
		myTransform = transform;
		localTimeScale = myTransform.FindUppermostParent().GetComponent<LocalTimeScale>();
	}
	
	private void OnEnable()
	{
		// The pool is looked up once and kept across later enables.
		if (effectPool == null)
			effectPool = PrefabManager.instance.ObjectPool("poroSnaxEffect");

		currentTime = 0.0f;
		myTransform.localScale = new Vector3(1.25f, 1.25f, 1.0f);
		localTimeScale.factor = 0.25f;
		
		effect = effectPool.Spawn(Vector3.zero, Quaternion.identity, default(Vector3)).transform;
		effect.parent = myTransform;
		effect.localPosition = new Vector3(0.0f, 0.0f, -0.081f);

		// The poro needs a FatPoroSpeedBehavior component; if that component is enabled, it is
		// switched to running.
		if (GetComponent<FatPoroSpeedBehavior>().enabled)
			GetComponent<FatPoroSpeedBehavior>().isRunning = true;

		SoftPauseScript.instance.AddToHandler(UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(UpdateType.SoftUpdate, SoftUpdate);

		if (myTransform != null)
			myTransform.localScale = Vector3.one;
		if (localTimeScale != null)
			localTimeScale.factor = 0.0f;

		if (effectPool != null)
		{
			effectPool.Unspawn(effect.gameObject);
			effect = null;
		}
	}
	
	private void SoftUpdate (GameObject e)
	{
		currentTime += Time.deltaTime;

		if (currentTime >= timeToLast)
		{
			this.enabled = false;
		}
	}
}
