/*
 * Achievements for catching poros that share one pattern: initialize registers handlers on
 * EventManager once, a handler checks its condition on each relevant event, and on success it sets
 * _completed, detaches every handler it registered and reports to AchievementsManager. Some
 * complete on the first matching event. Others count matching catches in a saved numDone, or
 * compare a catch count held by StatisticsManager or PoroManager with num. Two track a run of
 * catches that a stun or a miss restarts. Saved state uses keys made from "Achievement" plus the
 * raw title and a suffix, with the current field values as load defaults.
 */
using UnityEngine;

/// <summary>
/// Completes on the first CaughtFlungPoroInAirEvent. It has no counter, so load, save and delete
/// add nothing to the base.
/// </summary>
public class CatchFlungPoroInAirAchievement : BPRAchievement
{
    public CatchFlungPoroInAirAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.CatchFlungPoroInAir, title, l_isSecret)
    {
    }

    public override string title
    {
        get
        {
            return Localization.Get("grabflungporoinair achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
            return Localization.Get("grabflungporoinair achievement, description");
        }
    }

    public override void initialize()
    {
        if(!initialized)
        {
            // The initialized guard keeps this single listener from being added twice.
            EventManager.instance.AddListener(this, "CaughtFlungPoroInAirEvent", onTick);

            initialized = true;
        }
    }

    bool onTick(IEvent e)
    {
        if(!completed)
        {
            // The completed check plus detaching the handler make sure AchievementsManager is told
            // only once.
            _completed = true;
            removeEventListeners();
            AchievementsManager.MarkAchievementCompleted(this);
        }

        return true;
    }

    protected override void removeEventListeners()
    {
        EventManager.instance.DetachListener(this, "CaughtFlungPoroInAirEvent", onTick);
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
}

/// <summary>
/// Same single-event pattern, triggered by GhostPoroCaughtInGhostFormEvent.
/// </summary>
public class CatchGhostPoroInGhostFormAchievement : BPRAchievement
{
    public CatchGhostPoroInGhostFormAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.CatchGhostPoroInGhostForm, title, l_isSecret)
    {
    }

    public override string title
    {
        get
        {
            return Localization.Get("grabghostporoinghostform achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
            return Localization.Get("grabghostporoinghostform achievement, description");
        }
    }

    public override void initialize()
    {
        if(!initialized)
        {
            EventManager.instance.AddListener(this, "GhostPoroCaughtInGhostFormEvent", onTick);

            initialized = true;
        }
    }

    bool onTick(IEvent e)
    {
        if(!completed)
        {
            _completed = true;
            removeEventListeners();
            AchievementsManager.MarkAchievementCompleted(this);
        }

        return true;
    }

    protected override void removeEventListeners()
    {
        EventManager.instance.DetachListener(this, "GhostPoroCaughtInGhostFormEvent", onTick);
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
}

public class CatchGlitteringPorosAchievement : BPRAchievement
{
    /// <summary>
    /// num is the target and numDone the lifetime count of glittering catches. Both are public and
    /// both are saved, so the count builds up across games and sessions.
    /// </summary>
    public int num;
    public int numDone;

    public CatchGlitteringPorosAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchGlitteringPoros, title, l_isSecret)
    {
        num = l_num;
        numDone = 0;
    }

    public override string title
    {
        get
        {
            return Localization.Get("grabglitteringporos achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
            return string.Format(Localization.Get("grabglitteringporos achievement, description"), NumberFormatTool.FormattedNumber(num));
        }
    }

    public override void initialize()
    {
        if(!initialized)
        {
            EventManager.instance.AddListener(this, "PoroCaughtEvent", onTick);

            initialized = true;
        }
    }

    bool onTick(IEvent e)
    {
        // Only catches flagged wasGlittering count; other catches return without touching
        // updatedThisGame.
        if(!completed && (e as PoroCaughtEvent).wasGlittering)
        {
            numDone++;

            if(numDone >= num)
            {
                _completed = true;
                removeEventListeners();
                AchievementsManager.MarkAchievementCompleted(this);
            }
            else
            {
                // Records that progress changed during this game. It is set only when the catch
                // did not complete the achievement.
                updatedThisGame = true;
            }
        }

        return true;
    }

    protected override void removeEventListeners()
    {
        EventManager.instance.DetachListener(this, "PoroCaughtEvent", onTick);
    }

    public override float getProgress()
    {
        if(!completed && num > 1)
        {
            // Example: 3 of 10 done gives 100 * 3 / 10 = 30. A target of 1 or less falls back to
            // the base value.
            return 100 * ((float)numDone / (float)num);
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
            var progress = numDone;
            // Clamps the count before display so it is never shown below zero.
            progress = progress < 0 ? 0 : progress;

            return string.Format(Localization.Get("grabglitteringporos achievement, progress"),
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

        num = SaveDataManager.instance.GetInt(achievementTitle + "Num", num);
        // numDone is reloaded, so the count carries on from the last saved value.
        numDone = SaveDataManager.instance.GetInt(achievementTitle + "NumDone", numDone);
    }

    public override void saveSelf()
    {
        base.saveSelf();

        string achievementTitle = "Achievement" + _title;

        SaveDataManager.instance.SetInt(achievementTitle + "Num", num);
        SaveDataManager.instance.SetInt(achievementTitle + "NumDone", numDone);
    }

    public override void deleteSelf()
    {
        base.deleteSelf();

        string achievementTitle = "Achievement" + _title;

        SaveDataManager.instance.DeleteKey(achievementTitle + "Num");
        SaveDataManager.instance.DeleteKey(achievementTitle + "NumDone");
    }
}

/// <summary>
/// Completes on the first MultiplePorosCaughtEvent and keeps no counter of its own.
/// </summary>
public class CatchMultiplePorosWithSameGrabAchievement : BPRAchievement
{
    public CatchMultiplePorosWithSameGrabAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.CatchMultiplePorosSameGrab, title, l_isSecret)
    {
    }

    public override string title
    {
        get
        {
            return Localization.Get("grabmultipleporossamegrab achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
            return Localization.Get("grabmultipleporossamegrab achievement, description");
        }
    }

    public override void initialize()
    {
        if(!initialized)
        {
            EventManager.instance.AddListener(this, "MultiplePorosCaughtEvent", onTick);

            initialized = true;
        }
    }

    bool onTick(IEvent e)
    {
        if(!completed)
        {
            _completed = true;
            removeEventListeners();
            AchievementsManager.MarkAchievementCompleted(this);
        }

        return true;
    }

    protected override void removeEventListeners()
    {
        EventManager.instance.DetachListener(this, "MultiplePorosCaughtEvent", onTick);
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
}

/// <summary>
/// Same counting scheme as the glittering achievement, but it counts catches flagged hadMustache.
/// </summary>
public class CatchMustachePoroAchievement : BPRAchievement
{
    public int num;
    public int numDone;

    public CatchMustachePoroAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchMustachePoro, title, l_isSecret)
    {
        num = l_num;
        numDone = 0;
    }

    public override string title
    {
        get
        {
            return Localization.Get("grabmustacheporo achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
            return string.Format(Localization.Get("grabmustacheporo achievement, description"), NumberFormatTool.FormattedNumber(num));
        }
    }

    public override void initialize()
    {
        if(!initialized)
        {
            EventManager.instance.AddListener(this, "PoroCaughtEvent", onTick);

            initialized = true;
        }
    }

    bool onTick(IEvent e)
    {
        // Catches without a mustache are ignored and do not mark the game as updated.
        if(!completed && (e as PoroCaughtEvent).hadMustache)
        {
            numDone++;

            if(numDone >= num)
            {
                _completed = true;
                removeEventListeners();
                AchievementsManager.MarkAchievementCompleted(this);
            }
            else
            {
                updatedThisGame = true;
            }
        }

        return true;
    }

    protected override void removeEventListeners()
    {
        EventManager.instance.DetachListener(this, "PoroCaughtEvent", onTick);
    }

    public override float getProgress()
    {
        if(!completed && num > 1)
        {
            // Example: 1 of 4 done gives 100 * 1 / 4 = 25.
            return 100 * ((float)numDone / (float)num);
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
            var progress = numDone;
            progress = progress < 0 ? 0 : progress;

            return string.Format(Localization.Get("grabmustacheporo achievement, progress"),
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

        num = SaveDataManager.instance.GetInt(achievementTitle + "Num", num);
        numDone = SaveDataManager.instance.GetInt(achievementTitle + "NumDone", numDone);
    }

    public override void saveSelf()
    {
        base.saveSelf();

        string achievementTitle = "Achievement" + _title;

        SaveDataManager.instance.SetInt(achievementTitle + "Num", num);
        SaveDataManager.instance.SetInt(achievementTitle + "NumDone", numDone);
    }

    public override void deleteSelf()
    {
        base.deleteSelf();

        string achievementTitle = "Achievement" + _title;

        SaveDataManager.instance.DeleteKey(achievementTitle + "Num");
        SaveDataManager.instance.DeleteKey(achievementTitle + "NumDone");
    }
}

/// <summary>
/// Compares the lifetime StatisticsManager.numPorosCaught with num on every catch, so it holds no
/// count of its own and saves only the target.
/// </summary>
public class CatchPorosAchievement : BPRAchievement
{
    public int num;

    public CatchPorosAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchPoros, title, l_isSecret)
    {
        num = l_num;
    }

    public override string title
    {
        get
        {
            // Unlike the other titles, both '!' and '?' are removed before the key is built.
            return Localization.Get("saveporos achievement, multiple, title - " + _title.ToLower().Replace("!", string.Empty).Replace("?", string.Empty));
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
            return string.Format(Localization.Get("saveporos achievement, multiple, description"), NumberFormatTool.FormattedNumber(num));
        }
    }

    public override void initialize()
    {
        if(!initialized)
        {
            EventManager.instance.AddListener(this, "PoroCaughtEvent", onTick);

            initialized = true;
        }
    }

    bool onTick(IEvent e)
    {
        if(!completed)
        {
            // The check runs only when a catch event arrives, so a statistic already past num
            // completes on the next catch, not at initialize.
            if(StatisticsManager.numPorosCaught >= num)
            {
                _completed = true;
                removeEventListeners();
                AchievementsManager.MarkAchievementCompleted(this);
            }
            else
            {
                updatedThisGame = true;
            }
        }

        return true;
    }

    protected override void removeEventListeners()
    {
        EventManager.instance.DetachListener(this, "PoroCaughtEvent", onTick);
    }

    public override float getProgress()
    {
        if(!completed && num > 1)
        {
            // Example: 250 lifetime catches toward 1000 give 100 * 250 / 1000 = 25.
            return 100 * ((float)StatisticsManager.numPorosCaught / (float)num);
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
            var progress = StatisticsManager.numPorosCaught;
            // The same clamp as the other counters keeps the displayed figure from going below
            // zero.
            progress = progress < 0 ? 0 : progress;

            return string.Format(Localization.Get("saveporos achievement, multiple, progress"),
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

/// <summary>
/// Completes on a catch when the game is in infinite mode and PoroManager's count, not the lifetime
/// statistic, has reached num.
/// </summary>
public class CatchPorosInfiniteModeAchievement : BPRAchievement
{
    int num;

    public CatchPorosInfiniteModeAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchPorosInfiniteMode, title, l_isSecret)
    {
        num = l_num;
    }

    public override string title
    {
        get
        {
            return Localization.Get("saveporos achievement, infinite, title - " + _title.ToLower().Replace("!", string.Empty));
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
            return string.Format(Localization.Get("saveporos achievement, infinite, description"), NumberFormatTool.FormattedNumber(num));
        }
    }

    public override void initialize()
    {
        if(!initialized)
        {
            EventManager.instance.AddListener(this, "PoroCaughtEvent", onTick);

            initialized = true;
        }
    }

    bool onTick(IEvent e)
    {
        // All three conditions are checked again on every catch, so catches outside infinite mode
        // never complete it, however high the count.
        if(!completed && GameManager.instance.isInfiniteMode && PoroManager.instance.numPorosCaught >= num)
        {
            _completed = true;
            removeEventListeners();
            AchievementsManager.MarkAchievementCompleted(this);
        }

        return true;
    }

    protected override void removeEventListeners()
    {
        EventManager.instance.DetachListener(this, "PoroCaughtEvent", onTick);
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

/// <summary>
/// Counts a run of catches made while a chosen background area is showing. Any miss-type event or a
/// new game restarts the run.
/// </summary>
public class CatchPorosNoMissAchievement : BPRAchievement
{
    int num;
    int numDone;

    /// <summary>
    /// Background area that must be current for a catch to count. It also picks the button name
    /// shown in the description and is saved with the other fields.
    /// </summary>
    Enums.BackgroundAreas area;

    public CatchPorosNoMissAchievement(int l_num, Enums.BackgroundAreas l_area, string title, bool l_isSecret) : base(Enums.AchievementType.CatchConsecutivePoros, title, l_isSecret)
    {
        num = l_num;
        numDone = 0;

        area = l_area;
    }

    public override string title
    {
        get
        {
            return Localization.Get("grabporoswithoutmissing achievement, title - " + _title.ToLower().Replace("!", string.Empty));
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
            // The second argument localizes a key made from the area's enum name lowercased plus "
            // button".
            return string.Format(Localization.Get("grabporoswithoutmissing achievement, description"), 
                                 NumberFormatTool.FormattedNumber(num), Localization.Get(string.Format("{0} button", area.ToString().ToLower())));
        }
    }

    public override void initialize()
    {
        if(!initialized)
        {
            EventManager.instance.AddListener(this, "GameStartedEvent", onNewGame);
            EventManager.instance.AddListener(this, "PoroCaughtEvent", onTick);
            // Four events share onMiss, and each one sets the run back to zero: a missed grab,
            // punching a barrier, being stunned or punching a minion.
            EventManager.instance.AddListener(this, "GrabMissedEvent", onMiss);
            EventManager.instance.AddListener(this, "PlayerPunchedBarrierEvent", onMiss);
            EventManager.instance.AddListener(this, "PlayerStunnedEvent", onMiss);
            EventManager.instance.AddListener(this, "MinionPunchedEvent", onMiss);

            initialized = true;
        }
    }

    bool onNewGame(IEvent e)
    {
        // A new game always starts the run from zero, even when a saved run was restored.
        numDone = 0;
        return true;
    }

    bool onTick(IEvent e)
    {
        if(!completed)
        {
            // Teleported catches and catches in any other area neither add to the run nor break
            // it.
            if(!(e as PoroCaughtEvent).wasTeleported && BackgroundManager.instance.currentBackground == area)
            {
                numDone++;
            }
            // Checked even when this catch was not counted. With num 5, five qualifying catches
            // with no miss event between them complete it, while a miss after the fourth sets
            // numDone back to 0.
            if(numDone >= num)
            {
                _completed = true;
                removeEventListeners();
                AchievementsManager.MarkAchievementCompleted(this);
            }
        }

        return true;
    }

    bool onMiss(IEvent e)
    {
        // Sets the run to zero without any condition. After completion the handler is detached, so
        // it no longer runs.
        numDone = 0;
        return true;
    }

    public override float getProgress()
    {
        // No percentage is computed for a run; the base value is always returned.
        return base.getProgress();
    }

    public override string getProgressString()
    {
        // The live run is shown only while the achievement is incomplete, the run has at least one
        // catch, the game screen is loaded and no game-over popup is open. In every other case the
        // base text is used.
        if(!completed && numDone > 0 && ScreenManager.instance.currentLevelIndex == Constants.instance.GAME_SCREEN_INDEX &&
           PopupManager.instance.currentPopup != Enums.PopupType.GameOver)
        {
            return string.Format(Localization.Get("grabporoswithoutmissing achievement, progress"), 
                                 NumberFormatTool.FormattedNumber(numDone), NumberFormatTool.FormattedNumber(num));
        }
        else
        {
            return base.getProgressString();
        }
    }

    protected override void removeEventListeners()
    {
        EventManager.instance.DetachListener(this, "GameStartedEvent", onNewGame);
        EventManager.instance.DetachListener(this, "PoroCaughtEvent", onTick);
        EventManager.instance.DetachListener(this, "GrabMissedEvent", onMiss);
        EventManager.instance.DetachListener(this, "PlayerPunchedBarrierEvent", onMiss);
        EventManager.instance.DetachListener(this, "PlayerStunnedEvent", onMiss);
        EventManager.instance.DetachListener(this, "MinionPunchedEvent", onMiss);
    }

    protected override void loadAchievement()
    {
        base.loadAchievement();

        string achievementTitle = "Achievement" + _title;

        num = SaveDataManager.instance.GetInt(achievementTitle + "Num", num);
        // numDone is saved and restored, so a run in progress survives a reload until the next
        // GameStartedEvent clears it.
        numDone = SaveDataManager.instance.GetInt(achievementTitle + "NumDone", numDone);
        // The area is read back through SaveDataManager's enum helper, with the current area as
        // the default.
        area = SaveDataManager.instance.GetEnumType<Enums.BackgroundAreas>(achievementTitle + "Area", area);
    }

    public override void saveSelf()
    {
        base.saveSelf();

        string achievementTitle = "Achievement" + _title;

        SaveDataManager.instance.SetInt(achievementTitle + "Num", num);
        SaveDataManager.instance.SetInt(achievementTitle + "NumDone", numDone);
        SaveDataManager.instance.SetEnumType<Enums.BackgroundAreas>(achievementTitle + "Area", area);
    }

    public override void deleteSelf()
    {
        base.deleteSelf();

        string achievementTitle = "Achievement" + _title;

        SaveDataManager.instance.DeleteKey(achievementTitle + "Num");
        SaveDataManager.instance.DeleteKey(achievementTitle + "NumDone");
        SaveDataManager.instance.DeleteKey(achievementTitle + "Area");
    }
}

/// <summary>
/// Compares PoroManager's catch count with num on each catch; only the target is saved.
/// </summary>
public class CatchPorosOneGameAchievement : BPRAchievement
{
    int num;

    public CatchPorosOneGameAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchPorosOneGame, title, l_isSecret)
    {
        num = l_num;
    }

    public override string title
    {
        get
        {
            return Localization.Get("saveporos achievement, single, title - " + _title.ToLower().Replace("!", string.Empty));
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
            return string.Format(Localization.Get("saveporos achievement, single, description"), NumberFormatTool.FormattedNumber(num));
        }
    }

    public override void initialize()
    {
        if(!initialized)
        {
            EventManager.instance.AddListener(this, "PoroCaughtEvent", onTick);

            initialized = true;
        }
    }

    bool onTick(IEvent e)
    {
        // Evaluated only when a catch event arrives. Example: with num 50, the catch that brings
        // the count to 50 completes it.
        if(!completed && PoroManager.instance.numPorosCaught >= num)
        {
            _completed = true;
            removeEventListeners();
            AchievementsManager.MarkAchievementCompleted(this);
        }

        return true;
    }

    protected override void removeEventListeners()
    {
        // Must detach the same handler that initialize registered.
        EventManager.instance.DetachListener(this, "PoroCaughtEvent", onTick);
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

/// <summary>
/// Like the previous catch achievement, but it counts only catches made since the last stun.
/// </summary>
public class CatchPorosOneGameNoStunAchievement : BPRAchievement
{
    private int num;
    /// <summary>
    /// PoroManager's count at the last stun, or 0 from the start of a game. It is not saved, so
    /// after a reload it stays 0 until the next game start or stun.
    /// </summary>
    private int startIndex;

    public CatchPorosOneGameNoStunAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchPorosOneGameNoStun, title, l_isSecret)
    {
        num = l_num;
    }

    public override string title
    {
        get
        {
            return Localization.Get("saveporosinone achievement, single, title - " + _title.ToLower().Replace("!", string.Empty));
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
            return string.Format(Localization.Get("saveporosinone achievement, single, description"), NumberFormatTool.FormattedNumber(num));
        }
    }

    public override void initialize()
    {
        if(!initialized)
        {
            EventManager.instance.AddListener(this, "GameStartedEvent", onNewGame);
            EventManager.instance.AddListener(this, "PoroCaughtEvent", onTick);
            EventManager.instance.AddListener(this, "PlayerStunnedEvent", onStun);

            initialized = true;
        }
    }

    bool onNewGame(IEvent e)
    {
        // Resets the baseline for a new game, whatever value the previous game's stuns left there.
        startIndex = 0;
        return true;
    }

    bool onTick(IEvent e)
    {
        // Example with num 10: a stun when the count was 4 sets startIndex to 4, and the catch
        // that brings the count to 14 completes it.
        if(!completed && PoroManager.instance.numPorosCaught - startIndex >= num)
        {
            _completed = true;
            removeEventListeners();
            AchievementsManager.MarkAchievementCompleted(this);
        }

        return true;
    }

    bool onStun(IEvent e)
    {
        // Moves the baseline to the current count, so catches made before the stun stop counting.
        startIndex = PoroManager.instance.numPorosCaught;
        return true;
    }

    protected override void removeEventListeners()
    {
        EventManager.instance.DetachListener(this, "GameStartedEvent", onNewGame);
        EventManager.instance.DetachListener(this, "PoroCaughtEvent", onTick);
        EventManager.instance.DetachListener(this, "PlayerStunnedEvent", onStun);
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
