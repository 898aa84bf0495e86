// The host's part, and no more: starts the engine stand-in on level 0 with the game's start (Levels.Build),
// then runs one command a line from standard input. Type "help" for the commands.
using System;
using System.Text;
using UnityEngine;

static class Program
{
	/// <summary>
	/// The text the help command prints, one command a line; keep it in step with the cases of Run.
	/// </summary>
	const string Help =
		"frames N        run N frames (1/60 s each)\n" +
		"seconds S       run S seconds of frames\n" +
		"press KEY       tap a key (down one frame, up the next): Space, P, UpArrow, DownArrow, ...\n" +
		"hold KEY        hold a key down until released\n" +
		"release KEY     let a held key go\n" +
		"click NAME      press and release the named active object (a name, or a path like A/B), as NGUI's UICamera: OnPress(true), OnPress(false), OnClick; only when its collider is on\n" +
		"down NAME       OnPress(true) on the named object\n" +
		"up NAME         OnPress(false) on the named object\n" +
		"apppause B      tell the game the application was paused (true) or resumed (false)\n" +
		"screen [NAME]   print the level, the active objects (or those under NAME) and the texts their labels show\n" +
		"quit            end the program";

	static int Main(string[] args)
	{
		Engine.Start(Levels.Build);
		string line;
		// The loop ends at the end of input, when Run returns false for quit, or when
		// Engine.quitRequested has been set by the frames a command ran.
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			// A count of 2 keeps everything after the first space as one argument, so "click
			// Menu/play button" gives the command "click" and the argument "Menu/play button".
			string[] words = line.Trim().Split(new char[] { ' ' }, 2);
			string command = words[0];
			string argument = words.Length > 1 ? words[1].Trim() : "";
			// An exception from a command, such as a bad number, an unknown key or a missing
			// object, is printed, and the loop goes on to the next line.
			try
			{
				if (!Run(command, argument))
				{
					break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("! " + e.Message);
			}
		}
		//	Unity writes the PlayerPrefs when the application quits.
		PlayerPrefs.Save();
		return 0;
	}

	/// <summary>
	/// Returns false only for quit; unknown commands print a note and return true. Commands that
	/// change input run one frame afterwards so the game sees the change.
	/// </summary>
	static bool Run(string command, string argument)
	{
		switch (command)
		{
		case "":
			return true;
		case "help":
			Console.WriteLine(Help);
			return true;
		case "frames":
			Engine.RunFrames(int.Parse(argument));
			return true;
		case "seconds":
			// Seconds become a whole count of frames: at the 1/60 s step the help text gives, 1.5
			// gives 90. The invariant culture makes "1.5" parse the same under any locale.
			Engine.RunFrames((int)Math.Round(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture) / Engine.FrameStep));
			return true;
		case "press":
			// One frame runs right away with the key down; the help text gives the release on the
			// next frame.
			Input.PressKey(Key(argument));
			Engine.Frame();
			return true;
		case "hold":
			Input.HoldKey(Key(argument));
			Engine.Frame();
			return true;
		case "release":
			Input.ReleaseKey(Key(argument));
			Engine.Frame();
			return true;
		case "click":
			// OnPress(false) and OnClick follow only when the first Send found the collider on; a
			// name with no active object throws before anything is sent.
			if (Send(argument, "OnPress", true))
			{
				Send(argument, "OnPress", false);
				Send(argument, "OnClick", null);
			}
			Engine.Frame();
			return true;
		case "down":
			Send(argument, "OnPress", true);
			Engine.Frame();
			return true;
		case "up":
			Send(argument, "OnPress", false);
			Engine.Frame();
			return true;
		case "apppause":
			Engine.SendToAll("OnApplicationPause", bool.Parse(argument));
			Engine.Frame();
			return true;
		case "screen":
			Console.Write(Screen(argument));
			return true;
		case "quit":
			return false;
		}
		Console.WriteLine("? " + command + " (type help)");
		return true;
	}

	static KeyCode Key(string name)
	{
		// Key names match without regard to case, so "space" works; an unknown name throws, and
		// Main prints the message.
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	//	As NGUI's UICamera: only an object whose collider is on is pressed or clicked; false when it is not.
	static bool Send(string name, string message, object value)
	{
		// Find sees only active objects; a name with slashes is read as a path.
		GameObject target = GameObject.Find(name);
		if (target == null)
		{
			throw new ArgumentException("no active object named " + name);
		}
		Collider collider = target.GetComponent<Collider>();
		if (collider == null || !collider.enabled)
		{
			Console.WriteLine("! " + name + " takes no clicks: it has no collider on");
			return false;
		}
		// A null value picks the overload that passes no argument, as for OnClick.
		if (value == null)
		{
			target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
		return true;
	}

	static string Screen(string under)
	{
		StringBuilder text = new StringBuilder();
		// The header line, for example "level 0, time 1.50".
		text.Append("level " + Application.loadedLevel + ", time " + Time.time.ToString("0.00") + "\n");
		if (under != "")
		{
			GameObject root = GameObject.Find(under);
			if (root == null)
			{
				// An unknown NAME adds a note after the header instead of throwing.
				return text + "no active object named " + under + "\n";
			}
			Describe(root.transform, 0, text);
			return text.ToString();
		}
		// Without a NAME, each active root object is printed with its active children below it.
		foreach (GameObject go in Engine.AllGameObjects())
		{
			if (go.transform.parent == null && go.activeInHierarchy)
			{
				Describe(go.transform, 0, text);
			}
		}
		return text.ToString();
	}

	static void Describe(Transform t, int depth, StringBuilder text)
	{
		text.Append(new string(' ', depth * 2)).Append(t.name);
		UILabel label = t.GetComponent<UILabel>();
		// The text of a disabled label is left out.
		if (label != null && label.enabled)
		{
			text.Append(" \"").Append(label.text).Append("\"");
		}
		text.Append("\n");
		for (int i = 0; i < t.childCount; i++)
		{
			// An inactive child is skipped along with all objects below it; activeSelf is enough
			// because the parent is already known to be active.
			if (t.GetChild(i).gameObject.activeSelf)
			{
				Describe(t.GetChild(i), depth + 1, text);
			}
		}
	}
}
