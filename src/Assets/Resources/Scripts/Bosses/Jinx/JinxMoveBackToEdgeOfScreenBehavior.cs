/*
 * Moves Jinx right until she is 0.9 units ahead of the camera, at postHitSpeed after a punch and
 * driftSpeed otherwise, then disables itself. Disabling clears the boss's hit flag and, after a
 * punch, asks the boss manager for the next action.
 */
using UnityEngine;

public class JinxMoveBackToEdgeOfScreenBehavior : MonoBehaviour {

	public float driftSpeed;
	public float postHitSpeed;
	private Transform myTransform;
	private Transform cameraTransform;
	[HideInInspector]
	public bool wasPunched;

    void Awake()
    {
        myTransform = transform;
        cameraTransform = CameraManager.instance.main.transform;
    }

	void OnEnable()
	{
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		if(JinxBossManager.instance != null)
		{
            if(wasPunched)
            {
                JinxBossManager.instance.SetNewAction();
            }
            
			JinxBossManager.instance.isBeingHit = false;
		}
	}

    private void SoftUpdate(GameObject dispatcher)
    {
        float finalPositionX = cameraTransform.position.x + 0.9f;

        if (myTransform.position.x < finalPositionX)
        {
            float speed = wasPunched ? postHitSpeed : driftSpeed;
            // The step is capped at the remaining gap, so a 0.3 step with 0.1 left moves only 0.1
            // and never overshoots.
            float finalStep = Mathf.Min(speed * Time.deltaTime, finalPositionX - myTransform.position.x);
            myTransform.Translate(finalStep, 0, 0);
        }

        // This also snaps her back if she is already past the target because the camera moved.
        if (myTransform.position.x >= finalPositionX)
        {
            myTransform.position = new Vector3(finalPositionX, myTransform.position.y, myTransform.position.z);
            enabled = false;
        }  
    }
}
