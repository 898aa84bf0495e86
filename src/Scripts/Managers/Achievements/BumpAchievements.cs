/*
 * Three achievements driven by bump events. Each registers handlers on the shared EventManager in
 * initialize and detaches the same handlers once it completes. The first compares the lifetime
 * rows-bumped statistic with a baseline that every stun moves up to the current count, so only
 * rows bumped since the last stun count toward the target. The other two keep an in-memory tally
 * per bumped target, either fat poro IDs or powerup objects, clear it on each new game, and
 * complete as soon as any one target reaches the threshold. Each saves its threshold, and the
 * first also its baseline, under keys made from "Achievement" plus the raw title.
 */
using System.Collections.Generic;
using UnityEngine;

public class BumpRowsNoStunAchievement : BPRAchievement
{
    /// <summary>
    /// Target number of rows, replaced in loadAchievement by the saved value when one exists.
    /// </summary>
    private int num;
    /// <summary>
    /// Lifetime row count at the most recent stun. It is not reset on game start, so a stun-free
    /// run carries across games until a stun or resetSelf.
    /// </summary>
    private int startIndex;

    public BumpRowsNoStunAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.BumpRowsNoStun, title, l_isSecret)
    {
        num = l_num;
    }

    public override string title
    {
        get
        {
            // The localization key is built from the raw title lowercased with every '!' removed,
            // so a title such as "Row Runner!" looks up "... - row runner". The same raw _title
            // also prefixes the save keys.
            return Localization.Get("bumpwithoutstun achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
            return string.Format(Localization.Get("bumpwithoutstun achievement, description"), NumberFormatTool.FormattedNumber(num));
        }
    }

    public override void initialize()
    {
        // The flag stops repeated initialize calls from registering the handlers a second time.
        if(!initialized)
        {
            EventManager.instance.AddListener(this, "PoroBumpedEvent", onTick);
            EventManager.instance.AddListener(this, "PlayerStunnedEvent", onStun);

            initialized = true;
        }
    }

    bool onTick(IEvent e)
    {
        if(!completed)
        {
            // Worked example: a stun when the statistic was 40 leaves startIndex at 40, and with
            // num 20 this passes once the statistic reaches 60.
            if(StatisticsManager.numRowsBumped - startIndex >= num)
            {
                // The flag is set and the handlers are detached before the manager is told, so any
                // later event finds the achievement already completed and no longer listening.
                _completed = true;
                removeEventListeners();
                AchievementsManager.MarkAchievementCompleted(this);
            }
        }

        return true;
    }

    bool onStun(IEvent e)
    {
        // Moves the baseline up to the current lifetime count, which discards the rows bumped so
        // far.
        startIndex = StatisticsManager.numRowsBumped;
        return true;
    }

    protected override void removeEventListeners()
    {
        EventManager.instance.DetachListener(this, "PoroBumpedEvent", onTick);
        EventManager.instance.DetachListener(this, "PlayerStunnedEvent", onStun);
    }

    public override float getProgress()
    {
        // With num of 1 or less the base percentage is used. Example: startIndex 40, statistic 55
        // and num 20 give 100 * 15 / 20 = 75.
        if(!completed && num > 1)
        {
            return 100 * ((float)(StatisticsManager.numRowsBumped - startIndex) / (float)num);
        }
        else
        {
            return base.getProgress();
        }
    }

    public override string getProgressString()
    {
        if(!completed)
        {
            var progress = StatisticsManager.numRowsBumped - startIndex;
            // Clamped so the displayed count is never negative when the statistic is below the
            // baseline.
            progress = progress < 0 ? 0 : progress;

            return string.Format(Localization.Get("bumpwithoutstun achievement, multiple, progress"),
                                 NumberFormatTool.FormattedNumber(progress), NumberFormatTool.FormattedNumber(num));
        }
        else
        {
            return base.getProgressString();
        }
    }

    protected override void loadAchievement()
    {
        base.loadAchievement();

        string achievementTitle = "Achievement" + _title;

        // Stored values win, and the in-memory values act as defaults when no key has been written
        // yet.
        num = SaveDataManager.instance.GetInt(achievementTitle + "Num", num);
        startIndex = SaveDataManager.instance.GetInt(achievementTitle + "StartIndex", startIndex);
    }

    public override void saveSelf()
    {
        base.saveSelf();

        string achievementTitle = "Achievement" + _title;

        SaveDataManager.instance.SetInt(achievementTitle + "Num", num);
        SaveDataManager.instance.SetInt(achievementTitle + "StartIndex", startIndex);
    }

    public override void deleteSelf()
    {
        base.deleteSelf();

        string achievementTitle = "Achievement" + _title;

        SaveDataManager.instance.DeleteKey(achievementTitle + "Num");
        SaveDataManager.instance.DeleteKey(achievementTitle + "StartIndex");
    }

    public override void resetSelf()
    {
        base.resetSelf();

        // Only the baseline is cleared here; num keeps its current value.
        startIndex = 0;
    }
}

public class BumpSameFatPoroAchievement : BPRAchievement
{
    private int num;

    /// <summary>
    /// Bump count per fat poro ID for the current game. It is cleared on GameStartedEvent and never
    /// saved, so partial progress does not survive a reload.
    /// </summary>
    Dictionary<int, int> currentBumpInfo;

    public BumpSameFatPoroAchievement(int l_num, string title, bool l_isSecret) :
        base(Enums.AchievementType.BumpSameFatPoro, title, l_isSecret)
    {
        num = l_num;
        currentBumpInfo = new Dictionary<int, int>();
    }

    public override string title
    {
        get
        {
            return Localization.Get("bumpsamefatporo achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
            return string.Format(Localization.Get("bumpsamefatporo achievement, description"), NumberFormatTool.FormattedNumber(num));
        }
    }

    public override void initialize()
    {
        if(!initialized)
        {
            EventManager.instance.AddListener(this, "GameStartedEvent", onNewGame);
            EventManager.instance.AddListener(this, "PoroBumpedEvent", onBump);

            initialized = true;
        }
    }

    bool onNewGame(IEvent e)
    {
        currentBumpInfo.Clear();
        return true;
    }

    bool onBump(IEvent e)
    {
        if(!completed)
        {
            bool result = false;

            // Only bumps reported with the Fat special type are counted; other bumps leave the
            // tallies untouched.
            if((e as PoroBumpedEvent).type == Enums.SpecialPoroType.Fat)
            {
                List<int> IDs = (e as PoroBumpedEvent).IDs;

                // Each ID in the event's list gets one increment, so an ID listed twice in one
                // event counts twice. With num 3, an ID bumped in three separate events reaches 3
                // and completes.
                for(int i=0;i<IDs.Count;i++)
                {
                    if(!currentBumpInfo.ContainsKey(IDs[i]))
                    {
                        currentBumpInfo.Add(IDs[i], 0);
                    }

                    currentBumpInfo[IDs[i]]++;

                    if(currentBumpInfo[IDs[i]] >= num)
                    {
                        result = true;
                        // Stops at the first ID to reach the threshold, so later IDs in the same
                        // list are not incremented.
                        break;
                    }
                }
            }

            if(result)
            {
                _completed = true;
                removeEventListeners();
                AchievementsManager.MarkAchievementCompleted(this);
            }
        }

        return true;
    }

    protected override void removeEventListeners()
    {
        EventManager.instance.DetachListener(this, "GameStartedEvent", onNewGame);
        EventManager.instance.DetachListener(this, "PoroBumpedEvent", onBump);
    }

    protected override void loadAchievement()
    {
        base.loadAchievement();

        string achievementTitle = "Achievement" + _title;

        num = SaveDataManager.instance.GetInt(achievementTitle + "Num", num);
    }

    public override void saveSelf()
    {
        base.saveSelf();

        string achievementTitle = "Achievement" + _title;

        SaveDataManager.instance.SetInt(achievementTitle + "Num", num);
    }

    public override void deleteSelf()
    {
        base.deleteSelf();

        string achievementTitle = "Achievement" + _title;

        SaveDataManager.instance.DeleteKey(achievementTitle + "Num");
    }
}

public class BumpSamePowerupAchievement : BPRAchievement
{
    private int num;

    /// <summary>
    /// Bump count keyed by the powerup's GameObject for the current game. Entries are dropped on
    /// PowerupLostEvent and on game start, and none of this is saved.
    /// </summary>
    Dictionary<GameObject, int> currentBumpInfo;

    public BumpSamePowerupAchievement(int l_num, string title, bool l_isSecret) :
        base(Enums.AchievementType.BumpSamePowerup, title, l_isSecret)
    {
        num = l_num;
        currentBumpInfo = new Dictionary<GameObject, int>();
    }

    public override string title
    {
        get
        {
            return Localization.Get("bumpsamepowerup achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
            return string.Format(Localization.Get("bumpsamepowerup achievement, description"), NumberFormatTool.FormattedNumber(num));
        }
    }

    public override void initialize()
    {
        if(!initialized)
        {
            EventManager.instance.AddListener(this, "GameStartedEvent", onNewGame);
            EventManager.instance.AddListener(this, "PowerupBumpedEvent", onBump);
            EventManager.instance.AddListener(this, "PowerupLostEvent", onLost);

            initialized = true;
        }
    }

    bool onNewGame(IEvent e)
    {
        currentBumpInfo.Clear();
        return true;
    }

    bool onBump(IEvent e)
    {
        if(!completed)
        {
            bool result = false;

            var powerup = (e as PowerupBumpedEvent).powerup;

            if(!currentBumpInfo.ContainsKey(powerup))
            {
                currentBumpInfo.Add(powerup, 0);
            }
            currentBumpInfo[powerup]++;

            // With num 2, the second bump of the same powerup object completes it, while a
            // different powerup starts its own count at 1.
            if(currentBumpInfo[powerup] >= num)
            {
                result = true;
            }

            if(result)
            {
                _completed = true;
                removeEventListeners();
                AchievementsManager.MarkAchievementCompleted(this);
            }
        }

        return true;
    }

    bool onLost(IEvent e)
    {
        if(!completed)
        {
            var powerup = (e as PowerupLostEvent).powerup;

            if(currentBumpInfo.ContainsKey(powerup))
            {
                // Dropping the entry means that if the same object is bumped again later, its
                // count starts over from 1.
                currentBumpInfo.Remove(powerup);
            }
        }

        return true;
    }

    protected override void removeEventListeners()
    {
        EventManager.instance.DetachListener(this, "GameStartedEvent", onNewGame);
        EventManager.instance.DetachListener(this, "PowerupBumpedEvent", onBump);
        EventManager.instance.DetachListener(this, "PowerupLostEvent", onLost);
    }

    protected override void loadAchievement()
    {
        base.loadAchievement();

        string achievementTitle = "Achievement" + _title;

        num = SaveDataManager.instance.GetInt(achievementTitle + "Num", num);
    }

    public override void saveSelf()
    {
        base.saveSelf();

        string achievementTitle = "Achievement" + _title;

        SaveDataManager.instance.SetInt(achievementTitle + "Num", num);
    }

    public override void deleteSelf()
    {
        base.deleteSelf();

        string achievementTitle = "Achievement" + _title;

        SaveDataManager.instance.DeleteKey(achievementTitle + "Num");
    }
}
