using UnityEngine;

//	The update dispatcher every behaviour registers with: each frame it calls the handlers of each stage,
//	the "SoftUpdate" ones while the game runs and the "SoftPause" ones while it is soft-paused.
public class SoftPauseScript : MonoBehaviour
{
	public delegate void EventHandler(GameObject dispatcher);

	private static SoftPauseScript mInstance;
	public static SoftPauseScript instance { get { return mInstance; } }

	public static bool softPaused = false;

	//	Called once at the end of the frame, then forgotten.
	public event EventHandler EndOfFrameEvent;

	private EventHandler[] handlers = new EventHandler[System.Enum.GetValues(typeof(Enums.UpdateType)).Length];

	void Awake()
	{
		mInstance = this;
	}

	public void AddToHandler(Enums.UpdateType type, EventHandler handler)
	{
		handlers[(int)type] += handler;
	}

	public void RemoveFromHandler(Enums.UpdateType type, EventHandler handler)
	{
		handlers[(int)type] -= handler;
	}

	//	Each stage has an update and a pause handler side by side in Enums.UpdateType.
	void Dispatch(Enums.UpdateType updateType)
	{
		EventHandler handler = handlers[(int)updateType + (softPaused ? 1 : 0)];
		if (handler != null)
		{
			handler(gameObject);
		}
	}

	void Update()
	{
		Dispatch(Enums.UpdateType.InitialSoftUpdate);
		Dispatch(Enums.UpdateType.EarlySoftUpdate);
		Dispatch(Enums.UpdateType.SoftUpdate);
	}

	void FixedUpdate()
	{
		Dispatch(Enums.UpdateType.FixedSoftUpdate);
	}

	void LateUpdate()
	{
		Dispatch(Enums.UpdateType.LateSoftUpdate);
		Dispatch(Enums.UpdateType.FinalSoftUpdate);

		EventHandler endOfFrame = EndOfFrameEvent;
		EndOfFrameEvent = null;
		if (endOfFrame != null)
		{
			endOfFrame(gameObject);
		}
	}
}
