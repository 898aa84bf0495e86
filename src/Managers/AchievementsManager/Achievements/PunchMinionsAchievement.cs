/*
 * Counts punched minions whose name contains "PoroSuit" and unlocks the achievement once the count
 * reaches num. The running count numDone is saved, loaded and deleted along with num, so progress
 * carries across sessions. The count is also shown as a percentage and a localized "done of total"
 * string. One MinionPunchedEvent listener is registered once and detached on completion.
 */
using UnityEngine;
using System;

public class PunchMinionsAchievement : BPRAchievement
{
	/// <summary>
	/// Punches needed to unlock.
	/// </summary>
	public int num;
	/// <summary>
	/// Punches counted so far; restored by loadAchievement and written by saveSelf.
	/// </summary>
	public int numDone;
	
	public PunchMinionsAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.PunchMinions, title, l_isSecret)
	{
		num = l_num;
	}
	
	public override string title
	{
		get
		{
			return Localization.Get("punchminions achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
			return string.Format((Localization.Get("punchminions achievement, description")), (NumberFormatTool.FormattedNumber(num)));
		}
	}

	// Initialize the achievement
  public override void initialize()
  {
    // only need to initialize this achievement once
    if (!initialized)
    {
			// add a listener for the event that this achievement wants to react to
      EventManager.instance.AddListener(this, "MinionPunchedEvent", onTick);

      initialized = true;
    }
  }

	bool onTick(IEvent e)
	{
		// Minions whose names lack "PoroSuit" are ignored and add nothing to the count.
		if (!completed && (e as MinionPunchedEvent).minion.name.Contains("PoroSuit"))
		{
			numDone++;
			if (numDone >= num)
			{
				_completed = true;
				removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
			else
			{
				// Set only on partial progress; the completing punch reports through
				// MarkAchievementCompleted instead.
				updatedThisGame = true;
			}
		}
    return true;
	}
	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "MinionPunchedEvent", onTick);
	}
	
	public override float getProgress()
	{
		// Returns a 0–100 value; for example, numDone 7 and num 20 give 35. A num of 1 or less
		// falls through to the base, so it never divides by zero.
		if (!completed && num > 1)
		{
			return (((float)numDone / (float)num) * 100);
		}
		else
		{
			return base.getProgress();
		}
	}
	
	public override string getProgressString()
	{
		if (!completed)
		{
			// {0} is the formatted count so far and {1} is the formatted target.
			return string.Format((Localization.Get("punchminions achievement, progress")), (NumberFormatTool.FormattedNumber(numDone)), (NumberFormatTool.FormattedNumber(num)));
		}
		else
		{
			return base.getProgressString();
		}
	}
	
	protected override void loadAchievement()
	{
		base.loadAchievement();
		
		string tempWord = "Achievement" + _title;
		
		num = SaveDataManager.instance.GetInt(tempWord + "Num", num, false);
		// Restores the running count saved under the "NumDone" suffix.
		numDone = SaveDataManager.instance.GetInt(tempWord + "NumDone", numDone, false);
	}
	
	public override void saveSelf()
	{
		base.saveSelf();
		
		string tempWord = "Achievement" + _title;
		
		SaveDataManager.instance.SetInt(tempWord + "Num", num, false, false);
		SaveDataManager.instance.SetInt(tempWord + "NumDone", numDone, false, false);
	}
	
	public override void deleteSelf()
	{
		base.deleteSelf();
		
		string tempWord = "Achievement" + _title;
		
		SaveDataManager.instance.DeleteKey(tempWord + "Num");
		SaveDataManager.instance.DeleteKey(tempWord + "NumDone");
	}

} // achievement class end
