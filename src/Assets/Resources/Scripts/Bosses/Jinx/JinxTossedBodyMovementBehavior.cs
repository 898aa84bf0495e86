/*
 * Moves a tossed Jinx body right at a constant speed while its height follows
 * verticalMovementCurve, read at elapsed time over verticalMovementDuration and added to the
 * height taken on enable. It pauses with JinxAnimationController and has no end condition of its
 * own.
 */
using UnityEngine;

public class JinxTossedBodyMovementBehavior : MonoBehaviour {

    public float speed;
    public AnimationCurve verticalMovementCurve;
    public float verticalMovementDuration;
	private Transform myTransform;
    private float currentTime;
    private float originalYRelativeToCamera;

    void Awake()
    {
        myTransform = transform;
    }

	void OnEnable()
	{
        currentTime = 0;
        originalYRelativeToCamera = myTransform.position.y;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
    {
        if (!JinxAnimationController.instance.isPaused)
        {
            currentTime += Time.deltaTime;
            float finalPositionX = myTransform.position.x + speed * Time.deltaTime;
            // With a duration of 2, at 1 second the curve is read at 0.5.
            float elapsedAmount = currentTime / verticalMovementDuration;

            float originalYPosition = originalYRelativeToCamera;
            float yOffset = verticalMovementCurve.Evaluate(elapsedAmount);
            float finalPositionY = originalYPosition + yOffset;
            myTransform.position = new Vector3(finalPositionX, finalPositionY, myTransform.position.z);
        }
    }
}
