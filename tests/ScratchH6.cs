using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchH6
{
	ITestOutputHelper o;
	public ScratchH6(ITestOutputHelper o) { this.o = o; }
	static void Click(string name)
	{
		GameObject button = GameObject.Find(name);
		button.SendMessage("OnPress", true);
		button.SendMessage("OnPress", false);
		button.SendMessage("OnClick");
		Engine.Frame();
	}
	[Fact]
	public void Tut()
	{
		Game.ToTitleScreen();
		Click("play button");
		Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.INTRO_COMIC_SCREEN_INDEX && !ScreenManager.instance.isChangingScreens; }, 5f);
		for (int i = 0; i < 6; i++) Click("panel");
		Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f);
		for (int s = 0; s < 60; s++)
		{
			TutorialSequenceBehavior t = TutorialSequenceBehavior.instance;
			o.WriteLine(s + " lvl=" + Application.loadedLevel + " intro=" + (IntroSequenceBehavior.instance == null ? "null" : IntroSequenceBehavior.instance.enabled.ToString()) + ": en=" + t.enabled + " moved=" + t.hasMoved + " bumps=" + t.numBumps + " grabs=" + t.numGrabs + " left=" + t.hasShownLeft + " mid=" + t.hasShownMiddle + " right=" + t.hasShownRight + " end=" + t.hasShownEnd + " lives=" + (HealthManager.instance == null ? -1 : HealthManager.instance.lives));
			if (s == 8) { Input.HoldKey(KeyCode.UpArrow); Engine.RunFrames(18); Input.ReleaseKey(KeyCode.UpArrow); }
			if (s > 20) { Input.PressKey(KeyCode.Space); }
			Engine.RunFrames(60);
		}
	}
}
