using UnityEngine;

//	A background chunk: once it is left far enough behind the camera, it moves to just past the chunk it links to
//	(the one before it in the loop), and during an area change it takes on the new area.
public class BackgroundLoopBehavior : MonoBehaviour
{
	public Transform backgroundToLink;

	private Transform myTransform;

	void Awake()
	{
		myTransform = transform;
	}

	void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher)
	{
		float width = Constants.instance.BACKGROUND_CHUNK_WIDTH;
		if (myTransform.position.x < CameraManager.instance.main.transform.position.x - 2f * width)
		{
			myTransform.position = new Vector3(backgroundToLink.position.x + width, myTransform.position.y, myTransform.position.z);
			if (BackgroundManager.instance.isTransitioning)
			{
				BackgroundManager.instance.UpdateBackgroundChunk(name);
			}
		}
	}
}
