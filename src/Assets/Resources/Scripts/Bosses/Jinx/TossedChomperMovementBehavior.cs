/*
 * On each soft-pause tick, moves a tossed chomper with its collider off toward lane number lane,
 * at 1.45 units right of the camera's x; on reaching that lane's height it turns collision and
 * z-adjustment on and stops itself and track running.
 */
using UnityEngine;

public class TossedChomperMovementBehavior : MonoBehaviour {
	
	public int lane;
	public float speed;
	private Transform myTransform;
	private Transform cameraTransform;
	private RunAlongTrackBehavior run;
	private BoxCollider box;
	private AdjustZPositionBasedOnYPosition adjustZ;

    void Awake()
    {
        myTransform = transform;      
		cameraTransform = Camera.main.transform;
		run =GetComponent<RunAlongTrackBehavior>();
		box = GetComponent<BoxCollider>();
		adjustZ = GetComponent<AdjustZPositionBasedOnYPosition>();
    }

	void OnEnable()
	{
		box.enabled = false;
		// Removed again in OnDisable, so ticks arrive only while enabled.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject e)
	{
		Vector3 position = LaneManager.instance.lanes[lane].transform.position;
		myTransform.position = Vector3.MoveTowards(myTransform.position, new Vector3(cameraTransform.position.x + 1.45f, position.y, position.z), speed * Time.deltaTime);
		
		// Exact equality is reached because MoveTowards returns the target itself once within one
		// step.
		if(myTransform.position.y == position.y)
		{
			box.enabled = true;
			enabled = false;
			run.enabled = false;
			adjustZ.enabled = true;
		}
	}
}
