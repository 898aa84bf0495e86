/*
 * After delay seconds, moves the object to the main camera's position plus relativeDestination on
 * the axes enabled by moveX, moveY and moveZ, with y aimed 0.1 below that point. On arrival it
 * raises OnArrival and disables itself. The destination is recomputed every frame, so it follows
 * the camera. Speed is fixed when the delay ends so that the trip takes timeToArriveAtDestination,
 * and the object snaps to the destination once that time has passed. It runs in the early
 * soft-update pass, and also during soft pause when moveDuringSoftPause is set.
 */
using System;
using UnityEngine;

public class MoveToPositionRelativeToCameraBehavior : MonoBehaviour
{
	public float timeToArriveAtDestination;

	public Vector3 relativeDestination;

	public bool moveX;

	public bool moveY;

	public bool moveZ;

	public float delay;

	public bool moveDuringSoftPause;

	private Transform myTransform;

	private Transform cameraTransform;

	private float speed;

	private float currentTime;

	private bool canStart;

	public event EventHandler OnArrival;

	private void Awake()
	{
		myTransform = base.transform;
		cameraTransform = CameraManager.instance.main.transform;
	}

	private void OnEnable()
	{
		Vector3 a = cameraTransform.position + relativeDestination;
		a = new Vector3((!moveX) ? myTransform.position.x : a.x, (!moveY) ? myTransform.position.y : (a.y - 0.1f), (!moveZ) ? myTransform.position.z : a.z);
		speed = Vector3.Distance(myTransform.position, a) / timeToArriveAtDestination;
		currentTime = 0f;
		canStart = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		if (moveDuringSoftPause)
		{
			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftPause, SoftUpdate);
		}
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		// moveDuringSoftPause must keep its value while enabled so that the same handlers are
		// removed as were added.
		if (moveDuringSoftPause)
		{
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftPause, SoftUpdate);
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		Vector3 a = cameraTransform.position + relativeDestination;
		a = new Vector3((!moveX) ? myTransform.position.x : a.x, (!moveY) ? myTransform.position.y : (a.y - 0.1f), (!moveZ) ? myTransform.position.z : a.z);
		if (!canStart && currentTime >= delay)
		{
			currentTime = 0f;
			canStart = true;
			// currentTime was just zeroed, so this divides by the full duration: a distance of 4
			// over 2 seconds gives 2 per second.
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

	public delegate void EventHandler(GameObject e);
}
