/*
 * Moves the object over timeToMoveFor seconds and then disables itself. Its x grows linearly with
 * normalized time times xMovementFactor, and its y follows curve times yMovementFactor. Offsets
 * are added to the position captured on enable, or, for an additive axis, to the current position
 * each frame, so they accumulate.
 */
using UnityEngine;

public class MoveAlongCurveBehavior : MonoBehaviour
{
	public AnimationCurve curve;

	public float timeToMoveFor;

	public float xMovementFactor;

	public float yMovementFactor;

	public bool ignoreX;

	public bool ignoreY;

	public bool additiveX;

	public bool additiveY;

	private Transform myTransform;

	private Vector3 originalPosition;

	private float currentTime;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void OnEnable()
	{
		currentTime = 0f;
		originalPosition = myTransform.position;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		float time = currentTime / timeToMoveFor;
		float curveValue = curve.Evaluate(time);
		float xOffset = time * xMovementFactor;
		float yOffset = curveValue * yMovementFactor;
		// Example: timeToMoveFor 2, xMovementFactor 3, non-additive x, after 1 second: x is the
		// original x plus 1.5.
		myTransform.position = new Vector3((!ignoreX) ? (((!additiveX) ? originalPosition : myTransform.position).x + xOffset) : myTransform.position.x, (!ignoreY) ? (((!additiveY) ? originalPosition : myTransform.position).y + yOffset) : myTransform.position.y, myTransform.position.z);
		if (currentTime >= timeToMoveFor)
		{
			base.enabled = false;
		}
	}
}
