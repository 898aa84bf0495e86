/*
 * Each soft update copies the target's world x, y or z into this object's position for every axis
 * whose mirror flag is set, and leaves the other axes unchanged; target is read every soft update,
 * so it must be set while the component is enabled.
 */
using UnityEngine;

public class MirrorTargetBehavior : MonoBehaviour
{
	public bool mirrorX;

	public bool mirrorY;

	public bool mirrorZ;

	public Transform target;

	private Transform myTransform;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		myTransform.position = new Vector3((!mirrorX) ? myTransform.position.x : target.position.x, (!mirrorY) ? myTransform.position.y : target.position.y, (!mirrorZ) ? myTransform.position.z : target.position.z);
	}
}
