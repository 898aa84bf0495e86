using UnityEngine;
using Prime31;

public class GameManager : MonoBehaviour
{
	private static GameManager mInstance = null;
	public static GameManager instance
	{
		get
		{
			return mInstance;
		}
	}

	public bool isInfiniteMode = false;

	public bool wasSoftPaused = false;
	public float currentTimeScale = 0.0f;
	public float gameTimeScale;

	private bool _isSummoningBoss = false;
	public bool isSummoningBoss
	{
		get{ return _isSummoningBoss; }
		set
		{
			// Captured before assigning, so BossFightStartedEvent fires only when summoning goes
			// from true to false, not on every false write.
			bool wasSummoning = _isSummoningBoss;
			_isSummoningBoss = value;

			//	This means we've stopped summoning boss.
			if(!_isSummoningBoss)
			{
				shouldSummonBoss = false;
				ControlsManager.forcedLane = 0;
				if(wasSummoning) EventManager.instance.QueueEvent(new BossFightStartedEvent(BossManager.instance.currentBoss));
			}	
			//	If we're starting a new boss fight, player needs to move to lane 3
			else if(BossManager.instance.currentBoss != Enums.BossType.Twitch)
			{
				// Every boss except Twitch forces the player into lane 3, the lane LaneManager
				// hands to BossManager.SummonBoss.
				ControlsManager.forcedLane = 3;
			}
		}
	}

	public bool shouldSummonBoss = false;
	public GameObject baronNashor = null;

	private int lastNumLanes = 0;
	public int bossTriggerLane = 0;

	//	Called when app is first run.
	//	Beware:	Is only called when build is first run; doesn't get called when going back to Menu
	void Awake ()
	{
		// Time.timeScale is set from the inspector value gameTimeScale.
		Time.timeScale = gameTimeScale;

		SoftPauseScript.softPaused = false;

		//	To fix bug where startingInfiniteMode is not saved under certain conditions
		if(ScreenManager.instance.previousLevelIndex <= 0)
		{
			StartingGameInfoManager.isInfiniteMode = isInfiniteMode;
		}
		
		//	If restarting when coming from pause menu, don't reset stats	
		if(ScreenManager.instance.previousLevelIndex < 0)
		{
			Init();
		}
	}
	
	void OnLevelWasLoaded (int level)
	{
		//	Need to reset this reference when coming back from cutscenes
		baronNashor = null;
		
		//	If it's just a restart, retain infinite mode status
		if(ScreenManager.instance.previousLevelIndex > 0)
		{ 
			isInfiniteMode = StartingGameInfoManager.isInfiniteMode;
		}
		
		//	If resuming from playing game, no reset
		if(level == Constants.instance.GAME_SCREEN_INDEX)
		{
			// Init runs only when the loaded level is the game screen.
			Init();
		}
		
		//	When in game, always unforce Speed init 
		if(ScreenManager.instance.previousLevelIndex > 0)	SpeedManager.instance.InitSpeed();
	}
	
	void Init()
	{
		//	Needs to occur before all other inits.  Don't change order of initializing.
		mInstance = this;
		
		InitBackgrounds();
		InitTitleCards();
		InitNashor();
		
		//	Fire first event, right before first gameObject is initialized.
		//	This is primarily used to determine starting boss for single-player.
		EventManager.instance.QueueEvent(new GameStartedEvent());


		//	Only enable intro if it's before boss.
		if(!LaneManager.instance.summonBoss)
		{
			// Only one of the two is enabled. LaneManager disables itself after its setup, so it
			// must be re-enabled to run again.
			IntroSequenceBehavior.instance.enabled = true;
		}
		else
		{
			LaneManager.instance.enabled = true;
		}

		AchievementsManager.newAchievementThisGame = false;
		
		// The boss trigger lane goes back to 3 at the start of each game.
		bossTriggerLane = 3;
		AnalyticsManager.instance.SendStartLevelEvent(BackgroundManager.instance.currentBackground);
	}
	
	void InitBackgrounds()
	{
		GameObject obj = PrefabManager.instance.ObjectPool("gameScreenBackground").Spawn();
		obj.name = "backgrounds";
	}
	
	void InitNashor()
	{
		baronNashor = PrefabManager.instance.ObjectPool("baronNasher").Spawn();
		// Nashor is placed 4 units behind the player on x, at a fixed y and z.
		baronNashor.transform.position = new Vector3(ChampionManager.instance.playerTransform.position.x - 4.0f, -0.075f, 3.0f);
	}
	
	void InitTitleCards()
	{
		// Chinese uses its own title card prefab.
		string titleCardPath = OptionsManager.IsLanguageChinese ? "bossTitleCardNGUI-zh_CN" : "bossTitleCardNGUI";

		Transform bossObj = PrefabManager.instance.ObjectPool(titleCardPath).Spawn().transform;
		bossObj.name = "bossTitleCard";
		// These objects are found by name and must exist in the scene. Scale and position are
		// reset after parenting so the card sits at the parent's origin.
		bossObj.parent = GameObject.Find("Boss Title Card Panel").transform;
		bossObj.localScale = Vector3.one;
		bossObj.localPosition = Vector3.zero;

		Transform levelObj = PrefabManager.instance.ObjectPool("levelTitleCard").Spawn().transform;
		levelObj.name = "levelTitleCard";
		levelObj.parent = GameObject.Find("level title card unit").transform;
		levelObj.localScale = Vector3.one;
		levelObj.localPosition = Vector3.zero;
	}
		
	public void SummonBoss(int triggerLane)
	{
		if(!isInfiniteMode)
		{
			// While a summon is pending, later calls are ignored and their trigger lane is
			// dropped.
			if(!isSummoningBoss && !shouldSummonBoss)
			{
				//Twitch Boss Doesn't Need The Game to Stop
				if(BossManager.instance.nextBoss != Enums.BossType.Twitch)
				{
					isSummoningBoss = true;
					BPRSoundManager.instance.StopAllMusic(1.75f);
				}
				
				LaneManager.instance.summonBoss = true;
				LaneManager.instance.enabled = true;
				
				shouldSummonBoss = true;
				bossTriggerLane = triggerLane;
			}
		}
		else
		{
			// Infinite mode has no boss; the background advances instead.
			BackgroundManager.instance.TransitionToNextBackground(true);
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Losing focus does the same pause, report and save.
		if(pauseStatus)
		{
			PauseGame();
			AchievementsManager.ReportProgressToSocialGaming();

			SaveDataManager.instance.Save();
		}
	}
	
	void OnApplicationFocus(bool focusStatus)
	{
		if(!focusStatus)
		{
			PauseGame();
			AchievementsManager.ReportProgressToSocialGaming();

			SaveDataManager.instance.Save();
		}
	}

	//	Logic to pause game without forcing pause button press
	private void PauseGame()
	{
		// The pause button is pressed only when none of these popups is showing.
		if(PopupManager.instance.currentPopup == Enums.PopupType.Pause
			|| PopupManager.instance.currentPopup == Enums.PopupType.GameOver
		   || PopupManager.instance.currentPopup == Enums.PopupType.Victory
		   || PopupManager.instance.currentPopup == Enums.PopupType.OutroComic)
		{
			//	Already paused
		}
		else
		{
			PauseButtonBehavior.PauseButtonPressed(true);
		}
	}
}
