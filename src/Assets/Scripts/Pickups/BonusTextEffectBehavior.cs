using UnityEngine;

//	A bonus text (an NGUI object with a "text" label) that rises, fades out after fadeDelay over fadeTime,
//	then goes back to its pool.
public class BonusTextEffectBehavior : MonoBehaviour
{
	public float riseSpeed;

	public float fadeDelay;

	public float fadeTime;

	private Transform myTransform;

	private UILabel label;

	private float currentTime;

	private void Awake()
	{
		myTransform = base.transform;
		label = myTransform.Find("text").GetComponent<UILabel>();
	}

	private void OnEnable()
	{
		currentTime = 0f;
		label.alpha = 1f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		myTransform.localPosition += new Vector3(0f, riseSpeed * Time.deltaTime, 0f);
		if (currentTime >= fadeDelay)
		{
			label.alpha = 1f - (currentTime - fadeDelay) / fadeTime;
			if (currentTime >= fadeDelay + fadeTime)
			{
				base.enabled = false;
				PrefabManager.instance.ObjectPool(base.gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(base.gameObject);
			}
		}
	}
}
