using UnityEngine;

//	The time the game has run (not counting pauses) since the player first took control, and each object's own time
//	step (its LocalTimeScale slows it down). Lives in the game screen's scene, disabled until the player takes control.
public class TimeManager : MonoBehaviour
{
	private static TimeManager mInstance;
	public static TimeManager instance { get { return mInstance; } }

	public float totalGameTime;

	void Awake()
	{
		mInstance = this;
		totalGameTime = 0f;
	}

	void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher)
	{
		totalGameTime += Time.deltaTime;
	}

	//	The frame's time for an object: scaled by its LocalTimeScale's factor, unless that is 0 (not slowed).
	public static float DeltaTimeForObject(LocalTimeScale localTimeScale)
	{
		if (localTimeScale == null || localTimeScale.factor == 0f)
		{
			return Time.deltaTime;
		}
		return Time.deltaTime * localTimeScale.factor;
	}
}
