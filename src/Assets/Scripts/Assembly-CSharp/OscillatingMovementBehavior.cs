/*
 * Bobs the object vertically along movementCurve. With useGlobal it sits at its lane's y plus the
 * shared offset from GlobalOscillatingMovementBehavior. Otherwise it runs its own looping clock,
 * which is held at zero while the sibling MoveToLaneBehavior is moving between lanes.
 */
using UnityEngine;

public class OscillatingMovementBehavior : MonoBehaviour
{
	public bool ignoreTimeScale;

	public bool useGlobal;

	public bool useLocal;

	public AnimationCurve movementCurve;

	public float timeToExecuteCurve;

	public float yAmountToOscillate;

	public bool moveDuringSoftPause;

	private Transform myTransform;

	private MoveToLaneBehavior move;

	private float currentTime;

	private void Awake()
	{
		myTransform = base.transform;
		move = GetComponent<MoveToLaneBehavior>();
	}

	private void OnEnable()
	{
		currentTime = 0f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (moveDuringSoftPause)
		{
			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
		}
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (moveDuringSoftPause)
		{
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (useGlobal)
		{
			// useGlobal requires a MoveToLaneBehavior on the same object to supply the lane.
			float y = LaneManager.instance.lanes[move.currentLane].transform.position.y;
			myTransform.position = new Vector3(myTransform.position.x, y + GlobalOscillatingMovementBehavior.instance.positionToMoveTo, myTransform.position.z);
			return;
		}
		if (move == null || !move.isCurrentlyMoving)
		{
			// Time.deltaTime is scaled by Time.timeScale, so dividing by it gives real elapsed
			// time; e.g. timeScale 0.5 and a 0.008 step add 0.016. The 0.0001 floor keeps the
			// divisor above zero.
			currentTime += Time.deltaTime / ((!ignoreTimeScale) ? 1f : Mathf.Max(Time.timeScale, 0.0001f));
			// Without a lane, the base is the object's current y, world or local, so each frame's
			// curve offset adds onto the previous one.
			float baseY = (!useLocal) ? ((move != null) ? LaneManager.instance.lanes[move.currentLane].transform.position.y : myTransform.position.y) : myTransform.localPosition.y;
			float time = currentTime / timeToExecuteCurve;
			float curveValue = movementCurve.Evaluate(time);
			float newY = baseY + curveValue * yAmountToOscillate;
			if (!useLocal)
			{
				myTransform.position = new Vector3(myTransform.position.x, newY, myTransform.position.z);
			}
			else
			{
				myTransform.localPosition = new Vector3(myTransform.localPosition.x, newY, myTransform.localPosition.z);
			}
			if (currentTime >= timeToExecuteCurve)
			{
				currentTime = 0f;
			}
		}
		else
		{
			currentTime = 0f;
		}
	}
}
