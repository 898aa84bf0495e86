/*
 * Toggles the game screen between the pause popup and the Continue popup, and records the speed to
 * restore later. A click or a static call only subscribes PressPauseButton to SoftPauseScript's
 * EndOfFrameEvent, so the toggle runs when that event fires. It acts only on the game screen while
 * screens are not changing, and only if no popup, or the pause popup, is showing, unless
 * overridePopups is set. Pausing freezes time and saves data. didClick limits the analytics events
 * to presses that came from a click.
 */
using UnityEngine;

public class PauseButtonBehavior : MonoBehaviour {
	
	/// <summary>
	/// Set on every PauseButtonPressed call and read at frame end: it lets the toggle run over any
	/// popup and forces the result to Pause rather than Continue.
	/// </summary>
	private static bool overridePopups = false;
	/// <summary>
	/// Set only by OnClick, so calls from code send no analytics; it is cleared only after the
	/// Continue branch.
	/// </summary>
	private static bool didClick;
	
	void OnPress(bool wentDown) {
		if(wentDown) BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
	}
	
	void OnClick() {
		didClick = true;
		PauseButtonPressed();
	}
	
	public static void PauseButtonPressed(bool o = false) {
		overridePopups = o;
		// The toggle does not happen here; it runs when SoftPauseScript raises EndOfFrameEvent.
		SoftPauseScript.instance.EndOfFrameEvent += PressPauseButton;
	}
	
	static void PressPauseButton(GameObject e) {
		if(!ScreenManager.instance.isChangingScreens && ScreenManager.instance.currentLevelIndex == Constants.instance.GAME_SCREEN_INDEX){
			//Show pause screen if there is no other popup on screen, or if the pause screen is already showing (as is, when alternate resume textButton is pressed)
			if(overridePopups || PopupManager.instance.currentPopup == Enums.PopupType.None || PopupManager.instance.currentPopup == Enums.PopupType.Pause) {
				
				// The speed is recorded only when time is not already frozen, so a second press
				// does not overwrite it with zero. It is stored relative to gameTimeScale:
				// timeScale 1.5 with gameTimeScale 1.5 stores 1.
				if(Time.timeScale != 0) {
					GameManager.instance.currentTimeScale = Time.timeScale / GameManager.instance.gameTimeScale;
					GameManager.instance.wasSoftPaused = SoftPauseScript.softPaused;
				}
				
				
				Time.timeScale = 0f;
				SoftPauseScript.softPaused = true;
				// If the pause popup is already showing and no override is set, the popup becomes
				// Continue; in every other case it becomes Pause.
				PopupManager.instance.currentPopup = PopupManager.instance.currentPopup == Enums.PopupType.Pause && !overridePopups ? Enums.PopupType.Continue : Enums.PopupType.Pause;
				RemoveLeaderboardsButton();
				
				if(PopupManager.instance.currentPopup == Enums.PopupType.Pause) {
					//We paused, SAVE DATA!
					SaveDataManager.instance.Save();
					System.GC.Collect();
					
					if(didClick) AnalyticsManager.instance.SendGamePausedEvent();
				}
				else {
					if(didClick) AnalyticsManager.instance.SendGameResumedEvent();
					didClick = false;
				}
				return;
			}
		}
		// Reached whenever the toggle is skipped, and logs the three values that gate it.
		Debug.Log("changing screens = " + ScreenManager.instance.isChangingScreens + ", levelIndex = " + ScreenManager.instance.currentLevelIndex + ", current popup = " + PopupManager.instance.currentPopup);
	}
	
	/// <summary>
	/// Hides the leaderboards button and moves the other pause popup buttons to fixed local y
	/// values (168, 55, -62, then -156 for music and sound) to close the gap. Each child is found
	/// by name, so renaming one in the popup makes Find return null here.
	/// </summary>
	static void RemoveLeaderboardsButton() {
		Transform pause = PopupCollection.instance.pausePopup.transform;
		pause.Find("leaderboards button").gameObject.SetActive(false);
		
		Transform home = pause.Find("home button");
		home.localPosition = new Vector3(home.localPosition.x, 168, home.localPosition.z);
		
		Transform achievements = pause.Find("achievements button");
		achievements.localPosition = new Vector3(achievements.localPosition.x, 55, achievements.localPosition.z);
		
		Transform restart = pause.Find("restart button");
		restart.localPosition = new Vector3(restart.localPosition.x, -62, restart.localPosition.z);
		
		Transform music = pause.Find("music button");
		music.localPosition = new Vector3(music.localPosition.x, -156, music.localPosition.z);
		
		Transform sound = pause.Find("sound button");
		sound.localPosition = new Vector3(sound.localPosition.x, -156, sound.localPosition.z);
	}
}
