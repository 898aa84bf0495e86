/*
 * Publishes a shared, looping vertical offset. Each soft update advances a clock, divides it by
 * timeToExecuteCurve, evaluates movementCurve and scales the result by yAmountToOscillate into
 * positionToMoveTo. OscillatingMovementBehavior reads this value in its useGlobal mode.
 */
using UnityEngine;

public class GlobalOscillatingMovementBehavior : MonoBehaviour
{
	private static GlobalOscillatingMovementBehavior mInstance;

	public AnimationCurve movementCurve;

	public float timeToExecuteCurve;

	public float yAmountToOscillate;

	public float positionToMoveTo;

	private float currentTime;

	public static GlobalOscillatingMovementBehavior instance
	{
		get
		{
			return mInstance;
		}
	}

	private void Awake()
	{
		// The most recently awakened instance becomes the static one.
		mInstance = this;
	}

	private void OnEnable()
	{
		currentTime = 0f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		float time = currentTime / timeToExecuteCurve;
		float curveValue = movementCurve.Evaluate(time);
		positionToMoveTo = curveValue * yAmountToOscillate;
		// The reset comes after evaluation, so the last frame of each cycle evaluates the curve at
		// a time of 1 or slightly more; e.g. timeToExecuteCurve 2 and currentTime 1 give a time of
		// 0.5.
		if (currentTime >= timeToExecuteCurve)
		{
			currentTime = 0f;
		}
	}
}
