/*
 * Tracks the gold picked up in the current run and two saved running totals, and adds every
 * increase of the run's gold to both totals. The run's gold, streak and breakthrough counters are
 * zeroed on enable and on each level load. The saved totals are not read right away: they are
 * reloaded from SaveDataManager on the next early soft update.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class CurrencyManager : MonoBehaviour 
{
	private static CurrencyManager mInstance = null;
	public static CurrencyManager instance
	{
		get
		{
			return mInstance;
		}
	}

	private int _currentGold = 0;
	public int currentGold
	{
		get
		{
			return _currentGold;
		}
		set
		{
			// Only increases count, and the delta is taken before the clamp below. Going from 100
			// to 150 adds 50 to both totals and queues one GoldCollectedEvent, while spending gold
			// leaves the totals untouched.
			if(value > _currentGold)
			{
				lifetimeGold += Mathf.Max(0, value - _currentGold);
				totalGold += Mathf.Max(0, value - _currentGold);
				EventManager.instance.QueueEvent(new GoldCollectedEvent());
			}

			_currentGold = Mathf.Clamp(value, 0, NumberFormatTool.MAX_NUMBER);
		}
	}

	public int streakBonuses = 0;

	public int breakthroughBonuses = 0;

	private int _totalGold;

	private int _lifetimeGold;

	/// <summary>
	/// Cleared by Initialize, so the next SoftUpdate reloads the saved totals exactly once.
	/// </summary>
	private bool hasInitializedTotals = false;

	public int totalGold
	{
		get
		{
			return _totalGold;
		}
		set
		{
			_totalGold = Mathf.Clamp(value, 0, NumberFormatTool.MAX_NUMBER);
			SaveDataManager.instance.SetInt(Constants.instance.TOTAL_GOLD_KEY, _totalGold, false, false);
		}
	}

	public int lifetimeGold
	{
		get
		{
			return _lifetimeGold;
		}
		private set
		{
			_lifetimeGold = Mathf.Clamp(value, 0, NumberFormatTool.MAX_NUMBER);
			SaveDataManager.instance.SetInt(Constants.instance.LIFETIME_GOLD_KEY, _lifetimeGold, false, false);
		}
	}
	
	void Awake() 
	{
		mInstance = this;
	}

	void OnEnable() 
	{
		Initialize();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void OnDisable() 
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject e)
	{
		if(!hasInitializedTotals && SaveDataManager.instance != null)
		{
			hasInitializedTotals = true;
			// The fields are written directly, which skips the setters' save. The in-memory value
			// is passed as the fallback, so a missing key keeps it.
			_totalGold = SaveDataManager.instance.GetInt(Constants.instance.TOTAL_GOLD_KEY, _totalGold, false);
			_lifetimeGold = SaveDataManager.instance.GetInt(Constants.instance.LIFETIME_GOLD_KEY, _lifetimeGold, false);
		}
	}

	void OnLevelWasLoaded (int level) 
	{
		Initialize();
	}
	
	void Initialize() 
	{
		_currentGold = 0;
		streakBonuses = 0;
		breakthroughBonuses = 0;
		hasInitializedTotals = false;
	}

	public void SetLifetimeGold(int value)
	{
		lifetimeGold = value;
	}
}
