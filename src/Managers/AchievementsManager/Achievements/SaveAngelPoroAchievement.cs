/*
 * Unlocks an achievement the first time an AngelPoroCaughtEvent arrives. A single listener is
 * registered once and detached on completion. The class keeps no state of its own, so load, save
 * and delete only defer to the base.
 */
using UnityEngine;
using System;

public class SaveAngelPoroAchievement : BPRAchievement
{
	public SaveAngelPoroAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.SaveAngelPoro, title, l_isSecret)
	{
		
	}

	public override string title
	{
		get
		{
			return Localization.Get("saveangelporo achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
			return Localization.Get("saveangelporo achievement, description");
		}
	}

	// Initialize the achievement
  public override void initialize()
  {
    // only need to initialize this achievement once
    if (!initialized)
    {
			// add a listener for the event that this achievement wants to react to
      EventManager.instance.AddListener(this, "AngelPoroCaughtEvent", onTick);

      initialized = true;
    }
  }

	bool onTick(IEvent e)
	{
		// The completed check stops a repeat report if another catch event reaches it before the
		// listener is detached.
		if (!completed)
		{
			_completed = true;
			removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
    return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "AngelPoroCaughtEvent", onTick);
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

} // achievement class end
