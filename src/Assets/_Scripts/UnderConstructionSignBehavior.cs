using UnityEngine;

//	Keeps an under construction sign in place on the screen, blocking its lane, while enabled;
//	once disabled it is left behind and scrolls away with the track.
public class UnderConstructionSignBehavior : MonoBehaviour
{
	private Transform myTransform;

	private Transform cameraTransform;

	private float offsetX;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void OnEnable()
	{
		cameraTransform = Camera.main.transform;
		offsetX = myTransform.position.x - cameraTransform.position.x;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		myTransform.position = new Vector3(cameraTransform.position.x + offsetX, myTransform.position.y, myTransform.position.z);
	}
}
