using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ScratchG
{
	ITestOutputHelper o; public ScratchG(ITestOutputHelper o){this.o=o;}
	static void Click(string name) { GameObject b = GameObject.Find(name); b.SendMessage("OnPress", true); b.SendMessage("OnPress", false); b.SendMessage("OnClick"); Engine.Frame(); }
	[Fact]
	public void Run()
	{
		Game.ToTitleScreen();
		Click("play button");
		Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.INTRO_COMIC_SCREEN_INDEX && !ScreenManager.instance.isChangingScreens; }, 5f);
		for (int i = 0; i < 6; i++) Click("panel");
		Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f);
		TutorialSequenceBehavior.instance.hasSeenTutorial = true;
		StartingGameInfoManager.shouldDisplayTutorialAgain = false;
		int caught = 0, bumped = 0;
		EventManager.instance.AddListener(this, "PoroCaughtEvent", delegate(IEvent e) { caught++; return true; });
		EventManager.instance.AddListener(this, "PoroBumpedEvent", delegate(IEvent e) { bumped++; o.WriteLine("bump " + ((PoroBumpedEvent)e).type + " ids " + string.Join(",", ((PoroBumpedEvent)e).IDs)); return true; });
		string lastCard = "";
		for (int f = 0; f < 60 * 120 && PopupManager.instance.currentPopup != Enums.PopupType.GameOver; f++)
		{
			Engine.Frame();
			string t = GameObject.Find("notification complete card").transform.Find("title").GetComponent<UILabel>().text;
			if (t != lastCard) { o.WriteLine(f + " card " + t); lastCard = t; }
		}
		o.WriteLine("caught " + caught + " bumped " + bumped + " rows stat " + StatisticsManager.numRowsBumped + " popup " + PopupManager.instance.currentPopup + " t " + Time.time);
		foreach (BPRAchievement a in AchievementsManager.achievements) if (a.completed || a.getProgressString() != "") o.WriteLine(a.title + " " + a.completed + " " + a.getProgressString());
	}
}
