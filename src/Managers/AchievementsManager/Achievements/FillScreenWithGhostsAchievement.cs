/*
 * Unlocks an achievement when at least num lanes have a ghost poro at their front at the same
 * time. Each NewPoroSpawnedEvent that reports a Ghost poro triggers a scan of every lane through
 * LaneManager. num is set only by the constructor; load, save and delete just defer to the base.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FillScreenWithGhostsAchievement : BPRAchievement
{
	/// <summary>
	/// Number of lanes that must hold a ghost poro at the front for the achievement to unlock.
	/// </summary>
	int num;
	
	public FillScreenWithGhostsAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.FillScreenWithGhostPoros, title, l_isSecret)
	{
      num = l_num;
	}

	public override string title
	{
		get
		{
			return Localization.Get("fillscreenwithghosts achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
			// Uses plain ToString here, not NumberFormatTool.
			return string.Format((Localization.Get("fillscreenwithghosts achievement, description")), num.ToString());
		}
	}
	
	// Initialize the achievement
  public override void initialize()
  {
    // only need to initialize this achievement once
    if (!initialized)
    {
			// add a listener for the event that this achievement wants to react to
      EventManager.instance.AddListener(this, "NewPoroSpawnedEvent", onTick);

      initialized = true;
    }
  }

	bool onTick(IEvent e)
	{
		// Only ghost spawns trigger a scan, so lanes that fill up by other means are not noticed
		// until the next ghost spawns.
		if (!completed && (e as NewPoroSpawnedEvent).poroType == Enums.SpecialPoroType.Ghost)
		{
			int numGhostPoros = 0;
			// Lanes are indexed 1 through NUM_LANES inclusive, so with NUM_LANES 5 the scan reads
			// spawns[1] to spawns[5] and never reads spawns[0].
			for (int i = 1; i <= Constants.instance.NUM_LANES; i++)
			{
				List<GameObject> poros = LaneManager.instance.spawns[i].laneContents;
				// Only the first object in each lane is checked, and only if its name contains
				// "poro(Clone)" before its poro component is read, so each lane adds at most one.
				if (poros.Count > 0 && poros[0].name.Contains ("poro(Clone)") && poros[0].GetComponent<IAmPoroBehavior>().poroType == Enums.SpecialPoroType.Ghost)
				{
					numGhostPoros++;
				}
			}
			if (numGhostPoros >= num)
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
		EventManager.instance.DetachListener(this, "NewPoroSpawnedEvent", onTick);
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
