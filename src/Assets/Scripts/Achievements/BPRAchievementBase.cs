using System.Text.RegularExpressions;

//	An achievement: listens to the game's events until it is completed, tells its title, description and progress,
//	and keeps itself in the save data under keys made from its title ("Achievement" + title + ...).
public abstract class BPRAchievement
{
	public Enums.AchievementType type;
	public bool isSecret;

	//	Progress changed during this game (to be reported to the social gaming service).
	public bool updatedThisGame;
	//	Completed since the game was launched (marked in the achievements window).
	public bool newlyComplete;

	protected string _title;
	protected bool _completed;
	protected bool initialized;

	public BPRAchievement(Enums.AchievementType l_type, string l_title, bool l_isSecret)
	{
		type = l_type;
		_title = l_title;
		isSecret = l_isSecret;
	}

	public virtual string title
	{
		get
		{
			return _title;
		}
		protected set
		{
			_title = value;
		}
	}

	public abstract string text { get; }

	public bool completed
	{
		get { return _completed; }
	}

	//	The achievement's id on Game Center and Google Play.
	public string achievementID
	{
		get { return "bpr_" + Regex.Replace(_title.ToLower(), "[^a-z0-9]+", "_").Trim('_'); }
	}

	public string iconName(bool isCompleted)
	{
		return string.Format("achievement-{0}-{1}locked", type.ToString().ToLower(), isCompleted ? "un" : string.Empty);
	}

	//	Starts listening to the events the achievement reacts to.
	public abstract void initialize();

	protected abstract void removeEventListeners();

	//	Percent done.
	public virtual float getProgress()
	{
		return _completed ? 100f : 0f;
	}

	public virtual string getProgressString()
	{
		return string.Empty;
	}

	//	Reads the achievement from the save data.
	public void load()
	{
		loadAchievement();
	}

	protected virtual void loadAchievement()
	{
		_completed = SaveDataManager.instance.GetBool("Achievement" + _title + "Completed", _completed, false);
	}

	public virtual void saveSelf()
	{
		SaveDataManager.instance.SetBool("Achievement" + _title + "Completed", _completed, false, false);
	}

	public virtual void deleteSelf()
	{
		SaveDataManager.instance.DeleteKey("Achievement" + _title + "Completed");
	}

	//	Back to not done, no longer listening.
	public virtual void resetSelf()
	{
		removeEventListeners();
		initialized = false;
		_completed = false;
		updatedThisGame = false;
		newlyComplete = false;
	}
}
