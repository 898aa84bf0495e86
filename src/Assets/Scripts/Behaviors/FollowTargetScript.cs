using UnityEngine;

//	Moves its object along with its target, on the axes it follows: by as much as the target moved since the last frame
//	(an object that does not move itself keeps the offset it had from the target when it was enabled).
public class FollowTargetScript : MonoBehaviour
{
	public Transform target;

	public bool followX = true;

	public bool followY = true;

	public bool followZ = true;

	private Transform myTransform;

	private Vector3 lastTargetPosition;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void OnEnable()
	{
		if (target != null)
		{
			lastTargetPosition = target.position;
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
		Vector3 position = myTransform.position + (target.position - lastTargetPosition);
		lastTargetPosition = target.position;
		myTransform.position = new Vector3(followX ? position.x : myTransform.position.x, followY ? position.y : myTransform.position.y, followZ ? position.z : myTransform.position.z);
	}
}
