/*
 * After delay seconds, moves the object to target's position plus relativeDestination on the axes
 * chosen by moveX, moveY and moveZ, then raises OnArrival and disables itself. The destination is
 * recomputed each frame, so it tracks a moving target. Speed is fixed when the delay ends, and the
 * object snaps to the destination once timeToArriveAtDestination has passed. ClearEvents drops
 * every OnArrival listener.
 */
using System;
using UnityEngine;

public class MoveToPositionRelativeToTargetBehavior : MonoBehaviour
{
	public float timeToArriveAtDestination;

	public Vector3 relativeDestination;

	public Transform target;

	public bool moveX;

	public bool moveY;

	public bool moveZ;

	public float delay;

	public bool moveDuringSoftPause;

	private Transform myTransform;

	private float speed;

	private float currentTime;

	/// <summary>
	/// OnEnable resets this to false; setting it true afterwards skips the rest of the delay and
	/// keeps the speed computed in OnEnable.
	/// </summary>
	public bool canStart;

	public event EventHandler OnArrival;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void OnEnable()
	{
		// target must be set before enabling, since it is read here and every frame.
		Vector3 a = target.position + relativeDestination;
		a = new Vector3((!moveX) ? myTransform.position.x : a.x, (!moveY) ? myTransform.position.y : a.y, (!moveZ) ? myTransform.position.z : a.z);
		speed = Vector3.Distance(myTransform.position, a) / timeToArriveAtDestination;
		currentTime = 0f;
		canStart = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (moveDuringSoftPause)
		{
			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
		}
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (moveDuringSoftPause)
		{
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		Vector3 a = target.position + relativeDestination;
		a = new Vector3((!moveX) ? myTransform.position.x : a.x, (!moveY) ? myTransform.position.y : a.y, (!moveZ) ? myTransform.position.z : a.z);
		if (!canStart && currentTime >= delay)
		{
			currentTime = 0f;
			canStart = true;
			speed = Vector3.Distance(myTransform.position, a) / (timeToArriveAtDestination - currentTime);
		}
		if (!canStart)
		{
			return;
		}
		if (currentTime >= timeToArriveAtDestination)
		{
			myTransform.position = a;
		}
		else
		{
			myTransform.position = Vector3.MoveTowards(myTransform.position, a, speed * Time.deltaTime);
		}
		if (!(myTransform.position == a))
		{
			return;
		}
		if (this.OnArrival != null)
		{
			this.OnArrival(base.gameObject);
		}
		base.enabled = false;
	}

	public void ClearEvents()
	{
		this.OnArrival = null;
	}

	public delegate void EventHandler(GameObject e);
}
