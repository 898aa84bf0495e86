/*
 * Slides Jinx left until she sits 0.15 units right of the camera's x, then holds her there. With a
 * positive timeToStayInRange, it asks the boss manager for a new action on the first in-range
 * frame. After waiting that long, it hands off to the move-back component. Otherwise it asks for a
 * new action and disables at once.
 */
using UnityEngine;

public class JinxMoveIntoGrabbableRangeBehavior : MonoBehaviour
{
    //Movement to get into grabbable range at the left edge of the camera
	public float movementSpeed;
	public float timeToStayInRange;
	
	private float currentTime;
	
	private Transform myTransform;
	private Transform cameraTransform;
	
	private JinxMoveBackToEdgeOfScreenBehavior moveBack;
	#region initialization
	void Awake()
	{
		myTransform = transform;
        cameraTransform = CameraManager.instance.main.transform;
		moveBack = GetComponent<JinxMoveBackToEdgeOfScreenBehavior>();
	}
	#endregion
	
	void OnEnable()
	{
		currentTime = 0;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }
	
	#region updates
    void SoftUpdate(GameObject dispatcher)
	{
		float minBoundToCamera = cameraTransform.position.x + 0.15f;
		if(myTransform.position.x > minBoundToCamera)
		{
		    // Max picks the shorter leftward step, so she never overshoots the bound. With speed 2
		    // and deltaTime 0.1 the step is -0.2, but if she is only 0.05 away it is -0.05.
		    float moveDistance = Mathf.Max(-movementSpeed*Time.deltaTime, minBoundToCamera - myTransform.position.x);
			myTransform.Translate(moveDistance, 0, 0);
		}
		
		if(myTransform.position.x <= minBoundToCamera)
		{
			// Snapping pins her to the bound, even if the camera has moved so that she ended up
			// left of it.
			myTransform.position = new Vector3(minBoundToCamera, myTransform.position.y, myTransform.position.z);
			if(timeToStayInRange > 0)
			{
				// currentTime is zero only on the first in-range frame after OnEnable, so the boss
				// manager is told only once before the hold begins.
				if(currentTime == 0)
				{
					//report to boss manager current action has been performed
					JinxBossManager.instance.SetNewAction();
				}
				currentTime += Time.deltaTime;
				
				if(currentTime >= timeToStayInRange)
				{
					// wasPunched is cleared before enabling move-back, so the move is treated as
					// the timed exit rather than a punch.
					moveBack.wasPunched = false;
					moveBack.enabled = true;
					this.enabled = false;
					return;
				}
			}
			else
			{
				JinxBossManager.instance.SetNewAction();
				this.enabled = false;
			}
		}
	}
	#endregion
}
