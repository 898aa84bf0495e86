/*
 * Unlocks an achievement when a chosen boss is defeated while a chosen champion is the current
 * one. A single BossDefeatedEvent listener is registered once in initialize. It compares the
 * defeated boss and ChampionManager.currentChampion with the stored pair, then detaches and
 * reports completion on a match. Both the boss and the champion are saved, loaded and deleted
 * under keys that start with "Achievement" plus the raw title.
 */
using UnityEngine;
using System;
 
public class DefeatBossWithSkinAchievement : BPRAchievement
{
	/// <summary>
	/// Boss that has to be defeated.
	/// </summary>
	Enums.BossType boss;
	/// <summary>
	/// Champion that must be ChampionManager.currentChampion when the defeat event is handled.
	/// </summary>
	Enums.PlayableChampions skin;
	
	public DefeatBossWithSkinAchievement(Enums.BossType l_boss, Enums.PlayableChampions l_skin, string title, bool l_isSecret) : base(Enums.AchievementType.DefeatBossInTime, title, l_isSecret)
	{
		boss = l_boss;
		skin = l_skin;
	}
	
	public override string title
	{
		get
		{
			return Localization.Get("defeatbosswithskin achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
			// {0} is the boss's localized titlecard name; {1} is the champion's display name from
			// ChampionManager.
			return string.Format((Localization.Get("defeatbosswithskin achievement, description")), (Localization.Get(boss.ToString().ToLower() + "titlecard name")), ChampionManager.instance.ChampionName(skin));
		}
	}
	
	// Initialize the achievement
  public override void initialize()
  {
    // only need to initialize this achievement once
    if (!initialized)
    {
			// add a listener for the event that this achievement wants to react to
      EventManager.instance.AddListener(this, "BossDefeatedEvent", onCheck);

      initialized = true;
    }
  }
	
	bool onCheck(IEvent e)
	{
		// The current champion is read at the moment of defeat, so a champion change during the
		// fight is judged only by its state at the end.
		if (!completed && (e as BossDefeatedEvent).boss == boss && ChampionManager.instance.currentChampion == skin)
		{
			_completed = true;
			removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
    return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "BossDefeatedEvent", onCheck);
	}
	
	protected override void loadAchievement()
	{
		base.loadAchievement();
		
		string tempWord = "Achievement" + _title;
		
		boss = SaveDataManager.instance.GetEnumType<Enums.BossType>(tempWord + "Boss", boss, false);
		// Loaded under the same "Skin" suffix that saveSelf writes and deleteSelf removes.
		skin = SaveDataManager.instance.GetEnumType<Enums.PlayableChampions>(tempWord + "Skin", skin, false);
	}
	
	public override void saveSelf()
	{
		base.saveSelf();
		
		string tempWord = "Achievement" + _title;
		
		SaveDataManager.instance.SetEnumType<Enums.BossType>(tempWord + "Boss", boss, false, false);
		SaveDataManager.instance.SetEnumType<Enums.PlayableChampions>(tempWord + "Skin", skin, false, false);
	}
	
	public override void deleteSelf()
	{
		base.deleteSelf();
		
		string tempWord = "Achievement" + _title;
		
		SaveDataManager.instance.DeleteKey(tempWord + "Boss");
		SaveDataManager.instance.DeleteKey(tempWord + "Skin");
	}

} // achievement class end
