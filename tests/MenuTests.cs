using UnityEngine;
using Xunit;

//	The menus from the program's start: the title screen's options with the language choice, the intro comic,
//	the debug panel, and the setup screen, where gold buys champions and items and the advance button starts the game.
public class MenuTests
{
	//	The active object at the path, whose first name is that of an active object anywhere; null if none.
	static GameObject Get(string path)
	{
		// The path splits into at most two parts, the first name and the rest. GameObject.Find
		// matches only active objects.
		string[] names = path.Split(new char[] { '/' }, 2);
		GameObject first = GameObject.Find(names[0]);
		if (first == null || names.Length == 1)
		{
			return first;
		}
		// Transform.Find also finds inactive children, hence the activeInHierarchy check.
		Transform found = first.transform.Find(names[1]);
		return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
	}

	static string Text(string path)
	{
		// A path with no active object makes this throw, which fails the test.
		return Get(path).GetComponent<UILabel>().text;
	}

	//	Infinite mode is locked on a new save; the debug panel, there from the preloader on, unlocks it before the
	//	title screen sets its button up. Its champion windows come a few frames after the screen.
	static void ToSetupScreen()
	{
		Game.Start();
		// The frame brings the debug panel, present from the preloader, before the title screen
		// reads the unlock.
		Engine.Frame();
		Game.Click("unlock infinite mode toggle");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.TITLE_SCREEN_INDEX); }, 20f));
		Game.Click("infinite mode button");
		// The wait is for one champion window by name, not just for the screen.
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.SETUP_SCREEN_INDEX) && GameObject.Find("piltoverblitz") != null; }, 5f));
		// The condition never holds, so this simply runs 0.2 seconds of frames for the remaining
		// windows.
		Game.RunUntil(delegate { return false; }, 0.2f);
	}

	[Fact]
	public void OptionsChangeTheLanguageOfTheTextsAndGoBack()
	{
		Game.ToTitleScreen();
		try
		{
			Game.Click("options button");
			Assert.Equal("Language", Text("options popup/language button/text"));
			Game.Click("language button");
			Game.Click("chinese button");

			Assert.Equal("Chinese", Localization.language);
			Assert.Equal("语言", Text("options popup/language button/text"));
			Assert.Equal("开始游戏", Text("Title Panel/play button/text"));
			// Choosing a language closes the language popup.
			Assert.Null(GameObject.Find("select language popup"));

			Game.Click("back button");
			Assert.Equal(Enums.PopupType.None, PopupManager.instance.currentPopup);
			Assert.Null(GameObject.Find("options popup"));
		}
		finally
		{
			// The language is reset so later tests read English texts.
			Localization.language = "English";
		}
	}

	//	The language chosen is saved: the program, started again, shows the Chinese splash after the first and the
	//	title in Chinese.
	[Fact]
	public void TheChosenLanguageIsKeptWhenTheProgramStartsAgain()
	{
		Game.ToTitleScreen();
		Game.Click("options button");
		Game.Click("language button");
		Game.Click("chinese button");
		// Without this save, Restart's reload would drop the chosen language.
		PlayerPrefs.Save();
		Game.Restart();
		// Panel 1 is the Chinese splash, and it must come within 3 seconds of the start.
		Assert.True(Game.RunUntil(delegate { return GameObject.Find("Splashscreens").GetComponent<SplashScreenTransitionBehavior>().splashScreenPanels[1].enabled; }, 3f));
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.TITLE_SCREEN_INDEX); }, 20f));
		Assert.Equal("开始游戏", Text("Title Panel/play button/text"));
	}

	//	As NGUI's UICamera, clicks reach only a button whose collider is on: the options' intro comic button is disabled,
	//	its collider off, until the comic has been seen.
	[Fact]
	public void TheIntroComicButtonTakesNoClicksUntilTheComicIsSeen()
	{
		Game.ToTitleScreen();
		Game.Click("options button");
		// Clickable is used here because Click would fail the test on a button without an active
		// collider.
		Assert.False(Game.Clickable("intro comic button"));
		Game.Click("back button");
		// The first run shows the comic, so the comic counts as seen.
		Game.ToFirstRun();
		PlayerPrefs.Save();
		Game.Restart();
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.TITLE_SCREEN_INDEX); }, 20f));
		Game.Click("options button");
		Game.Click("intro comic button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.INTRO_COMIC_SCREEN_INDEX); }, 5f));
	}

	[Fact]
	public void IntroComicPanelAndSkipButtonEachShowTheNextPanel()
	{
		Game.ToTitleScreen();
		Game.Click("play button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.INTRO_COMIC_SCREEN_INDEX); }, 5f));
		UISprite panel = Get("Intro Comic/panel").GetComponent<UISprite>();
		Assert.Equal("comic-intro-1", panel.spriteName);

		Game.Click("panel");
		Assert.Equal("comic-intro-2", panel.spriteName);
		// The skip button also moves one panel on, just as a click on the panel does.
		Game.Click("skip button");
		Assert.Equal("comic-intro-3", panel.spriteName);
	}

	[Fact]
	public void DebugPanelTogglesSwitchTheDebugData()
	{
		Game.ToTitleScreen();
		Game.Click("skip to boss toggle");
		Game.Click("unlock levels toggle");
		Assert.True(DebugData.SkipToBoss);
		Assert.True(DebugData.AreLevelsUnlocked);
		Assert.Equal("Skip to Boss: On", Text("skip to boss toggle/label"));
		Assert.Equal("Unlocked", Text("unlock levels toggle/label"));

		// A second click turns each toggle back off.
		Game.Click("skip to boss toggle");
		Game.Click("unlock levels toggle");
		Assert.False(DebugData.SkipToBoss);
		Assert.False(DebugData.AreLevelsUnlocked);
		Assert.Equal("Skip to Boss: Off", Text("skip to boss toggle/label"));
	}

	[Fact]
	public void GoldBuysAChampionAndAnItemAndTooLittleIsRefused()
	{
		ToSetupScreen();
		try
		{
			int piltover = (int)Enums.PlayableChampions.PiltoverBlitz;
			Game.Click("piltoverblitz");
			Assert.Equal("1,500", Text("select champion popup/purchase unit/price/text"));
			Game.Click("buy button");
			Assert.Equal("You do not have enough gold.", Text("confirm message popup/text"));
			// With no gold the price of 1,500 is refused, and neither the gold nor the purchase
			// changes.
			Assert.Equal(0, CurrencyManager.instance.totalGold);
			Assert.False(ChampionManager.instance.hasPurchasedChampion[piltover]);
			Game.Click("OK button");

			// G gives gold: 100,000 here.
			Input.PressKey(KeyCode.G);
			Engine.Frame();
			Assert.Equal(100000, CurrencyManager.instance.totalGold);

			Game.Click("piltoverblitz");
			Game.Click("buy button");
			Game.Click("yes button");
			Assert.Equal("Purchase complete!", Text("confirm message popup/text"));
			// The price is taken off: 100,000 - 1,500 = 98,500.
			Assert.Equal(98500, CurrencyManager.instance.totalGold);
			Assert.True(ChampionManager.instance.hasPurchasedChampion[piltover]);
			// A purchased champion also becomes the current one.
			Assert.Equal(Enums.PlayableChampions.PiltoverBlitz, ChampionManager.instance.currentChampion);
			Assert.Equal("98,500", Text("current gold/label"));
			Game.Click("OK button");

			Game.Click("boots of mobility");
			Game.Click("buy button");
			Game.Click("yes button");
			// The boots take 500 more: 98,500 - 500 = 98,000.
			Assert.Equal(98000, CurrencyManager.instance.totalGold);
			Assert.True(UpgradeManager.instance.hasPurchasedUpgrade[(int)Enums.UpgradeNames.BootsOfMobility]);
			Assert.Equal(Enums.UpgradeNames.BootsOfMobility, UpgradeManager.instance.upgradeOne);
		}
		finally
		{
			// The unlock from the debug panel is undone so later tests start locked.
			DebugData.IsInfiniteModeUnlocked = false;
		}
	}

	//	A champion not unlocked yet offers no purchase, whatever the gold.
	[Fact]
	public void ALockedChampionShowsItsConditionAndNoPrice()
	{
		ToSetupScreen();
		try
		{
			// The gold is given first, so the missing price cannot come from a lack of gold.
			Input.PressKey(KeyCode.G);
			Engine.Frame();
			Game.Click("thresh");
			Assert.NotNull(Get("select champion popup/unlock unit"));
			Assert.Null(Get("select champion popup/purchase unit"));
			Assert.Equal("Complete Story Mode to unlock Thresh.", Text("unlock unit/condition"));
			Assert.Null(GameObject.Find("buy button"));
		}
		finally
		{
			DebugData.IsInfiniteModeUnlocked = false;
		}
	}

	[Fact]
	public void AdvanceButtonStartsTheGameScreen()
	{
		ToSetupScreen();
		try
		{
			Assert.Equal("Go!", Text("advance button/text"));
			Game.Click("advance button");
			Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
		}
		finally
		{
			DebugData.IsInfiniteModeUnlocked = false;
		}
	}

	[Fact]
	public void OnceTheTutorialIsSeenTheChampionsButtonTakesThePlaceOfPlayAndLeadsToTheSetupScreen()
	{
		Game.ToTitleScreen();
		Assert.NotNull(GameObject.Find("play button"));
		Assert.Null(GameObject.Find("champions button"));
		TutorialSequenceBehavior.instance.hasSeenTutorial = true;
		// Without the save, Restart's reload would lose the seen tutorial.
		SaveDataManager.instance.Save();

		Game.Restart();
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.TITLE_SCREEN_INDEX); }, 20f));
		Assert.Null(GameObject.Find("play button"));
		Game.Click("champions button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.SETUP_SCREEN_INDEX); }, 5f));
		// The champions button reaches the setup screen for the story, not for infinite mode.
		Assert.False(StartingGameInfoManager.isInfiniteMode);
	}
}
