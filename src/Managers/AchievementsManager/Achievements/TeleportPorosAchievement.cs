/*
 * Unlocks an achievement when PowerupComboManager's current combo is at least num at the moment a
 * PoroTeleportedEvent arrives. The combo is tracked elsewhere; this class only reads it on each
 * teleport. num is saved, loaded and deleted under "Achievement" plus the raw title plus "Num".
 */
using UnityEngine;
using System;

public class TeleportPorosAchievement : BPRAchievement
{
	/// <summary>
	/// Combo value needed at the time of a teleport.
	/// </summary>
	int num;
	
	public TeleportPorosAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.TeleportPoros, title, l_isSecret)
	{
      num = l_num;
	}

	public override string title
	{
		get
		{
			// Strips both "!" and "?" before lowercasing into the key, so "Where To?" becomes
			// "...title - where to".
			return Localization.Get("teleportporos achievement, title - " + _title.ToLower().Replace("!", string.Empty).Replace("?", string.Empty));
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
			return string.Format((Localization.Get("teleportporos achievement, description")), (NumberFormatTool.FormattedNumber(num)));
		}
	}

	// Initialize the achievement
  public override void initialize()
  {
    // only need to initialize this achievement once
    if (!initialized)
    {
			// add a listener for the event that this achievement wants to react to
      EventManager.instance.AddListener(this, "PoroTeleportedEvent", onTick);

      initialized = true;
    }
  }

	bool onTick(IEvent e)
	{
		// The combo is read at the time of a teleport, so reaching it through other actions counts
		// only when the next teleport event is handled.
		if (!completed && PowerupComboManager.instance.currentCombo >= num)
		{
			_completed = true;
			removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
    return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "PoroTeleportedEvent", onTick);
	}
	
	protected override void loadAchievement()
	{
		base.loadAchievement();
		
		string tempWord = "Achievement" + _title;
		
		// Replaces the constructor threshold with the value stored under the same key that
		// saveSelf writes.
		num = SaveDataManager.instance.GetInt(tempWord + "Num", num, false);
	}
	
	public override void saveSelf()
	{
		base.saveSelf();
		
		string tempWord = "Achievement" + _title;
		
		SaveDataManager.instance.SetInt(tempWord + "Num", num, false, false);
	}
	
	public override void deleteSelf()
	{
		base.deleteSelf();
		
		string tempWord = "Achievement" + _title;
		
		SaveDataManager.instance.DeleteKey(tempWord + "Num");
	}

} // achievement class end
