using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

//	Starts the game as the host does, from level 0, with save data of its own.
static class Game
{
	static Dictionary<FieldInfo, object> firstStatics;

	public static void Start()
	{
		// Each Start uses a new, empty temp directory for the save, so no test reads another
		// test's saved data.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bpr-tests-" + Guid.NewGuid().ToString("N"));
		Restart();
	}

	//	The program starts again on the same save: a new program has the game's static values as they first were.
	public static void Restart()
	{
		// The values are captured only once, before the first Engine.Start, so every later Restart
		// puts back the values the assembly began with.
		if (firstStatics == null)
		{
			firstStatics = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(Levels).Assembly.GetTypes())
			{
				// Static fields of an open generic type cannot be read without type arguments, so
				// such types are skipped.
				if (type.ContainsGenericParameters)
				{
					continue;
				}
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only settable primitive, enum and string fields are captured. Object
					// references such as instances are left as they are, and constants and
					// readonly fields are never written.
					if (!f.IsLiteral && !f.IsInitOnly && (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string)))
					{
						firstStatics[f] = f.GetValue(null);
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> pair in firstStatics)
		{
			pair.Key.SetValue(null, pair.Value);
		}
		// The reload makes the restarted game see only what was saved. Values set but not saved
		// are lost, as they would be for a new program.
		PlayerPrefs.Reload();
		Engine.Start(Levels.Build);
	}

	//	Runs frames until the condition holds; false when it did not within the given seconds.
	public static bool RunUntil(Func<bool> condition, float seconds)
	{
		// The frame budget is seconds divided by FrameStep. If FrameStep were 0.02, a 5 second
		// wait would run up to 250 frames.
		for (int i = 0; i < seconds / Engine.FrameStep; i++)
		{
			if (condition())
			{
				return true;
			}
			Engine.Frame();
		}
		// The condition is checked once more after the last frame, so a change made by that frame
		// still counts.
		return condition();
	}

	//	A press and release of the named button, as NGUI's UICamera sends them: only to a button whose collider is on.
	public static void Click(string name)
	{
		// SendMessage would reach a button whose collider is off, so the click is refused here, as
		// UICamera would refuse it.
		Assert.True(Clickable(name), name + " takes no clicks");
		GameObject button = GameObject.Find(name);
		button.SendMessage("OnPress", true);
		button.SendMessage("OnPress", false);
		button.SendMessage("OnClick");
		// One frame passes so that what the handlers started has taken effect before the caller
		// checks.
		Engine.Frame();
	}

	public static bool Clickable(string name)
	{
		GameObject button = GameObject.Find(name);
		Assert.NotNull(button);
		return button.GetComponent<Collider>() != null && button.GetComponent<Collider>().enabled;
	}

	public static bool OnLevel(int level)
	{
		// A level that is still being changed to does not count as reached.
		return Application.loadedLevel == level && !ScreenManager.instance.isChangingScreens;
	}

	//	The title's play button and the intro comic lead to a first run (the tutorial taken as seen).
	public static void ToFirstRun()
	{
		Click("play button");
		Assert.True(RunUntil(delegate { return OnLevel(Constants.instance.INTRO_COMIC_SCREEN_INDEX); }, 5f));
		for (int i = 0; i < 6; i++)
		{
			Click("panel");
		}
		Assert.True(RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
		// Both flags are set so that the run that follows does not play the tutorial.
		TutorialSequenceBehavior.instance.hasSeenTutorial = true;
		StartingGameInfoManager.shouldDisplayTutorialAgain = false;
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
