/*
 * Reports game events to the analytics client. Awake makes this object the static instance. Each
 * Send method builds a named event carrying the loaded level index and, for start and end of a
 * level, the area's enum name, then sends it.
 */
using UnityEngine;

//	Reports the player's progress to the analytics service (Dradis), through IDradisEvent.
public class AnalyticsManager : MonoBehaviour
{
	private static AnalyticsManager mInstance;
	public static AnalyticsManager instance { get { return mInstance; } }

	public bool hasSetValue = false;

	void Awake()
	{
		mInstance = this;
	}

	void Start()
	{
		hasSetValue = true;
	}

	IDradisEvent NewEvent(string name)
	{
		// On the game screen the level value is 4, Constants.GAME_SCREEN_INDEX.
		return DradisClient.NewEvent(name).Value("level", Application.loadedLevel);
	}

	public void SendStartLevelEvent(Enums.BackgroundAreas area)
	{
		NewEvent("start_level").Value("area", area.ToString()).Send();
	}

	public void SendEndLevelEvent(Enums.BackgroundAreas area)
	{
		NewEvent("end_level").Value("area", area.ToString()).Send();
	}

	public void SendGamePausedEvent()
	{
		NewEvent("game_paused").Send();
	}

	public void SendGameResumedEvent()
	{
		NewEvent("game_resumed").Send();
	}

	public void SendFinishStoryModeEvent()
	{
		NewEvent("finish_story_mode").Send();
	}

	public void SendPerfectGameEvent()
	{
		NewEvent("perfect_game").Send();
	}
}
