/*
 * Each soft step lerps from where the object stood when enabled toward the magnet's current
 * position, so a moving magnet is followed; the same step also runs during soft pause.
 */
using UnityEngine;

//	A plume of coins from a defeated boss: when enabled it flies to magnetPoint (the gold counter) over timeToReachMagnet,
//	then tells OnFinished and goes back to its pool.
public class BossPunchCoinMagnetManagerBehavior : MonoBehaviour
{
	public delegate void EventHandler(GameObject e);

	public event EventHandler OnFinished;

	public float timeToReachMagnet;

	[HideInInspector]
	public Transform magnetPoint;

	private Transform myTransform;

	private Vector3 startPosition;

	private float currentTime;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void OnEnable()
	{
		startPosition = myTransform.position;
		currentTime = 0f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		// A zero or negative duration arrives at once without dividing; e.g. 0.5 s into a 2 s
		// flight gives t = 0.25.
		float t = timeToReachMagnet > 0f ? Mathf.Clamp01(currentTime / timeToReachMagnet) : 1f;
		myTransform.position = Vector3.Lerp(startPosition, magnetPoint.position, t);
		if (t >= 1f)
		{
			// Disabling first unregisters both handlers, so no further step runs.
			base.enabled = false;
			if (this.OnFinished != null)
			{
				this.OnFinished(base.gameObject);
			}
			// The pool is keyed by prefab name, so the clone suffix Instantiate adds is stripped.
			PrefabManager.instance.ObjectPool(base.gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(base.gameObject);
		}
	}
}
