/*
 * Defines achievement types that each listen for game events through EventManager, recheck a
 * counter whenever one fires, and on reaching the target set _completed, detach their listeners
 * and report to AchievementsManager. The counters come from StatisticsManager lifetime statistics,
 * PoroManager counts, CurrencyManager lifetime gold, HealthManager lives, or a local per-game
 * dictionary. The "without" variants keep a startIndex baseline that a penalty event (barrier
 * punch, fire hit or poison hit) moves up to the current count, so only catches since the last
 * penalty count toward the goal. Titles and descriptions are localization lookups built from the
 * lowercased stored title. Classes with parameters save, load and delete them through
 * SaveDataManager under keys prefixed with "Achievement" plus the raw _title, on top of what
 * BPRAchievement handles.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Completes once the lifetime StatisticsManager count for one special poro type reaches num.
/// </summary>
public class CatchSpecificPorosAchievement : BPRAchievement
{
	/// <summary>
	/// Stays Invalid until the constructor assigns through the incrementType property, which is
	/// also what fills statKey.
	/// </summary>
	Enums.SpecialPoroType _incrementType = Enums.SpecialPoroType.Invalid;
	public int num;

	/// <summary>
	/// Set only by the incrementType setter; stays empty for any type the switch does not list,
	/// such as Invalid.
	/// </summary>
	string statKey = string.Empty;

	public CatchSpecificPorosAchievement(Enums.SpecialPoroType l_incrementType, int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchSpecificPoros, title, l_isSecret)
	{
		// Assigns through the property, not the field, so that statKey is chosen; writing
		// _incrementType directly would leave statKey empty and every statistic lookup would use
		// that empty key.
		incrementType = l_incrementType;
		num = l_num;
	}

	public override string title
	{
		get
		{
			// The key is built from the raw title lowercased with "!" removed, e.g. "Poro Pal!"
			// becomes "saveiceporos achievement, title - poro pal".
			return Localization.Get(string.Format("saveiceporos achievement, title - {0}", _title.ToLower().Replace("!", string.Empty)));
		}
		protected set
		{
			_title = value;
		}
	}
	
	public override string text
	{
		get
		{
			// Only Armor has a localized description; every other type gets English text built
			// from name.
			if (incrementType == Enums.SpecialPoroType.Armor)
			{
				return string.Format(Localization.Get("saveiceporos achievement, description"), new string[]{NumberFormatTool.FormattedNumber(num)});
			}
			else
			{
				return "Save " + NumberFormatTool.FormattedNumber(num) + " " + name + " poros without getting stunned by fire.";
			}
		}
	}

	/// <summary>
	/// Lowercased enum name, e.g. WhiteGraffiti gives "whitegraffiti".
	/// </summary>
	string name
	{
		get
		{
			return incrementType.ToString().ToLower();
		}
	}

	/// <summary>
	/// The setter keeps statKey in step with the type; loadAchievement also assigns through it, so
	/// a loaded type refreshes the key too.
	/// </summary>
	Enums.SpecialPoroType incrementType
	{
		get
		{
			return _incrementType;
		}
		set
		{
			_incrementType = value;
			switch (_incrementType)
			{
				case Enums.SpecialPoroType.White:
					statKey = StatisticsManager.numWhitePorosCaughtKey;
					break;
				case Enums.SpecialPoroType.Tan:
					statKey = StatisticsManager.numTanPorosCaughtKey;
					break;
				case Enums.SpecialPoroType.Brown:
					statKey = StatisticsManager.numBrownPorosCaughtKey;
					break;
				case Enums.SpecialPoroType.WhiteGraffiti:
					statKey = StatisticsManager.numWhiteGraffitiPorosCaughtKey;
					break;
				case Enums.SpecialPoroType.TanGraffiti:
					statKey = StatisticsManager.numTanGraffitiPorosCaughtKey;
					break;
				case Enums.SpecialPoroType.BrownGraffiti:
					statKey = StatisticsManager.numBrownGraffitiPorosCaughtKey;
					break;
				case Enums.SpecialPoroType.Armor:
					statKey = StatisticsManager.numArmoredPorosCaughtKey;
					break;
				case Enums.SpecialPoroType.Mage:
					statKey = StatisticsManager.numMagePorosCaughtKey;
					break;
				case Enums.SpecialPoroType.Fire:
					statKey = StatisticsManager.numFirePorosCaughtKey;
					break;
				case Enums.SpecialPoroType.Poison:
					statKey = StatisticsManager.numPoisonPorosCaughtKey;
					break;
				case Enums.SpecialPoroType.Ghost:
					statKey = StatisticsManager.numGhostPorosCaughtKey;
					break;
				case Enums.SpecialPoroType.Pirate:
					statKey = StatisticsManager.numPiratePorosCaughtKey;
					break;
				case Enums.SpecialPoroType.Trap:
					statKey = StatisticsManager.numTrapPorosCaughtKey;
					break;
				case Enums.SpecialPoroType.Fat:
					statKey = StatisticsManager.numFatPorosCaughtKey;
					break;
				case Enums.SpecialPoroType.WarMage:
					statKey = StatisticsManager.numWarMagePorosCaughtKey;
					break;
			}
		}
	}
	
	/// <summary>
	/// The initialized flag stops a second call from registering the same handler twice.
	/// </summary>
	public override void initialize()
	{
		if (!initialized)
		{
			EventManager.instance.AddListener(this, "PoroCaughtEvent", onTick);
			initialized = true;
		}
	}
	
	/// <summary>
	/// Fires on every catch of any type and ignores the event's contents; it rereads the cumulative
	/// statistic, so the check holds no matter which poro was caught.
	/// </summary>
	bool onTick(IEvent e)
	{
		if (!completed)
		{
			if (StatisticsManager.GetStatistic(statKey) >= num)
			{
				// The completion flag is set before listeners are detached and before reporting,
				// so anything reading completed during MarkAchievementCompleted already sees it as
				// done.
				_completed = true;
				removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
			else
			{
				// Only an unfinished check marks updatedThisGame; the completing event goes
				// through MarkAchievementCompleted instead.
				updatedThisGame = true;
			}
		}
		return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "PoroCaughtEvent", onTick);
	}

	public override float getProgress()
	{
		// Targets of one fall back to the base progress. Example: statistic 30, num 120 gives 100
		// * 30 / 120 = 25.
		if (!completed && num > 1)
		{
			return 100f * (((float)StatisticsManager.GetStatistic(statKey)) / ((float)num));
		}
		return base.getProgress();
	}
	
	public override string getProgressString()
	{
		if (!completed)
		{
			int progress = StatisticsManager.GetStatistic(statKey);
			// Clamps a negative statistic to zero before formatting.
			progress = progress < 0 ? 0 : progress;

			// The localized format takes the current count as {0} and the target as {1}.
			return string.Format(Localization.Get("saveiceporos achievement, progress"), new string[]{NumberFormatTool.FormattedNumber(progress), NumberFormatTool.FormattedNumber(num)});
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		// Save keys use the raw _title rather than the localized title, so renaming an
		// achievement's title moves its saved data to different keys.
		string saveKey = "Achievement" + _title;
		// The current values serve as defaults when no saved key exists.
		incrementType = SaveDataManager.instance.GetEnumType<Enums.SpecialPoroType>(saveKey + "IncrementType", incrementType, false);
		num = SaveDataManager.instance.GetInt(saveKey + "Num", num, false);
	}
	
	public override void saveSelf() 
	{
		base.saveSelf();
		string saveKey = "Achievement" + _title;
		SaveDataManager.instance.SetEnumType<Enums.SpecialPoroType>(saveKey + "IncrementType", incrementType, false, false);
		SaveDataManager.instance.SetInt(saveKey + "Num", num, false, false);
	}
	
	public override void deleteSelf()
	{
		// Deletes exactly the two keys that saveSelf writes.
		base.deleteSelf();
		string saveKey = "Achievement" + _title;
		SaveDataManager.instance.DeleteKey(saveKey + "IncrementType");
		SaveDataManager.instance.DeleteKey(saveKey + "Num");
	}
}

/// <summary>
/// Counts catches of one PoroSpeed category made since the player last punched a magic barrier.
/// </summary>
public class CatchSpecificPorosNoBarrierAchievement : BPRAchievement
{
	Enums.PoroSpeed _incrementType = Enums.PoroSpeed.Invalid;
	int num;
	/// <summary>
	/// Baseline of the lifetime statistic taken at the last barrier punch; progress is the
	/// statistic minus this value.
	/// </summary>
	int startIndex;
	
	string statKey = string.Empty;

	public CatchSpecificPorosNoBarrierAchievement(Enums.PoroSpeed l_incrementType, int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchSpecificPorosNoBarrier, title, l_isSecret)
	{
		incrementType = l_incrementType;
		num = l_num;
		startIndex = 0;
	}

	public override string title
	{
		get
		{
			// Besides stripping "!", "okay," is shortened to "ok", e.g. "Okay, Fine!" becomes
			// "okay, fine" and then "ok fine".
			return Localization.Get(string.Format("magewithoutpunching achievement, title - {0}", _title.ToLower().Replace("!", string.Empty).Replace("okay,", "ok")));
		}
		protected set
		{
			_title = value;
		}
	}
	
	public override string text
	{
		get
		{
			// Compares the mapped display word, so only PoroSpeed.Mage takes the localized
			// description.
			if (name == "mage")
			{
				return string.Format(Localization.Get("magewithoutpunching achievement, description"), new string[] {NumberFormatTool.FormattedNumber(num)});
			}
			else
			{
				return "Save " + NumberFormatTool.FormattedNumber(num) + " " + name + " poros without punching a magic barrier.";
			}
		}
	}

	string name
	{
		get
		{
			// Maps speed categories to color words; Static shows as "vomit-covered", and any
			// unlisted value gives an empty string.
			switch (incrementType)
			{
				case Enums.PoroSpeed.Fast:
					return "white";
				case Enums.PoroSpeed.Medium:
					return "tan";
				case Enums.PoroSpeed.Slow:
					return "brown";
				case Enums.PoroSpeed.Static:
					return "vomit-covered";
				case Enums.PoroSpeed.Armor:
					return "armored";
				case Enums.PoroSpeed.Mage:
					return "mage";
				case Enums.PoroSpeed.Fire:
					return "fire";
				default:
					return string.Empty;
			}
		}
	}

	Enums.PoroSpeed incrementType
	{
		get
		{
			return _incrementType;
		}
		set
		{
			_incrementType = value;
			// Static maps to the sleeping-poro statistic; types outside the switch leave statKey
			// unchanged.
			switch (_incrementType)
			{
				case Enums.PoroSpeed.Fast:
					statKey = StatisticsManager.numWhitePorosCaughtKey;
					break;
				case Enums.PoroSpeed.Medium:
					statKey = StatisticsManager.numTanPorosCaughtKey;
					break;
				case Enums.PoroSpeed.Slow:
					statKey = StatisticsManager.numBrownPorosCaughtKey;
					break;
				case Enums.PoroSpeed.Static:
					statKey = StatisticsManager.numSleepingPorosCaughtKey;
					break;
				case Enums.PoroSpeed.Armor:
					statKey = StatisticsManager.numArmoredPorosCaughtKey;
					break;
				case Enums.PoroSpeed.Mage:
					statKey = StatisticsManager.numMagePorosCaughtKey;
					break;
				case Enums.PoroSpeed.Fire:
					statKey = StatisticsManager.numFirePorosCaughtKey;
					break;
			}
		}
	}
	
	public override void initialize()
	{
		if (!initialized)
		{
			EventManager.instance.AddListener(this, "PoroCaughtEvent", onTick);
			// Both handlers are registered together and removeEventListeners detaches both.
			EventManager.instance.AddListener(this, "PlayerPunchedBarrierEvent", onBarrier);
			initialized = true;
		}
	}
	
	bool onTick(IEvent e)
	{
		if (!completed)
		{
			// Example: a baseline of 40 and a statistic of 65 gives 25 since the last punch, which
			// completes a target of 25.
			if (StatisticsManager.GetStatistic(statKey) - startIndex >= num)
			{
				_completed = true;
				removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
		}
		return true;
	}

	bool onBarrier(IEvent e)
	{
		// Moves the baseline to the current total, so the next catch counts as the first of a new
		// streak.
		startIndex = StatisticsManager.GetStatistic(statKey);
		return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "PoroCaughtEvent", onTick);
		EventManager.instance.DetachListener(this, "PlayerPunchedBarrierEvent", onBarrier);
	}
	
	public override float getProgress()
	{
		if (!completed && num > 1)
		{
			// Example: statistic 52, startIndex 40 and num 24 give 100 * 12 / 24 = 50.
			return 100f * (((float)(StatisticsManager.GetStatistic(statKey) - startIndex)) / ((float)num));
		}
		return base.getProgress();
	}
	
	public override string getProgressString()
	{
		if (!completed)
		{
			int progress = StatisticsManager.GetStatistic(statKey) - startIndex;
			// A statistic below the baseline is clamped to zero.
			progress = progress < 0 ? 0 : progress;
			return string.Format(Localization.Get("magewithoutpunching achievement, progress"), new string[] {NumberFormatTool.FormattedNumber(progress), NumberFormatTool.FormattedNumber(num)});
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		string saveKey = "Achievement" + _title;
		incrementType = SaveDataManager.instance.GetEnumType<Enums.PoroSpeed>(saveKey + "IncrementType", incrementType, false);
		num = SaveDataManager.instance.GetInt(saveKey + "Num", num, false);
		// The baseline is saved, so a streak in progress survives a save and reload.
		startIndex = SaveDataManager.instance.GetInt(saveKey + "StartIndex", startIndex, false);
	}
	
	public override void saveSelf() 
	{
		base.saveSelf();
		string saveKey = "Achievement" + _title;
		SaveDataManager.instance.SetEnumType<Enums.PoroSpeed>(saveKey + "IncrementType", incrementType, false, false);
		SaveDataManager.instance.SetInt(saveKey + "Num", num, false, false);
		SaveDataManager.instance.SetInt(saveKey + "StartIndex", startIndex, false, false);
	}
	
	public override void deleteSelf()
	{
		base.deleteSelf();
		string saveKey = "Achievement" + _title;
		SaveDataManager.instance.DeleteKey(saveKey + "IncrementType");
		SaveDataManager.instance.DeleteKey(saveKey + "Num");
		SaveDataManager.instance.DeleteKey(saveKey + "StartIndex");
	}

	/// <summary>
	/// Clearing the baseline makes progress count from the full lifetime statistic again.
	/// </summary>
	public override void resetSelf()
	{
		base.resetSelf();
		startIndex = 0;
	}
}

/// <summary>
/// Counts catches of one special poro type since the player last hit fire, reading PoroManager's
/// counters instead of StatisticsManager.
/// </summary>
public class CatchSpecificPorosNoFireAchievement : BPRAchievement
{
	/// <summary>
	/// A plain field with no setter, since statValue switches on the type directly instead of
	/// caching a key.
	/// </summary>
	Enums.SpecialPoroType incrementType = Enums.SpecialPoroType.Invalid;
	int num;
	int startIndex;

	public CatchSpecificPorosNoFireAchievement(Enums.SpecialPoroType l_incrementType, int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchSpecificPorosNoFire, title, l_isSecret)
	{
		incrementType = l_incrementType;
		num = l_num;
		startIndex = 0;
	}

	public override string title
	{
		get
		{
			return Localization.Get(string.Format("firewithoutstun achievement, title - {0}", _title.ToLower().Replace("!", string.Empty)));
		}
		protected set
		{
			_title = value;
		}
	}
	
	public override string text
	{
		get
		{
			// Only Fire has a localized description; other types build English text from the
			// lowercased enum name.
			if (incrementType == Enums.SpecialPoroType.Fire)
			{
				return string.Format(Localization.Get("firewithoutstun achievement, description"), new string[] {NumberFormatTool.FormattedNumber(num)});
			}
			else {
				return "Save " + NumberFormatTool.FormattedNumber(num) + " " + name + " poros without getting stunned by fire.";
			}
		}
	}

	string name
	{
		get
		{
			return incrementType.ToString().ToLower();
		}
	}

	/// <summary>
	/// Returns 0 whenever no PoroManager instance exists or the type is not listed, such as
	/// Invalid.
	/// </summary>
	int statValue
	{
		get
		{
			if (PoroManager.instance != null)
			{
				switch (incrementType)
				{
				case Enums.SpecialPoroType.White:
					return PoroManager.instance.whitePorosCaught;
				case Enums.SpecialPoroType.Tan:
					return PoroManager.instance.tanPorosCaught;
				case Enums.SpecialPoroType.Brown:
					return PoroManager.instance.brownPorosCaught;
				case Enums.SpecialPoroType.WhiteGraffiti:
					return PoroManager.instance.whiteGraffitiPorosCaught;
				case Enums.SpecialPoroType.TanGraffiti:
					return PoroManager.instance.tanGraffitiPorosCaught;
				case Enums.SpecialPoroType.BrownGraffiti:
					return PoroManager.instance.brownGraffitiPorosCaught;
				case Enums.SpecialPoroType.Armor:
					return PoroManager.instance.armoredPorosCaught;
				case Enums.SpecialPoroType.Mage:
					return PoroManager.instance.magePorosCaught;
				case Enums.SpecialPoroType.Fire:
					return PoroManager.instance.firePorosCaught;
				case Enums.SpecialPoroType.Ghost:
					return PoroManager.instance.ghostPorosCaught;
				case Enums.SpecialPoroType.Fat:
					return PoroManager.instance.fatPorosCaught;
				case Enums.SpecialPoroType.Poison:
					return PoroManager.instance.poisonPorosCaught;
				case Enums.SpecialPoroType.Pirate:
					return PoroManager.instance.piratePorosCaught;
				case Enums.SpecialPoroType.Trap:
					return PoroManager.instance.trapPorosCaught;
				case Enums.SpecialPoroType.WarMage:
					return PoroManager.instance.warMagePorosCaught;
				}
			}
			return 0;
		}
	}
	
	public override void initialize()
	{
		if (!initialized)
		{
			EventManager.instance.AddListener(this, "PoroCaughtEvent", onTick);
			EventManager.instance.AddListener(this, "PlayerHitFireEvent", onFire);
			initialized = true;
		}
	}
	
	bool onTick(IEvent e)
	{
		if (!completed)
		{
			// Example: a baseline of 7 and 17 caught meets a target of 10.
			if ((statValue - startIndex) >= num)
			{
				_completed = true;
				removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
		}
		return true;
	}

	bool onFire(IEvent e)
	{
		// A fire hit moves the baseline to the current count, discarding the streak so far.
		startIndex = statValue;
		return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "PoroCaughtEvent", onTick);
		EventManager.instance.DetachListener(this, "PlayerHitFireEvent", onFire);
	}
	
	public override float getProgress()
	{
		if (!completed && num > 1)
		{
			// Example: 9 caught since the baseline with num 12 gives 75.
			return 100f * (((float)(statValue - startIndex)) / ((float)num));
		}
		return base.getProgress();
	}
	
	public override string getProgressString()
	{
		if (!completed)
		{
			// Can go negative if statValue drops below the stored baseline, for example when
			// statValue falls back to 0; the next line clamps that to zero.
			int progress = statValue - startIndex;
			progress = progress < 0 ? 0 : progress;

			return string.Format(Localization.Get("firewithoutstun achievement, progress"), new string[] {NumberFormatTool.FormattedNumber(progress), NumberFormatTool.FormattedNumber(num)});
		}
		return base.getProgressString();
	}
	
	protected override void loadAchievement()
	{
		base.loadAchievement();
		string saveKey = "Achievement" + _title;
		incrementType = SaveDataManager.instance.GetEnumType<Enums.SpecialPoroType>(saveKey + "IncrementType", incrementType, false);
		num = SaveDataManager.instance.GetInt(saveKey + "Num", num, false);
		startIndex = SaveDataManager.instance.GetInt(saveKey + "StartIndex", startIndex, false);
	}
	
	public override void saveSelf() 
	{
		base.saveSelf();
		string saveKey = "Achievement" + _title;
		SaveDataManager.instance.SetEnumType<Enums.SpecialPoroType>(saveKey + "IncrementType", incrementType, false, false);
		SaveDataManager.instance.SetInt(saveKey + "Num", num, false, false);
		SaveDataManager.instance.SetInt(saveKey + "StartIndex", startIndex, false, false);
	}
	
	public override void deleteSelf()
	{
		base.deleteSelf();
		string saveKey = "Achievement" + _title;
		SaveDataManager.instance.DeleteKey(saveKey + "IncrementType");
		SaveDataManager.instance.DeleteKey(saveKey + "Num");
		SaveDataManager.instance.DeleteKey(saveKey + "StartIndex");
	}

	public override void resetSelf()
	{
		base.resetSelf();
		// Resets only the baseline; the base class handles the rest of the reset.
		startIndex = 0;
	}
}

/// <summary>
/// Same pattern as the fire variant, but the penalty that resets the streak is a poison hit.
/// </summary>
public class CatchSpecificPorosNoPoisonAchievement : BPRAchievement
{
	Enums.SpecialPoroType incrementType = Enums.SpecialPoroType.Invalid;
	int num;
	int startIndex;

	public CatchSpecificPorosNoPoisonAchievement(Enums.SpecialPoroType l_incrementType, int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchSpecificPorosNoPoison, title, l_isSecret)
	{
		incrementType = l_incrementType;
		num = l_num;
		startIndex = 0;
	}

	public override string title
	{
		get
		{
			return Localization.Get(string.Format("poisonwithoutslow achievement, title - {0}", _title.ToLower().Replace("!", string.Empty)));
		}
		protected set
		{
			_title = value;
		}
	}
	
	public override string text
	{
		get
		{
			// Only Poison has a localized description; the others use English text built from
			// name.
			if (incrementType == Enums.SpecialPoroType.Poison)
			{
				return string.Format(Localization.Get("poisonwithoutslow achievement, description"), new string[] {NumberFormatTool.FormattedNumber(num)});
			}
			else {
				return "Save " + NumberFormatTool.FormattedNumber(num) + " " + name + " poros without getting slowed by poison.";
			}
		}
	}

	string name
	{
		get
		{
			return incrementType.ToString().ToLower();
		}
	}

	/// <summary>
	/// Reads the same PoroManager counters as the fire variant and returns 0 without an instance or
	/// for an unlisted type.
	/// </summary>
	int statValue
	{
		get
		{
			if (PoroManager.instance != null)
			{
				switch (incrementType)
				{
				case Enums.SpecialPoroType.White:
					return PoroManager.instance.whitePorosCaught;
				case Enums.SpecialPoroType.Tan:
					return PoroManager.instance.tanPorosCaught;
				case Enums.SpecialPoroType.Brown:
					return PoroManager.instance.brownPorosCaught;
				case Enums.SpecialPoroType.WhiteGraffiti:
					return PoroManager.instance.whiteGraffitiPorosCaught;
				case Enums.SpecialPoroType.TanGraffiti:
					return PoroManager.instance.tanGraffitiPorosCaught;
				case Enums.SpecialPoroType.BrownGraffiti:
					return PoroManager.instance.brownGraffitiPorosCaught;
				case Enums.SpecialPoroType.Armor:
					return PoroManager.instance.armoredPorosCaught;
				case Enums.SpecialPoroType.Mage:
					return PoroManager.instance.magePorosCaught;
				case Enums.SpecialPoroType.Fire:
					return PoroManager.instance.firePorosCaught;
				case Enums.SpecialPoroType.Ghost:
					return PoroManager.instance.ghostPorosCaught;
				case Enums.SpecialPoroType.Fat:
					return PoroManager.instance.fatPorosCaught;
				case Enums.SpecialPoroType.Poison:
					return PoroManager.instance.poisonPorosCaught;
				case Enums.SpecialPoroType.Pirate:
					return PoroManager.instance.piratePorosCaught;
				case Enums.SpecialPoroType.Trap:
					return PoroManager.instance.trapPorosCaught;
				case Enums.SpecialPoroType.WarMage:
					return PoroManager.instance.warMagePorosCaught;
				}
			}
			return 0;
		}
	}
	
	public override void initialize()
	{
		if (!initialized)
		{
			EventManager.instance.AddListener(this, "PoroCaughtEvent", onTick);
			EventManager.instance.AddListener(this, "PlayerHitPoisonEvent", onPoison);
			initialized = true;
		}
	}
	
	bool onTick(IEvent e)
	{
		if (!completed)
		{
			// Example: a baseline of 3 and 8 caught meets a target of 5.
			if ((statValue - startIndex) >= num)
			{
				_completed = true;
				removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
		}
		return true;
	}

	bool onPoison(IEvent e)
	{
		// A poison hit moves the baseline to the current count.
		startIndex = statValue;
		return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "PoroCaughtEvent", onTick);
		EventManager.instance.DetachListener(this, "PlayerHitPoisonEvent", onPoison);
	}
	
	public override float getProgress()
	{
		if (!completed && num > 1)
		{
			return 100f * (((float)(statValue - startIndex)) / ((float)num));
		}
		return base.getProgress();
	}
	
	public override string getProgressString()
	{
		if (!completed)
		{
			// Any negative difference is clamped to zero on the next line.
			int progress = statValue - startIndex;
			progress = progress < 0 ? 0 : progress;
			
			return string.Format(Localization.Get("poisonwithoutslow achievement, progress"), new string[] {NumberFormatTool.FormattedNumber(progress), NumberFormatTool.FormattedNumber(num)});
		}
		return base.getProgressString();
	}
	
	protected override void loadAchievement()
	{
		base.loadAchievement();
		string saveKey = "Achievement" + _title;
		incrementType = SaveDataManager.instance.GetEnumType<Enums.SpecialPoroType>(saveKey + "IncrementType", incrementType, false);
		num = SaveDataManager.instance.GetInt(saveKey + "Num", num, false);
		// The baseline is restored alongside the type and target.
		startIndex = SaveDataManager.instance.GetInt(saveKey + "StartIndex", startIndex, false);
	}
	
	public override void saveSelf() 
	{
		base.saveSelf();
		string saveKey = "Achievement" + _title;
		SaveDataManager.instance.SetEnumType<Enums.SpecialPoroType>(saveKey + "IncrementType", incrementType, false, false);
		SaveDataManager.instance.SetInt(saveKey + "Num", num, false, false);
		SaveDataManager.instance.SetInt(saveKey + "StartIndex", startIndex, false, false);
	}
	
	public override void deleteSelf()
	{
		base.deleteSelf();
		string saveKey = "Achievement" + _title;
		SaveDataManager.instance.DeleteKey(saveKey + "IncrementType");
		SaveDataManager.instance.DeleteKey(saveKey + "Num");
		SaveDataManager.instance.DeleteKey(saveKey + "StartIndex");
	}

	public override void resetSelf()
	{
		base.resetSelf();
		startIndex = 0;
	}
}

/// <summary>
/// Completes when ten gold pickups in one game are attributed to the same poro ID.
/// </summary>
public class CollectAllPirateGoldAchievement : BPRAchievement
{
	/// <summary>
	/// Counts pickups per poro ID for the current game; it is not saved, and GameStartedEvent
	/// clears it.
	/// </summary>
	Dictionary<int, int> currentCoinsCollectedInfo = null;
	
	public CollectAllPirateGoldAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.CollectAllPirateGold, title, l_isSecret) 
	{
		currentCoinsCollectedInfo = new Dictionary<int, int>();
	}

	public override string title
	{
		get
		{
			return Localization.Get(string.Format("collectallpirategold achievement, title - {0}", _title.ToLower().Replace("!", string.Empty)));
		}
		protected set
		{
			_title = value;
		}
	}
	
	public override string text
	{
		get
		{
			return Localization.Get("collectallpirategold achievement, description");
		}
	}
	
	public override void initialize()
	{
		if (!initialized)
		{
			EventManager.instance.AddListener(this, "GameStartedEvent", onNewGame);
			EventManager.instance.AddListener(this, "PirateGoldCollectedEvent", onGold);
			initialized = true;
		}
	}
	
	bool onNewGame(IEvent e)
	{
		// Clearing on each new game keeps pickups from different runs from adding together.
		currentCoinsCollectedInfo.Clear();
		return true;
	}
	
	bool onGold(IEvent e)
	{
		if (!completed)
		{
			bool complete = false;
			// Casts unconditionally, so this handler depends on only PirateGoldCollectedEvent
			// instances arriving under this event name.
			int poroID = ((PirateGoldCollectedEvent)e).poroID;
			
			if (!currentCoinsCollectedInfo.ContainsKey(poroID))
			{
				currentCoinsCollectedInfo.Add(poroID, 0);
			}
			
			// Example: nine pickups from poro 7 and one from poro 8 do not complete it; a tenth
			// from poro 7 does.
			currentCoinsCollectedInfo[poroID]++;
			
			if (currentCoinsCollectedInfo[poroID] >= 10)
			{
				complete = true;
			}
			
			if (complete)
			{
				_completed = true;
				removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
		}
		return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "GameStartedEvent", onNewGame);
		EventManager.instance.DetachListener(this, "PirateGoldCollectedEvent", onGold);
	}

	/// <summary>
	/// No extra state beyond the base is loaded, saved or deleted here.
	/// </summary>
	protected override void loadAchievement()
	{
		base.loadAchievement();
	}
	
	public override void saveSelf() 
	{
		base.saveSelf();
	}
	
	public override void deleteSelf()
	{
		base.deleteSelf();
	}
}

/// <summary>
/// Completes once CurrencyManager's lifetime gold reaches num.
/// </summary>
public class CollectGoldAchievement : BPRAchievement
{
	int num;
	
	public CollectGoldAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CollectGold, title, l_isSecret)
	{
		num = l_num;
	}

	public override string title
	{
		get
		{
			return Localization.Get(string.Format("collectgold achievement, multiple, title - {0}", _title.ToLower().Replace("!", string.Empty)));
		}
		protected set
		{
			_title = value;
		}
	}
	
	public override string text
	{
		get
		{
			return string.Format(Localization.Get("collectgold achievement, multiple, description"), new string[] {NumberFormatTool.FormattedNumber(num)});
		}
	}
	
	public override void initialize()
	{
		if (!initialized)
		{
			EventManager.instance.AddListener(this, "GoldCollectedEvent", onTick);
			initialized = true;
		}
	}
	
	bool onTick(IEvent e)
	{
		if (!completed)
		{
			// Uses the lifetime total rather than gold from the event, so gold gathered before
			// this achievement existed also counts.
			if (CurrencyManager.instance.lifetimeGold >= num)
			{
				_completed = true;
				removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
			else
			{
				updatedThisGame = true;
			}
		}
		return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "GoldCollectedEvent", onTick);
	}

	public override float getProgress()
	{
		if (!completed && num > 1)
		{
			// Example: 2,500 lifetime gold against num 10,000 gives 25.
			return 100f * (((float)CurrencyManager.instance.lifetimeGold) / ((float)num));
		}
		return base.getProgress();
	}
	
	public override string getProgressString()
	{
		if (!completed)
		{
			int progress = CurrencyManager.instance.lifetimeGold;
			// Negative totals display as zero.
			progress = progress < 0 ? 0 : progress;
			return string.Format(Localization.Get("collectgold achievement, multiple, progress"), new string[] {NumberFormatTool.FormattedNumber(progress), NumberFormatTool.FormattedNumber(num)});
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		string saveKey = "Achievement" + _title;
		// Only the target is stored; the gold total itself comes from CurrencyManager.
		num = SaveDataManager.instance.GetInt(saveKey + "Num", num, false);
	}
	
	public override void saveSelf() 
	{
		base.saveSelf();
		string saveKey = "Achievement" + _title;
		SaveDataManager.instance.SetInt(saveKey + "Num", num, false, false);
	}
	
	public override void deleteSelf()
	{
		base.deleteSelf();
		string saveKey = "Achievement" + _title;
		SaveDataManager.instance.DeleteKey(saveKey + "Num");
	}
}

/// <summary>
/// Completes when collecting a life leaves the player at or above the configured maximum lives.
/// </summary>
public class CollectMaxHeartsAchievement : BPRAchievement
{
	public CollectMaxHeartsAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.CollectMaxHearts, title, l_isSecret) { }

	public override string title
	{
		get
		{
			return Localization.Get(string.Format("collectmaxhearts achievement, title - {0}", _title.ToLower().Replace("!", string.Empty)));
		}
		protected set
		{
			_title = value;
		}
	}
	
	public override string text
	{
		get
		{
			return Localization.Get("collectmaxhearts achievement, description");
		}
	}
	
	public override void initialize()
	{
		if (!initialized)
		{
			EventManager.instance.AddListener(this, "LifeCollectedEvent", onTick);
			initialized = true;
		}
	}
	
	bool onTick(IEvent e)
	{
		if (!completed)
		{
			// Checked only when a LifeCollectedEvent fires, so reaching the maximum by any other
			// route is not seen here.
			if (HealthManager.instance.lives >= Constants.instance.MAX_LIVES)
			{
				_completed = true;
				removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
		}
		return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "LifeCollectedEvent", onTick);
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
	}
	
	public override void saveSelf() 
	{
		base.saveSelf();
	}
	
	public override void deleteSelf()
	{
		base.deleteSelf();
	}
}

/// <summary>
/// Completes after Story Mode has been won num times as one base champion.
/// </summary>
public class CompleteStoryModeAsCharacterAchievement : BPRAchievement
{
	Enums.BasePlayableChampions character = Enums.BasePlayableChampions.Invalid;
	int num;
	
	/// <summary>
	/// num defaults to 1, which selects the localized description and base progress.
	/// </summary>
	public CompleteStoryModeAsCharacterAchievement(string title, bool l_isSecret, Enums.BasePlayableChampions l_character, int l_num = 1) : base(Enums.AchievementType.CompleteStoryModeAsCharacter, title, l_isSecret) 
	{
		character = l_character;
		num = l_num;
	}

	public override string title
	{
		get
		{
			return Localization.Get(string.Format("completestorymodeascharacter achievement, title - {0}", _title.ToLower().Replace("!", string.Empty)));
		}
		protected set
		{
			_title = value;
		}
	}
	
	public override string text
	{
		get
		{
			// A single win uses a localized description with the localized champion name; a higher
			// count uses English text with the raw enum name.
			if (num == 1)
			{
				return string.Format(Localization.Get("completestorymodeascharacter achievement, description"), new string[] {Localization.Get(string.Format("championstab {0}", character.ToString().ToLower()))});
			}
			else {
				return "Complete Story Mode as " + character.ToString() + " " + NumberFormatTool.FormattedNumber(num) + " times.";
			}
		}
	}

	int numTimesBeaten
	{
		get
		{
			// The statistic key is "numTimeGamesBeatenAs" followed by the enum name, so renaming
			// an enum member changes which statistic is read.
			string saveKey = string.Format("numTimeGamesBeatenAs{0}", character.ToString());
		return StatisticsManager.GetStatistic(saveKey);
		}
	}
	
	public override void initialize()
	{
		if (!initialized)
		{
			// The win count is read from the statistic when VictoryEvent fires, not taken from the
			// event.
			EventManager.instance.AddListener(this, "VictoryEvent", onTick);
			initialized = true;
		}
	}
	
	bool onTick(IEvent e)
	{
		if (!completed)
		{
			if (numTimesBeaten >= num)
			{
				_completed = true;
				removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
			else 
			{
				updatedThisGame = true;
			}
		}
		return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "VictoryEvent", onTick);
	}

	public override float getProgress()
	{
		if (!completed && num > 1)
		{
			// Example: 2 wins with num 4 gives 50.
			return 100f * (((float)numTimesBeaten) / ((float)num));
		}
		return base.getProgress();
	}
	
	public override string getProgressString()
	{
		if (!completed && num > 1)
		{
			// Shows wins still needed rather than wins so far, e.g. num 5 and 2 wins gives "3/5
			// remain."; extra wins clamp it to zero.
			int progress = num - numTimesBeaten;
			progress = progress < 0 ? 0 : progress;
			return NumberFormatTool.FormattedNumber(progress) + "/" + NumberFormatTool.FormattedNumber(num) + " remain.";
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		string saveKey = "Achievement" + _title; 
		// The character is restored together with the target, defaulting to the constructed values
		// when nothing is saved.
		character = SaveDataManager.instance.GetEnumType<Enums.BasePlayableChampions>(saveKey + "Character", character, false);
		num = SaveDataManager.instance.GetInt(saveKey + "Num", num, false);
	}
	
	public override void saveSelf() 
	{
		base.saveSelf();
		string saveKey = "Achievement" + _title;
		SaveDataManager.instance.SetEnumType<Enums.BasePlayableChampions>(saveKey + "Character", character, false, false);
		SaveDataManager.instance.SetInt(saveKey + "Num", num, false, false);
	}
	
	public override void deleteSelf()
	{
		base.deleteSelf();
		string saveKey = "Achievement" + _title;
		SaveDataManager.instance.DeleteKey(saveKey + "Character");
		SaveDataManager.instance.DeleteKey(saveKey + "Num");
	}
}
