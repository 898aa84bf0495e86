/*
 * The timer starts again on each enable and advances only on soft updates. When it reaches time,
 * the component disables itself and hands its object to the pool named after the object without
 * "(Clone)".
 */
using UnityEngine;

//	When enabled, puts its object back into its PrefabManager pool after time seconds.
public class UnspawnAfterTimeBehavior : MonoBehaviour
{
	public float time;

	private float currentTime;

	private void OnEnable()
	{
		currentTime = 0f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		if (currentTime >= time)
		{
			base.enabled = false;
			PrefabManager.instance.ObjectPool(base.gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(base.gameObject);
		}
	}
}
