/*
 * Detaches the object, resets it to unit scale, waits timeToDelay, then flies it to the target's
 * position plus localPositionOnArrival and parents it to the target. Each frame the velocity is
 * the remaining offset divided by the remaining time, so the object arrives at timeToArrive.
 * Disabling for any reason performs the parenting and raises OnArrival.
 */
using UnityEngine;

public class MoveToObjectAndAttachAsChildBehavior : MonoBehaviour
{
	public Transform target;

	public float timeToDelay;

	public float timeToArrive;

	public Vector3 localPositionOnArrival;

	private Transform myTransform;

	private float currentTime;

	private bool hasStarted;

	public event EventHandler OnArrival;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void OnEnable()
	{
		currentTime = 0f;
		hasStarted = false;
		myTransform.parent = null;
		myTransform.localScale = Vector3.one;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (myTransform != null && target != null)
		{
			myTransform.parent = target;
			myTransform.localPosition = localPositionOnArrival;
		}
		if (this.OnArrival != null)
		{
			this.OnArrival();
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (!hasStarted)
		{
			currentTime += Time.deltaTime;
			if (currentTime >= timeToDelay)
			{
				hasStarted = true;
				currentTime = 0f;
			}
			return;
		}
		// Example: with 3 units left in x and 1.5 seconds remaining, the x velocity is 2 units per
		// second.
		float xVelocity = (target.position.x + localPositionOnArrival.x - myTransform.position.x) / (timeToArrive - currentTime);
		float yVelocity = (target.position.y + localPositionOnArrival.y - myTransform.position.y) / (timeToArrive - currentTime);
		myTransform.Translate(xVelocity * Time.deltaTime, yVelocity * Time.deltaTime, 0f);
		currentTime += Time.deltaTime;
		// Only the x coordinate is compared for an early arrival.
		if (currentTime >= timeToArrive || myTransform.position.x == target.position.x + localPositionOnArrival.x)
		{
			base.enabled = false;
		}
	}

	public delegate void EventHandler();
}
