/*
 * Runs one screen change at a time from an instance kept across level loads. ChangeScreen records
 * the target and either waits for the transition panel's OnTransitionInFinished or loads at once.
 * LoadNextLevel shifts the level indices and loads the level. OnLevelWasLoaded sets the new
 * screen's popup, then either waits for OnTransitionOutFinished or finishes at once, and
 * FinishChangingScreens clears isChangingScreens. Each handler unsubscribes itself, so a later
 * change doesn't fire it twice.
 */
using UnityEngine;

//	Changes screens (levels): covers the screen with the transition panel, loads the level, then uncovers it.
public class ScreenManager : MonoBehaviour
{
	private static ScreenManager mInstance;
	public static ScreenManager instance { get { return mInstance; } }

	public int currentLevelIndex = 0;
	public int previousLevelIndex = -1;
	public bool isChangingScreens = false;
	public Enums.PopupType popupToStartNextScreenOn = Enums.PopupType.None;
	public TransitionManager transitionManager;

	private int nextLevelIndex;
	private bool transitionOutAfterLoad;

	void Awake()
	{
		mInstance = this;
		DontDestroyOnLoad(gameObject);
		currentLevelIndex = Application.loadedLevel;
		transitionManager = GameObject.Find("Transition Panel").GetComponent<TransitionManager>();
	}

	//	transitionIn: cover the screen before loading (false when it is covered already); transitionOut: uncover it after.
	public void ChangeScreen(int levelIndex, bool transitionIn = true, bool transitionOut = true)
	{
		// A call made during a change is dropped, not queued.
		if (isChangingScreens)
		{
			return;
		}
		isChangingScreens = true;
		nextLevelIndex = levelIndex;
		transitionOutAfterLoad = transitionOut;

		if (transitionIn)
		{
			transitionManager.OnTransitionInFinished += LoadNextLevel;
			transitionManager.StartTransitionIn();
		}
		else
		{
			LoadNextLevel();
		}
	}

	void LoadNextLevel()
	{
		transitionManager.OnTransitionInFinished -= LoadNextLevel;
		previousLevelIndex = currentLevelIndex;
		currentLevelIndex = nextLevelIndex;
		// A change made from a paused or soft-paused game still starts the new level at normal
		// speed.
		Time.timeScale = 1f;
		SoftPauseScript.softPaused = false;
		Application.LoadLevel(nextLevelIndex);
	}

	/// <summary>
	/// Runs on every level load, even one not started by ChangeScreen; transitionOutAfterLoad then
	/// keeps its last value, false before any change.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
		PopupManager.instance.currentPopup = popupToStartNextScreenOn;
		// Consumed once: later loads start with no popup unless it is set again.
		popupToStartNextScreenOn = Enums.PopupType.None;

		if (transitionOutAfterLoad)
		{
			transitionManager.OnTransitionOutFinished += FinishChangingScreens;
			transitionManager.StartTransitionOut();
		}
		else
		{
			FinishChangingScreens();
		}
	}

	void FinishChangingScreens()
	{
		transitionManager.OnTransitionOutFinished -= FinishChangingScreens;
		isChangingScreens = false;
	}
}
