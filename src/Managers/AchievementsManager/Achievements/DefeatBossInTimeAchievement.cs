/*
 * Unlocks an achievement when a chosen boss is defeated within a time limit measured in game time.
 * Three listeners are registered once in initialize. They record the game clock when that boss's
 * fight starts and when it ends, and check the gap when the boss is defeated. The boss and the
 * limit are saved, loaded and deleted under keys built from "Achievement" plus the raw title. The
 * start and end times are kept only in memory. Completing the achievement detaches all three
 * listeners and reports to AchievementsManager.
 */
using UnityEngine;
using System;

public class DefeatBossInTimeAchievement : BPRAchievement
{
	/// <summary>
	/// Boss this achievement tracks; start, end and defeat events for any other boss are ignored.
	/// </summary>
	Enums.BossType boss;
	/// <summary>
	/// Limit in the same units as TimeManager.totalGameTime; the description rounds it up, so 59.2
	/// is shown as 60.
	/// </summary>
	float time;
	/// <summary>
	/// Written by onStart and read by onCheck through the end-minus-start difference.
	/// </summary>
	float startTime;
	/// <summary>
	/// Written by onEnd; stays at the last fight's value until the next matching end event.
	/// </summary>
	float endTime;
	
	public DefeatBossInTimeAchievement(Enums.BossType l_boss, float l_time, string title, bool l_isSecret) : base(Enums.AchievementType.DefeatBossInTime, title, l_isSecret)
	{
		boss = l_boss;
		time = l_time;
	}
	
	public override string title
	{
		get
		{
			return Localization.Get("defeatbossintime achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
			// {0} is the boss's localized titlecard name, from a key built with the lowercased
			// enum name; {1} is the rounded-up limit.
			return string.Format((Localization.Get("defeatbossintime achievement, description")), (Localization.Get(boss.ToString().ToLower() + "titlecard name")), Mathf.CeilToInt(time).ToString());
		}
	}
	
	// Initialize the achievement
  public override void initialize()
  {
    // only need to initialize this achievement once
    if (!initialized)
    {
			// add a listener for the event that this achievement wants to react to
      EventManager.instance.AddListener(this, "BossFightStartedEvent", onStart);
      EventManager.instance.AddListener(this, "BossFightEndedEvent", onEnd);
      EventManager.instance.AddListener(this, "BossDefeatedEvent", onCheck);

      initialized = true;
    }
  }
	
	bool onStart(IEvent e)
	{
		if ((e as BossFightStartedEvent).boss == boss)
		{
			startTime = TimeManager.instance.totalGameTime;
			Debug.Log("Go! Time = " + startTime);
		}
    return true;
	}
	
	bool onEnd(IEvent e)
	{
		if ((e as BossFightEndedEvent).boss == boss)
		{
			endTime = TimeManager.instance.totalGameTime;
			Debug.Log("Stop! Time = " + endTime);
			Debug.Log("Total time = " + (endTime - startTime));
		}
    return true;
	}
	
	bool onCheck(IEvent e)
	{
		// Reads whatever end and start times were last recorded, so for the current fight to
		// count, BossFightEndedEvent must reach this object before BossDefeatedEvent. For example,
		// start 100, end 145 and limit 60 give 45 <= 60 and complete it; a gap exactly equal to
		// the limit still passes.
		if (!completed && (e as BossDefeatedEvent).boss == boss && (endTime - startTime) <= time)
		{
			_completed = true;
			removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
    return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "BossFightStartedEvent", onStart);
		EventManager.instance.DetachListener(this, "BossFightEndedEvent", onEnd);
		EventManager.instance.DetachListener(this, "BossDefeatedEvent", onCheck);
	}
	
	protected override void loadAchievement()
	{
		base.loadAchievement();
		
		// saveSelf and deleteSelf build the same prefix, so all three methods address the same
		// keys.
		string tempWord = "Achievement" + _title;
		
		boss = SaveDataManager.instance.GetEnumType<Enums.BossType>(tempWord + "Boss", boss, false);
		time = SaveDataManager.instance.GetFloat(tempWord + "Time", time, false);
	}
	
	public override void saveSelf()
	{
		base.saveSelf();
		
		string tempWord = "Achievement" + _title;
		
		SaveDataManager.instance.SetEnumType<Enums.BossType>(tempWord + "Boss", boss, false, false);
		SaveDataManager.instance.SetFloat(tempWord + "Time", time, false, false);
	}
	
	public override void deleteSelf()
	{
		base.deleteSelf();
		
		string tempWord = "Achievement" + _title;
		
		SaveDataManager.instance.DeleteKey(tempWord + "Boss");
		SaveDataManager.instance.DeleteKey(tempWord + "Time");
	}

} // achievement class end
