/*
 * Moves the object in a circle of the given radius around a target, in the plane perpendicular to
 * the chosen axis, completing one circle every timeToCompleteCircle seconds of soft-updated time.
 * OnEnable derives the starting angle from the object's current offset to the target, so the orbit
 * begins where the object stands. SoftUpdate places the object using the cosine and sine of that
 * angle, leaves the coordinate along the axis unchanged, and then advances the angle.
 */
using System;
using UnityEngine;

public class RotateAroundTargetBehavior : MonoBehaviour
{
	public enum Axis
	{
		X,
		Y,
		Z
	}

	public Transform target;

	public float radius;

	public float timeToCompleteCircle;

	public Axis axis;

	public bool rotateClockwise;

	private Transform myTransform;

	private float currentAngle;

	private float angleSpeed;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void OnEnable()
	{
		// Atan2 returns radians between -π and π. For example, an offset of x 0, y 1 on the Z axis
		// gives π/2.
		switch (axis)
		{
		case Axis.X:
			currentAngle = Mathf.Atan2(myTransform.position.z - target.position.z, myTransform.position.y - target.position.y);
			break;
		case Axis.Y:
			currentAngle = Mathf.Atan2(myTransform.position.z - target.position.z, myTransform.position.x - target.position.x);
			break;
		case Axis.Z:
			currentAngle = Mathf.Atan2(myTransform.position.y - target.position.y, myTransform.position.x - target.position.x);
			break;
		}
		// This is the speed in radians per second; for example, timeToCompleteCircle 4 gives π/2
		// per second.
		angleSpeed = (float)Math.PI * 2f / timeToCompleteCircle;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		float cosOffset = radius * Mathf.Cos(currentAngle);
		float sinOffset = radius * Mathf.Sin(currentAngle);
		switch (axis)
		{
		case Axis.X:
			myTransform.position = new Vector3(myTransform.position.x, target.position.y + cosOffset, target.position.z + sinOffset);
			break;
		case Axis.Y:
			myTransform.position = new Vector3(target.position.x + cosOffset, myTransform.position.y, target.position.z + sinOffset);
			break;
		case Axis.Z:
			myTransform.position = new Vector3(target.position.x + cosOffset, target.position.y + sinOffset, myTransform.position.z);
			break;
		}
		// Counterclockwise motion keeps the angle at or below 2π, and clockwise motion keeps it at
		// or above -π. Adding or removing a full turn leaves the position unchanged.
		if (!rotateClockwise)
		{
			currentAngle += angleSpeed * Time.deltaTime;
			if (currentAngle > (float)Math.PI * 2f)
			{
				currentAngle -= (float)Math.PI * 2f;
			}
		}
		else
		{
			currentAngle -= angleSpeed * Time.deltaTime;
			if (currentAngle < -(float)Math.PI)
			{
				currentAngle += (float)Math.PI * 2f;
			}
		}
	}
}
