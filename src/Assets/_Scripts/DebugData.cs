//	The debug panel's switches, all off until it turns them on, and its two buttons.
public static class DebugData
{
	public static bool AreChampsUnlocked = false;
	public static bool AreItemsUnlocked = false;
	public static bool AreLevelsUnlocked = false;
	public static bool IsInfiniteModeUnlocked = false;
	public static bool SkipToBoss = false;

	//	Wipes the save data as the options' reset button does, keeping the sound options.
	public static void ResetData()
	{
		bool music = OptionsManager.musicEnabled;
		bool sounds = OptionsManager.soundsEnabled;

		SaveDataManager.instance.DeleteAll();
		AchievementsManager.ResetAchievements();
		SaveDataManager.instance.LoadSaveData(music, sounds);
		StatisticsManager.InitializeStatistics();

		OptionsManager.musicEnabled = music;
		OptionsManager.soundsEnabled = sounds;
		SaveDataManager.instance.Save();
	}

	//	Marks every achievement completed and saves them. BPRAchievement lets only its subclasses complete it,
	//	so the debug switch sets its completed flag directly.
	public static void CompleteAllAchievements()
	{
		System.Reflection.FieldInfo completedField = typeof(BPRAchievement).GetField("_completed",
			System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		foreach (BPRAchievement achievement in AchievementsManager.achievements)
		{
			if (!achievement.completed)
			{
				completedField.SetValue(achievement, true);
				AchievementsManager.MarkAchievementCompleted(achievement, false);
			}
		}
		SaveDataManager.instance.Save();
	}
}
