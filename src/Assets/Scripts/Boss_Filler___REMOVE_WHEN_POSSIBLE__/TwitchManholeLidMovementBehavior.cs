/*
 * Moves an object along a path. On enable it records the y of the nearest lane, plays manhole_lid
 * and turns off z adjustment. Each SoftUpdate, unless TwitchAnimationController is paused, moves x
 * at a fixed speed and sets y to that lane y plus the curve value. After verticalMovementDuration
 * it turns z adjustment back on and disables itself.
 */
using UnityEngine;

public class TwitchManholeLidMovementBehavior : MonoBehaviour
{
	public float speed;

    public AnimationCurve verticalMovementCurve;
    public float verticalMovementDuration;
    public float initialZOffset;
    public float finalZOffset;

	Transform myTransform;
	float currentTime;

    float originalYRelativeToCamera;

	tk2dSpriteAnimator animator;
    AdjustZPositionBasedOnYPosition adjustZ;
    
	void Awake()
	{
		myTransform = transform;
		animator = GetComponent<tk2dSpriteAnimator>();
        adjustZ = GetComponent<AdjustZPositionBasedOnYPosition>();
	}

	void OnEnable()
	{
        currentTime = 0f;
        originalYRelativeToCamera = LaneManager.instance.ClosestLaneToObject(myTransform).position.y;
		animator.PlayFrom("manhole_lid", 0f);
        adjustZ.enabled = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

    void SoftUpdate(GameObject dispatcher)
    {
        if (!TwitchAnimationController.instance.isPaused)
        {
            currentTime += Time.deltaTime;

            float newX = myTransform.position.x + (speed * Time.deltaTime);
            // Normalized time runs from 0 to 1 over the duration; e.g. 0.25 s into a 0.5 s
            // duration evaluates the curve at 0.5.
            float time = currentTime / verticalMovementDuration;
            float baseDistance = originalYRelativeToCamera;
            float value = verticalMovementCurve.Evaluate(time);
            float finalDistance = baseDistance + value;
            float newY = finalDistance;

            myTransform.position = new Vector3(newX, newY, myTransform.position.z);

            if (currentTime >= verticalMovementDuration)
            {
                adjustZ.enabled = true;
                enabled = false;
            }
        }
    }
}
