using UnityEngine;

//	Keeps its object at its target's position plus the offset it had from the target when it was enabled,
//	on the axes it follows.
public class FollowTargetScript : MonoBehaviour
{
	public Transform target;

	public bool followX = true;

	public bool followY = true;

	public bool followZ = true;

	private Transform myTransform;

	private Vector3 offset;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void OnEnable()
	{
		if (target != null)
		{
			offset = myTransform.position - target.position;
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftPause, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftPause, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (target == null)
		{
			return;
		}
		Vector3 position = target.position + offset;
		myTransform.position = new Vector3(followX ? position.x : myTransform.position.x, followY ? position.y : myTransform.position.y, followZ ? position.z : myTransform.position.z);
	}
}
