using System;
using System.IO;
using UnityEngine;

//	Starts the game as the host does, from level 0, with save data of its own.
static class Game
{
	public static void Start()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bpr-tests-" + Guid.NewGuid().ToString("N"));
		PlayerPrefs.Reload();
		//	A new program starts unpaused, whatever the last game left.
		SoftPauseScript.softPaused = false;
		Engine.Start(Levels.Build);
	}

	//	Runs frames until the condition holds; false when it did not within the given seconds.
	public static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds / Engine.FrameStep; i++)
		{
			if (condition())
			{
				return true;
			}
			Engine.Frame();
		}
		return condition();
	}

	public static void ToTitleScreen()
	{
		Start();
		if (!RunUntil(delegate { return Application.loadedLevel == Constants.instance.TITLE_SCREEN_INDEX && !ScreenManager.instance.isChangingScreens; }, 20f))
		{
			throw new Exception("the title screen did not come");
		}
	}
}
