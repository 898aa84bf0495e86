/*
 * Unlocks an achievement when a chosen boss is defeated while both upgrade values in
 * UpgradeManager are zero. One BossDefeatedEvent listener is registered once in initialize. It
 * checks the boss and the two upgrade values at the moment of defeat, then detaches itself and
 * reports completion. Only the boss is persisted, under "Achievement" plus the raw title plus
 * "Boss".
 */
using UnityEngine;
using System;

public class DefeatBossWithNoUpgradesAchievement : BPRAchievement
{
	/// <summary>
	/// Boss whose defeat is checked; defeats of other bosses never complete this.
	/// </summary>
	Enums.BossType boss;
	
	public DefeatBossWithNoUpgradesAchievement(Enums.BossType l_boss, string title, bool l_isSecret) : base(Enums.AchievementType.DefeatBossWithNoUpgrades, title, l_isSecret)
	{
		boss = l_boss;
	}
	
	public override string title
	{
		get
		{
			// The localization key uses the title lowercased with "!" removed, so "No Help!" looks
			// up "...title - no help".
			return Localization.Get("defeatbosswithnoupgrades achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
			// {0} is filled with the boss's localized titlecard name, from a key built with the
			// lowercased enum name.
			return string.Format((Localization.Get("defeatbosswithnoupgrades achievement, description")), (Localization.Get(boss.ToString().ToLower() + "titlecard name")));
		}
	}
	
	// Initialize the achievement
  public override void initialize()
  {
    // only need to initialize this achievement once
    if (!initialized)
    {
			// add a listener for the event that this achievement wants to react to
      EventManager.instance.AddListener(this, "BossDefeatedEvent", onTick);

      initialized = true;
    }
  }
	
	bool onStart(IEvent e)
	{
		return true;
	}
	
	bool onTick(IEvent e)
	{
		// The upgrade values are read when the event is handled, so they reflect the state at
		// defeat time, not at the start of the fight.
		if (!completed && (e as BossDefeatedEvent).boss == boss && UpgradeManager.instance.upgradeOne == 0 && UpgradeManager.instance.upgradeTwo == 0)
		{
			_completed = true;
			removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
    return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "BossDefeatedEvent", onTick);
	}
	
	protected override void loadAchievement()
	{
		base.loadAchievement();
		
		string tempWord = "Achievement" + _title;
		
		boss = SaveDataManager.instance.GetEnumType<Enums.BossType>(tempWord + "Boss", boss, false);
	}
	
	public override void saveSelf()
	{
		base.saveSelf();
		
		string tempWord = "Achievement" + _title;
		
		SaveDataManager.instance.SetEnumType<Enums.BossType>(tempWord + "Boss", boss, false, false);
	}
	
	public override void deleteSelf()
	{
		base.deleteSelf();
		
		string tempWord = "Achievement" + _title;
		
		SaveDataManager.instance.DeleteKey(tempWord + "Boss");
	}
	
	/// <summary>
	/// Only defers to the base; this class keeps no per-game state to clear.
	/// </summary>
	public override void resetSelf()
	{
		base.resetSelf();
	}

} // achievement class end
