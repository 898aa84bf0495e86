/*
 * Each FinalSoftUpdate pass snaps this object to the target's position plus relativeDestination on
 * the axes whose move flag is set, and keeps its own value on the other axes.
 */
using UnityEngine;

public class StayInPositionRelativeToTargetBehavior : MonoBehaviour
{
	public Vector3 relativeDestination;
	public Transform target;

	public bool moveX;
	public bool moveY;
	public bool moveZ;

	Transform myTransform;

	void Awake()
	{
		myTransform = transform;
	}

	void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher)
	{
		// With only moveY set and relativeDestination.y at 0.5, a target at y 2 puts this object
		// at y 2.5 while its x and z stay put.
		myTransform.position =
			new Vector3(
				moveX ? target.position.x + relativeDestination.x : myTransform.position.x,
				moveY ? target.position.y + relativeDestination.y : myTransform.position.y,
				moveZ ? target.position.z + relativeDestination.z : myTransform.position.z
			);
	}
}
