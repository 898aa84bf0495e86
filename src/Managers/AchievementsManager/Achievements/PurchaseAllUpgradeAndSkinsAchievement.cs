/*
 * Unlocks an achievement once every tracked upgrade and every champion has been bought. Each
 * PurchasedEvent triggers a full re-check of the purchase flags in UpgradeManager and
 * ChampionManager, whatever was bought. The single listener is detached on completion, and the
 * class keeps no saved state of its own.
 */
using UnityEngine;
using System;

public class PurchaseAllUpgradeAndSkinsAchievement : BPRAchievement
{
	public PurchaseAllUpgradeAndSkinsAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.PurchaseAllUpgradesAndSkins, title, l_isSecret)
	{
		
	}

	public override string title
	{
		get
		{
			// The title key includes ", multiple," and differs from the class name.
			return Localization.Get("buyallupgradesandskins achievement, multiple, title - " + _title.ToLower().Replace("!", string.Empty));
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
			return Localization.Get("buyallupgradesandskins achievement, multiple, description");
		}
	}

	// Initialize the achievement
  public override void initialize()
  {
    // only need to initialize this achievement once
    if (!initialized)
    {
			// add a listener for the event that this achievement wants to react to
      EventManager.instance.AddListener(this, "PurchasedEvent", onTick);

      initialized = true;
    }
  }

	bool onTick(IEvent e)
	{
		bool tempCompleted = true;
		
		// Starts at index 1, so hasPurchasedUpgrade[0] is never required, while the champion loop
		// below starts at 0.
		for (int i = 1; i < UpgradeManager.instance.hasPurchasedUpgrade.Length; i++)
		{
			if (!UpgradeManager.instance.hasPurchasedUpgrade[i])
			{
				tempCompleted = false;
				break;
			}
		}
		
		if (tempCompleted)
		{
			// Runs only if every checked upgrade is bought; stops at the first champion not yet
			// purchased.
			for (int i = 0; i < ChampionManager.instance.hasPurchasedChampion.Length; i++)
			{
				if (!ChampionManager.instance.hasPurchasedChampion[i])
				{
					tempCompleted = false;
					break;
				}
			}
		}
		
		// The purchase check runs even after completion; only the completed guard stops a second
		// report.
		if (!completed && tempCompleted)
		{
			_completed = true;
			removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
    return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "PurchasedEvent", onTick);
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
