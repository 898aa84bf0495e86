using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	Pausing a run, from the program's start: P (or the pause button) stops everything and shows the pause popup;
//	pausing again counts down 3, 2, 1, "Go!" before play goes on; the application going to the background pauses and
//	saves; the slow-down slider's speed is applied when play resumes.
public class PauseTests
{
	static void Press(KeyCode key)
	{
		Input.PressKey(key);
		// A pressed key is read during the frame that follows.
		Engine.Frame();
	}

	//	The title's play button, the intro comic, then the game screen with the tutorial marked seen; returns once the
	//	lanes let their poros go.
	static void StartRun()
	{
		Game.ToTitleScreen();
		Game.ToFirstRun();
		Assert.True(Game.RunUntil(delegate { return IntroSequencePoroBehavior.instance.enabled; }, 10f));
		// Sixty more frames let the run move, so a pause has something to stop.
		Engine.RunFrames(60);
	}

	//	Where Blitzcrank, the camera, Baron Nashor and every poro in the lanes are.
	static List<Vector3> Positions()
	{
		List<Vector3> positions = new List<Vector3>();
		positions.Add(ChampionManager.instance.playerTransform.position);
		positions.Add(Camera.main.transform.position);
		positions.Add(GameManager.instance.baronNashor.transform.position);
		foreach (SpawnManager spawn in LaneManager.instance.spawns)
		{
			foreach (GameObject obj in spawn.laneContents)
			{
				positions.Add(obj.transform.position);
			}
		}
		return positions;
	}

	static string Countdown()
	{
		return GameObject.Find("UI Root/Camera/resume countdown popup/countdown").GetComponent<UILabel>().text;
	}

	static bool Resumed()
	{
		return PopupManager.instance.currentPopup == Enums.PopupType.None;
	}

	[Fact]
	public void PPausesTheRunAndPausingAgainCountsDownBeforePlayGoesOn()
	{
		StartRun();
		Press(KeyCode.P);
		// The popup shows a frame after the key is read.
		Engine.Frame();
		Assert.Equal(Enums.PopupType.Pause, PopupManager.instance.currentPopup);
		Assert.NotNull(GameObject.Find("UI Root/Camera/pause popup/resume button"));
		Assert.Null(GameObject.Find("UI Root/Camera/pause popup/leaderboards button"));

		List<Vector3> paused = Positions();
		float time = Time.time;
		// In 180 paused frames nothing may move, and Time.time must not advance.
		Engine.RunFrames(180);
		Assert.Equal(paused, Positions());
		Assert.Equal(time, Time.time);

		//	The pause button, pressed again, starts the countdown; the run stays still through it.
		Game.Click("pause button");
		Engine.Frame();
		Assert.Null(GameObject.Find("UI Root/Camera/pause popup"));
		Assert.Equal("3", Countdown());
		// Each count must come within 1.5 seconds of the one before.
		Assert.True(Game.RunUntil(delegate { return Countdown() == "2"; }, 1.5f));
		Assert.True(Game.RunUntil(delegate { return Countdown() == "1"; }, 1.5f));
		Assert.True(Game.RunUntil(delegate { return Countdown() == "Go!"; }, 1.5f));
		// Through the countdown the run is still held.
		Assert.Equal(paused, Positions());
		Assert.True(Game.RunUntil(Resumed, 1f));
		Assert.Null(GameObject.Find("UI Root/Camera/resume countdown popup"));

		Engine.RunFrames(30);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(SoftPauseScript.softPaused);
		Assert.True(Time.time > time);
		// Entry 1 is the camera, which moves again once play has resumed.
		Assert.NotEqual(paused[1], Positions()[1]);
	}

	//	Losing the focus pauses and saves what was not yet saved; a pause from the background during the countdown
	//	goes back to the pause popup instead of resuming.
	[Fact]
	public void GoingToTheBackgroundPausesAndSavesAndStopsAResumingCountdown()
	{
		StartRun();
		// This value is set but not saved. Only the save made on losing focus can bring it through
		// the reload.
		SaveDataManager.instance.SetInt("unsavedBeforePause", 7);
		Engine.SendToAll("OnApplicationFocus", false);
		Engine.Frame();
		Assert.Equal(Enums.PopupType.Pause, PopupManager.instance.currentPopup);
		Assert.Equal(0f, Time.timeScale);
		PlayerPrefs.Reload();
		Assert.Equal(7, PlayerPrefs.GetInt("unsavedBeforePause", 0));

		Press(KeyCode.P);
		Engine.RunFrames(30);
		// After 30 frames the countdown is still at "3", so the pause below comes during it.
		Assert.Equal("3", Countdown());
		Engine.SendToAll("OnApplicationPause", true);
		Engine.Frame();
		Assert.Equal(Enums.PopupType.Pause, PopupManager.instance.currentPopup);
		// In 300 frames the stopped countdown never resumes play.
		Engine.RunFrames(300);
		Assert.Equal(Enums.PopupType.Pause, PopupManager.instance.currentPopup);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(SoftPauseScript.softPaused);
	}

	//	The slider sets the game's speed while paused; play resumes at that speed, and at the same speed after every
	//	later pause.
	[Fact]
	public void TheSlowDownSliderSetsTheSpeedPlayResumesAtAndKeeps()
	{
		StartRun();
		// The slider is moved only in the first pause. The later two pauses check that the speed
		// is kept.
		for (int i = 0; i < 3; i++)
		{
			Press(KeyCode.P);
			Engine.Frame();
			if (i == 0)
			{
				//	As NGUI's On Value Change would, once the slider is dragged to half.
				GameObject slider = GameObject.Find("UI Root/Camera/pause popup/slow down slider");
				slider.GetComponent<UISlider>().value = 0.5f;
				// Setting value alone sends no change here, so the message On Value Change would
				// send is sent by hand.
				slider.SendMessage("UpdateValue");
			}
			Press(KeyCode.P);
			// Five seconds covers the whole countdown.
			Assert.True(Game.RunUntil(Resumed, 5f));
			Assert.Equal(0.5f, Time.timeScale);
		}
	}

	static void Pause()
	{
		Press(KeyCode.P);
		Engine.Frame();
		Assert.Equal(Enums.PopupType.Pause, PopupManager.instance.currentPopup);
	}

	static bool SomethingFallsToItsLane()
	{
		foreach (FallToLaneBehavior fall in Object.FindObjectsOfType<FallToLaneBehavior>())
		{
			if (fall.isActiveAndEnabled)
			{
				return true;
			}
		}
		return false;
	}

	//	Restart loads the game screen again on the same map, no longer paused, and the run starts over, though something
	//	still fell to its lane (the old level's teardown logs no exception); home leads to the title screen, from where
	//	the champions button (play, once the tutorial is seen) leads to a run again.
	[Fact]
	public void RestartStartsTheRunOverAndHomeGoesToTheTitleScreen()
	{
		StartRun();
		// Play goes on until some FallToLaneBehavior is active, so the restart happens while
		// something is falling.
		Assert.True(Game.RunUntil(delegate { BossRun.Play(); return SomethingFallsToItsLane(); }, 60f));
		BossRun.Hold(KeyCode.None);
		Pause();
		// Exceptions are collected only while the restart runs.
		List<string> exceptions = new List<string>();
		Application.LogCallback listen = delegate(string message, string stack, LogType type)
		{
			if (type == LogType.Exception)
			{
				exceptions.Add(message);
			}
		};
		Application.logMessageReceived += listen;
		try
		{
			Game.Click("restart button");
			Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.GAME_SCREEN_INDEX); }, 5f));
		}
		finally
		{
			Application.logMessageReceived -= listen;
		}
		Assert.Empty(exceptions);
		// The game screen was loaded from itself.
		Assert.Equal(Constants.instance.GAME_SCREEN_INDEX, ScreenManager.instance.previousLevelIndex);
		Assert.Equal(Enums.PopupType.None, PopupManager.instance.currentPopup);
		Assert.False(SoftPauseScript.softPaused);
		Assert.Equal(StartingGameInfoManager.startingBackground, BackgroundManager.instance.currentBackground);
		Assert.True(Game.RunUntil(delegate { return IntroSequencePoroBehavior.instance.enabled; }, 10f));

		Pause();
		Game.Click("home button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.TITLE_SCREEN_INDEX); }, 5f));
		// Going home leaves time running at normal speed.
		Assert.Equal(1f, Time.timeScale);
		Assert.False(SoftPauseScript.softPaused);
		// ToFirstRun marked the tutorial seen, so the champions button replaces play.
		Game.Click("champions button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.SETUP_SCREEN_INDEX); }, 5f));
	}

	//	The music button mutes the music that plays, and the sound button stops the sounds; both are saved, still off
	//	when the program starts again; clicked again, the music plays on at its volume.
	[Fact]
	public void MusicAndSoundButtonsSwitchTheOptionsAndTheSaveKeepsThem()
	{
		StartRun();
		BPRSoundManager sounds = BPRSoundManager.instance;
		//	The game's music, as it plays after a boss's defeat.
		sounds.PlayGameMusic(true, 0f, false);
		AudioSource music = null;
		foreach (AudioSource source in sounds.GetComponents<AudioSource>())
		{
			if (source.clip.name == Constants.instance.GAME_MUSIC)
			{
				music = source;
			}
		}
		Pause();
		Game.Click("music button");
		Game.Click("sound button");
		Assert.Equal(0f, music.volume);
		// Sounds already playing are stopped, so the check below sees only the next click's sound.
		sounds.StopAllSFX();
		Game.Click("music button");
		// With sounds off, the click plays no sound.
		Assert.False(sounds.SoundIsPlaying(Constants.instance.MENU_BUTTON_CLICK_SOUND));
		Assert.Equal(sounds.musicVolume, music.volume);
		// The third click leaves the music off for the restart.
		Game.Click("music button");

		// No PlayerPrefs.Save is made before the restart, so the buttons themselves must have
		// saved both options.
		Game.Restart();
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.TITLE_SCREEN_INDEX); }, 20f));
		Assert.False(OptionsManager.musicEnabled);
		Assert.False(OptionsManager.soundsEnabled);
		Assert.Equal(0f, BPRSoundManager.instance.ProperMusicVolume());
	}
}
