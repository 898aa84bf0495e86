// Stand-in for Unity's Time, Input, Application, Debug, Screen, SystemInfo and PlayerPrefs (see README.md).
// Time moves by a fixed frame step scaled by timeScale, so runs repeat exactly; the host sets the input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The host drives time and input: each BeginFrame adds deltaTime to time and one fixed frame
	/// step to the unscaled clock, and Input holds only what the host sets, unlike Unity's, with
	/// keys the host pressed, held or released taking effect at the next BeginFrame and showing as
	/// down or up until EndFrame.
	/// </summary>
	public static class Time
	{
		static float m_Time;
		static float m_UnscaledTime;
		static float m_LevelLoadTime;
		static float m_TimeScale = 1f;
		static int m_FrameCount;
		internal static bool inFixedStep;

		public static float fixedDeltaTime = Engine.FrameStep;
		public static float maximumDeltaTime = 1f / 3f;

		internal static void Reset()
		{
			m_Time = 0f;
			m_UnscaledTime = 0f;
			m_LevelLoadTime = 0f;
			m_TimeScale = 1f;
			m_FrameCount = 0;
			fixedDeltaTime = Engine.FrameStep;
		}

		internal static void BeginFrame()
		{
			m_FrameCount++;
			m_Time += deltaTime;
			m_UnscaledTime += Engine.FrameStep;
		}

		internal static void OnLevelLoaded()
		{
			m_LevelLoadTime = m_Time;
		}

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : Engine.FrameStep * m_TimeScale; }
		}

		public static float smoothDeltaTime
		{
			get { return deltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return Engine.FrameStep; }
		}

		public static float time
		{
			get { return m_Time; }
		}

		public static float unscaledTime
		{
			get { return m_UnscaledTime; }
		}

		public static float timeSinceLevelLoad
		{
			get { return m_Time - m_LevelLoadTime; }
		}

		public static float realtimeSinceStartup
		{
			// Counts simulated unscaled frame steps, not wall-clock time as in Unity.
			get { return m_UnscaledTime; }
		}

		public static int frameCount
		{
			get { return m_FrameCount; }
		}

		public static float timeScale
		{
			get { return m_TimeScale; }
			set
			{
				if (value < 0f)
				{
					throw new ArgumentException("Time.timeScale is out of range.");
				}
				m_TimeScale = value;
			}
		}
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> up = new HashSet<KeyCode>();
		static HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> pendingUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> tapped = new HashSet<KeyCode>();

		public static Vector3 mousePosition;

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			up.Clear();
			pendingDown.Clear();
			pendingUp.Clear();
			tapped.Clear();
			mousePosition = Vector3.zero;
		}

		// Host: the key goes down at the next frame and up at the frame after.
		public static void PressKey(KeyCode key)
		{
			pendingDown.Add(key);
			tapped.Add(key);
		}

		// Host: the key goes down at the next frame and stays held until released.
		public static void HoldKey(KeyCode key)
		{
			pendingDown.Add(key);
		}

		public static void ReleaseKey(KeyCode key)
		{
			pendingUp.Add(key);
		}

		internal static void BeginFrame()
		{
			foreach (KeyCode k in pendingUp)
			{
				if (held.Remove(k))
				{
					up.Add(k);
				}
			}
			pendingUp.Clear();
			foreach (KeyCode k in pendingDown)
			{
				if (held.Add(k))
				{
					down.Add(k);
				}
			}
			pendingDown.Clear();
			foreach (KeyCode k in tapped)
			{
				pendingUp.Add(k);
			}
			tapped.Clear();
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}

		public static bool anyKey
		{
			get { return held.Count > 0; }
		}

		public static bool anyKeyDown
		{
			get { return down.Count > 0; }
		}

		// Keyboard axes as Unity's input settings name them; the value goes straight to -1, 0 or 1.
		public static float GetAxis(string axisName)
		{
			return GetAxisRaw(axisName);
		}

		public static float GetAxisRaw(string axisName)
		{
			float value = 0f;
			if (axisName == "Vertical")
			{
				if (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W))
				{
					value += 1f;
				}
				if (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S))
				{
					value -= 1f;
				}
			}
			else if (axisName == "Horizontal")
			{
				if (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D))
				{
					value += 1f;
				}
				if (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A))
				{
					value -= 1f;
				}
			}
			else
			{
				throw new ArgumentException("Input Axis " + axisName + " is not setup.");
			}
			return value;
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		public static int touchCount
		{
			get { return 0; }
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48,
		Alpha1,
		Alpha2,
		Alpha3,
		Alpha4,
		Alpha5,
		Alpha6,
		Alpha7,
		Alpha8,
		Alpha9,
		A = 97,
		B,
		C,
		D,
		E,
		F,
		G,
		H,
		I,
		J,
		K,
		L,
		M,
		N,
		O,
		P,
		Q,
		R,
		S,
		T,
		U,
		V,
		W,
		X,
		Y,
		Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		LeftShift = 304,
		Mouse0 = 323,
		Mouse1,
		Mouse2
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Application
	{
		/// <summary>
		/// A folder beside the program, not Unity's per-user data folder.
		/// </summary>
		public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		public static int targetFrameRate = -1;
		public static bool runInBackground;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		internal static void Log(string message, string stack, LogType type)
		{
			if (logMessageReceived != null)
			{
				logMessageReceived(message, stack, type);
			}
		}

		public static int loadedLevel
		{
			get { return Engine.loadedLevel; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static RuntimePlatform platform
		{
			// Always LinuxPlayer whatever the host, where Unity reports the running platform;
			// isEditor above is always false.
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static void LoadLevel(int index)
		{
			Engine.RequestLevel(index);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			// Only logs and sets a flag; Unity's Quit ends the player.
			Engine.quitRequested = true;
		}

		public static void OpenURL(string url)
		{
			// Only logs; nothing is opened, unlike Unity.
			Debug.Log("Application.OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Write(message, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Write(message, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Write(message, LogType.Error);
		}

		public static void Log(object message, Object context)
		{
			Write(message, LogType.Log);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(message, LogType.Warning);
		}

		public static void LogError(object message, Object context)
		{
			Write(message, LogType.Error);
		}

		public static void LogException(Exception exception)
		{
			Write(exception, LogType.Exception);
		}

		static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			// Listeners get an empty stack trace, where Unity passes one.
			Application.Log(text, "", type);
		}

		public static void Break()
		{
		}

		/// <summary>
		/// DrawLine and DrawRay draw nothing here; Unity's draw in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values in plain fields the host can set; Unity's Screen sizes follow the real
		/// display and are read-only properties.
		/// </summary>
		public static int width = 1136;
		public static int height = 640;
		public static float dpi = 326f;
	}

	// A device of the size the game was made for.
	public static class SystemInfo
	{
		public static int systemMemorySize
		{
			get { return 2048; }
		}

		public static int graphicsMemorySize
		{
			get { return 1024; }
		}

		public static int graphicsShaderLevel
		{
			get { return 30; }
		}

		public static int graphicsPixelFillrate
		{
			get { return -1; }
		}

		public static string deviceUniqueIdentifier
		{
			get { return "0"; }
		}
	}

	// Kept in a file under Application.persistentDataPath, written by Save.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
							{
								values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
							}
						}
					}
				}
				return values;
			}
		}

		// Host: forget what was read, so the file is read again (another data path, a restart).
		public static void Reload()
		{
			values = null;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			float f;
			return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Only this call writes the file; Unity also writes preferences when the application
		/// quits.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
			{
				lines.Add(pair.Key + "\t" + pair.Value.Replace("\n", "\\n"));
			}
			File.WriteAllLines(FilePath, lines.ToArray());
		}
	}
}
