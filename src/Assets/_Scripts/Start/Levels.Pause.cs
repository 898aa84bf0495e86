using UnityEngine;

//	The popups of a paused run: the pause popup, and the countdown that resumes play.
public static partial class Levels
{
	static void BuildPausePopups(PopupCollection popups, Transform camera)
	{
		//	The pause popup: resume (pressing pause again, as P does, goes to the countdown), home to the title screen, the
		//	achievements, restart, music and sound on or off, laid out by PauseButtonBehavior (which hides leaderboards);
		//	the slider that slows the game, applied when play resumes.
		popups.pausePopup = Popup("pause popup", camera);
		Transform pause = popups.pausePopup.transform;
		SceneBuilder.Button("resume button", pause, typeof(PauseButtonBehavior));
		SceneBuilder.Button("leaderboards button", pause);
		ChangeScreenButton("home button", pause, Constants.instance.TITLE_SCREEN_INDEX);
		SceneBuilder.Button("achievements button", pause, typeof(AchievementsButtonBehavior));
		ChangeScreenButton("restart button", pause, Constants.instance.GAME_SCREEN_INDEX);
		SceneBuilder.Button("music button", pause, typeof(SoundOptionButtonBehavior)).GetComponent<SoundOptionButtonBehavior>().isMusic = true;
		SceneBuilder.Button("sound button", pause, typeof(SoundOptionButtonBehavior));
		SceneBuilder.Make("slow down slider", pause, typeof(UISlider), typeof(SlowDownSliderBehavior));

		//	3, 2, 1 a second each, each number shrinking in and fading; then "Go!" for half a second, and play goes on.
		popups.resumeCountdownPopup = Popup("resume countdown popup", camera);
		ResumeCountdownBehavior countdown = SceneBuilder.Make("countdown", popups.resumeCountdownPopup.transform,
			typeof(UILabel), typeof(TweenScale), typeof(TweenAlpha), typeof(ResumeCountdownBehavior)).GetComponent<ResumeCountdownBehavior>();
		countdown.GetComponent<TweenScale>().enabled = false;
		countdown.GetComponent<TweenAlpha>().enabled = false;
		countdown.timeToCountdown = 3f;
		countdown.timeToSayGo = 0.5f;
		countdown.timeFactor = 1f;
		countdown.countdownScaleStart = 1.5f;
		countdown.countdownScaleEnd = 1f;
		countdown.countdownAlphaStart = 1f;
		countdown.countdownAlphaEnd = 0.25f;
		countdown.goScaleStart = 1f;
		countdown.goScaleEnd = 1.5f;
		countdown.goAlphaStart = 1f;
		countdown.goAlphaEnd = 0f;
	}

	static GameObject ChangeScreenButton(string name, Transform parent, int levelIndex)
	{
		GameObject button = SceneBuilder.Button(name, parent, typeof(UISprite), typeof(ChangeScreenButtonBehavior));
		button.GetComponent<ChangeScreenButtonBehavior>().levelIndex = levelIndex;
		return button;
	}
}
