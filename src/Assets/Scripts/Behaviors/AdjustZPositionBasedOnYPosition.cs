using UnityEngine;

//	Sets its object's z from its y, so that objects lower on the screen draw in front of those above them.
public class AdjustZPositionBasedOnYPosition : MonoBehaviour
{
	public float zPerY = 1f;

	public float zOffset;

	private Transform myTransform;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	public float CalculateZForPoint(float y)
	{
		return y * zPerY + zOffset;
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, CalculateZForPoint(myTransform.position.y));
	}
}
