/*
 * Unlocks an achievement when a chosen boss is defeated without that boss landing a hit since the
 * game started. Three listeners are registered once and share the canBeat flag. GameStartedEvent
 * sets it, a HitByBossAttackEvent from the same boss clears it, and BossDefeatedEvent completes
 * the achievement only while it is still set. resetSelf also sets the flag. Only the boss is
 * persisted.
 */
using UnityEngine;
using System;

public class DefeatBossWithoutGettingHitAchievement : BPRAchievement
{
	/// <summary>
	/// Boss whose hits and defeat are tracked; hits from other bosses do not clear canBeat.
	/// </summary>
	Enums.BossType boss;
	/// <summary>
	/// Starts false as a C# field default, so a defeat handled before any GameStartedEvent or
	/// resetSelf does not complete the achievement.
	/// </summary>
	bool canBeat;
	
	public DefeatBossWithoutGettingHitAchievement(Enums.BossType l_boss, string title, bool l_isSecret) : base(Enums.AchievementType.DefeatBossWithoutHit, title, l_isSecret)
	{
      boss = l_boss;
	}
	
	public override string title
	{
		get
		{
			return Localization.Get("defeatbosswithoutgettinghit achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
			// The pronoun defaults to "his text". Only the five bosses listed below switch it to
			// "her text"; any other value, including enum members added later, keeps "his text".
			string tempWord = Localization.Get("his text");
			switch (boss)
			{
				case Enums.BossType.Jinx:
				case Enums.BossType.Lulu:
				case Enums.BossType.Lissandra:
				case Enums.BossType.Annie:
				case Enums.BossType.Katarina:
					tempWord = Localization.Get("her text");
				break;
			} 
			// {0} is the boss's localized titlecard name and {1} is the chosen pronoun.
			return string.Format((Localization.Get("defeatbosswithoutgettinghit achievement, description")), (Localization.Get(boss.ToString().ToLower() + "titlecard name")), tempWord);
		}
	}
	
	// Initialize the achievement
  public override void initialize()
  {
    // only need to initialize this achievement once
    if (!initialized)
    {
			// add a listener for the event that this achievement wants to react to
			EventManager.instance.AddListener(this, "GameStartedEvent", onStart);
			EventManager.instance.AddListener(this, "HitByBossAttackEvent", onHit);
      EventManager.instance.AddListener(this, "BossDefeatedEvent", onTick);

      initialized = true;
    }
  }
	
	bool onStart(IEvent e)
	{
		canBeat = true;
		return true;
	}
	
	bool onHit(IEvent e)
	{
		// A single hit from this boss clears the flag for the rest of the game; nothing but
		// onStart or resetSelf sets it again.
		if ((e as HitByBossAttackEvent).boss == boss)
		{
			canBeat = false;
		}
    return true;
	}
	
	bool onTick(IEvent e)
	{
		// Needs the matching boss and an untouched flag; an earlier hit in the same game keeps the
		// achievement incomplete even if the boss is defeated later.
		if (!completed && (e as BossDefeatedEvent).boss == boss && canBeat)
		{
			_completed = true;
			removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
    return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "GameStartedEvent", onStart);
		EventManager.instance.DetachListener(this, "HitByBossAttackEvent", onHit);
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
	
	public override void resetSelf()
	{
		base.resetSelf();
		
		// Makes a reset behave like a new game start for the no-hit check.
		canBeat = true;
	}

} // achievement class end
