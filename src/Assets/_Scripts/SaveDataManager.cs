/*
 * Wraps PlayerPrefs in typed getters and setters, each falling back to a given default when a key
 * is missing; other code reaches it through the static instance that Awake sets. LoadSaveData
 * copies the stored options into OptionsManager and the tutorial flag, then has achievements and
 * statistics load. Save copies the two option flags back before flushing. Bools are stored as the
 * ints 1 and 0, enums as their member names.
 */
using UnityEngine;

//	The save data: values by key, kept in PlayerPrefs, written to disk by Save.
public class SaveDataManager : MonoBehaviour
{
	private static SaveDataManager mInstance;
	public static SaveDataManager instance { get { return mInstance; } }

	public bool hasSeenIntroComic
	{
		// Reads false until first set. The setter does not flush, so the value reaches disk only
		// with the next Save or a saveNow write.
		get { return GetBool(Constants.instance.HAS_SEEN_INTRO_COMIC_KEY, false); }
		set { SetBool(Constants.instance.HAS_SEEN_INTRO_COMIC_KEY, value); }
	}

	void Awake()
	{
		mInstance = this;
	}

	//	Reads the options (the given values stand for those never saved), whether the tutorial was seen, the achievements
	//	and the statistics.
	public void LoadSaveData(bool musicEnabled, bool soundsEnabled)
	{
		OptionsManager.musicEnabled = GetBool(Constants.instance.MUSIC_ENABLED_KEY, musicEnabled);
		OptionsManager.soundsEnabled = GetBool(Constants.instance.SOUNDS_ENABLED_KEY, soundsEnabled);
		TutorialSequenceBehavior.instance.hasSeenTutorial = GetBool(Constants.instance.HAS_SEEN_TUTORIAL_KEY, false);
		AchievementsManager.LoadAchievements();
		StatisticsManager.InitializeStatistics();
	}

	public void Save()
	{
		// The options live in OptionsManager between saves, so a toggle made elsewhere is written
		// only here.
		SetBool(Constants.instance.MUSIC_ENABLED_KEY, OptionsManager.musicEnabled);
		SetBool(Constants.instance.SOUNDS_ENABLED_KEY, OptionsManager.soundsEnabled);
		PlayerPrefs.Save();
	}

	//	Progress is saved as the game goes when asked to (saveNow), else with the next Save.
	public int GetInt(string key, int defaultValue, bool logMissing = true)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public void SetInt(string key, int value, bool saveNow = false, bool logChange = false)
	{
		PlayerPrefs.SetInt(key, value);
		if (saveNow) PlayerPrefs.Save();
	}

	public float GetFloat(string key, float defaultValue, bool logMissing = true)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public void SetFloat(string key, float value, bool saveNow = false, bool logChange = false)
	{
		PlayerPrefs.SetFloat(key, value);
		if (saveNow) PlayerPrefs.Save();
	}

	public bool GetBool(string key, bool defaultValue, bool logMissing = true)
	{
		// Any nonzero int reads as true. A missing key yields the default turned into 1 or 0, e.g.
		// true becomes 1, which reads as true.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public void SetBool(string key, bool value, bool saveNow = false, bool logChange = false)
	{
		SetInt(key, value ? 1 : 0, saveNow, logChange);
	}

	public T GetEnumType<T>(string key, T defaultValue, bool logMissing = true)
	{
		// A missing key yields the default's own name, which parses back to the default. A stored
		// name that is no member of T makes Enum.Parse throw ArgumentException, and the catch
		// returns the default.
		string name = PlayerPrefs.GetString(key, defaultValue.ToString());
		try
		{
			return (T)System.Enum.Parse(typeof(T), name);
		}
		catch (System.ArgumentException)
		{
			return defaultValue;
		}
	}

	public void SetEnumType<T>(string key, T value, bool saveNow = false, bool logChange = false)
	{
		PlayerPrefs.SetString(key, value.ToString());
		if (saveNow) PlayerPrefs.Save();
	}

	public void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public void DeleteAll()
	{
		// Flushes at once, unlike the setters. The options and all SavedFlags keys go with
		// everything else.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}
}
