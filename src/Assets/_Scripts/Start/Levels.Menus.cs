/*
 * Builds the menu scenes and their popups in code, with SceneBuilder making each object and NGUI
 * components doing the layout and clicks. BuildMenuPopups fills fields of the PopupCollection it
 * is given, and LocalizedLabel puts the localised "text" label on most buttons. BuildSetupScreen
 * makes the champion wrapper and the items holder first and only then calls BuildSetupPopups with
 * them, because the popups' buttons call scripts on those two objects. BuildSetupPopups takes its
 * popup collection from PopupCollection.instance instead of a parameter, so that instance must be
 * set before the setup screen is built.
 */
using UnityEngine;

//	The menus' scenes: the title screen, the setup screen and the intro comic, and the popups over them.
public static partial class Levels
{
	/// <summary>
	/// Every popup here comes from Popup, so it starts inactive with its children already in place;
	/// storing it in a field of popups is how other scripts reach it later.
	/// </summary>
	static void BuildMenuPopups(PopupCollection popups, Transform camera)
	{
		popups.legalPopup = Popup("legal popup", camera);
		// The legal popup uses the same OK behaviour as the confirm message popup, but it has no
		// text label of its own.
		SceneBuilder.Button("OK button", popups.legalPopup.transform, typeof(ConfirmMessageSecondaryPopupOKButtonBehavior));

		//	The options: the language, the intro comic again, resetting the save data, and back.
		popups.optionsPopup = Popup("options popup", camera);
		Transform options = popups.optionsPopup.transform;
		LocalizedLabel("title", options, "options title");
		// SceneBuilder.Button returns the button's GameObject, so each localised "text" label
		// becomes its child; the key chooses which string it shows.
		LocalizedLabel("text", SceneBuilder.Button("language button", options, typeof(SelectLanguageButtonBehavior)).transform, "options language");
		LocalizedLabel("text", SceneBuilder.Button("intro comic button", options, typeof(TitleScreenIntroComicButtonBehavior)).transform, "options intro comic");
		LocalizedLabel("text", SceneBuilder.Button("reset data button", options, typeof(ResetDataButtonBehavior)).transform, "options reset data");
		LocalizedLabel("text", SceneBuilder.Button("back button", options, typeof(CloseOptionsPaneOnClickBehavior)).transform, "options back");

		//	The languages of the language file, each named in its own language.
		popups.selectLanguagePopup = Popup("select language popup", camera);
		// Each language's label is plain text and not localised, so every name stays in its own
		// script whatever language is current.
		LanguageButton("english button", popups.selectLanguagePopup.transform, "English", "English");
		LanguageButton("chinese button", popups.selectLanguagePopup.transform, "Chinese", "中文");

		//	Asks before a purchase on the setup screen.
		popups.progressWarningSecondaryPopup = Popup("progress warning popup", camera);
		// As with the confirm dialogue popup, the buttons behaviour sits on the popup itself and
		// the yes and no behaviours sit on its two child buttons; here the texts are localised.
		popups.progressWarningSecondaryPopup.AddComponent<ProgressWarningPopupButtonsBehavior>();
		LocalizedLabel("text", popups.progressWarningSecondaryPopup.transform, "purchase warning");
		LocalizedLabel("text", SceneBuilder.Button("yes button", popups.progressWarningSecondaryPopup.transform, typeof(ProgressWarningPopupYesButtonBehavior)).transform, "yes button");
		LocalizedLabel("text", SceneBuilder.Button("no button", popups.progressWarningSecondaryPopup.transform, typeof(ProgressWarningPopupNoButtonBehavior)).transform, "no button");
	}

	//	A label that shows the text of its key in the current language.
	static UILabel LocalizedLabel(string name, Transform parent, string key)
	{
		// The label starts empty, and the localise behaviour fills it from a keys array that holds
		// this one key.
		UILabel label = SceneBuilder.Label(name, parent, "");
		label.gameObject.AddComponent<LocalizeBasedOnParameterBehavior>().keys = new string[] { key };
		return label;
	}

	static void LanguageButton(string name, Transform parent, string language, string text)
	{
		// The behaviour type is passed to SceneBuilder.Button and then fetched back to set its
		// language; the options popup's language button gets the same behaviour but keeps its
		// default language.
		GameObject button = SceneBuilder.Button(name, parent, typeof(SelectLanguageButtonBehavior));
		button.GetComponent<SelectLanguageButtonBehavior>().language = language;
		SceneBuilder.Label("text", button.transform, text);
	}

	//	A button whose click calls a method of the screen's scripts, as NGUI's On Click list in the Inspector.
	static GameObject ButtonCalling(string name, Transform parent, MonoBehaviour target, string method)
	{
		// GetComponent<UIButton> would return null, and Add would throw, if SceneBuilder.Button
		// made no UIButton. EventDelegate finds the method by its name string, so renaming the
		// target method breaks the click only at run time.
		GameObject button = SceneBuilder.Button(name, parent);
		button.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		return button;
	}

	static void BuildTitleScreen()
	{
		MainCamera();
		// A null parent puts the panel at the scene root.
		Transform title = SceneBuilder.Make("Title Panel", null, typeof(UIPanel), typeof(PopulateTitleScreenAssetsBehavior)).transform;

		Transform background = SceneBuilder.Make<TitleScreenBackgroundBehavior>("background", title).transform;
		string[] layers = { "grass", "clouds" };
		foreach (string layer in layers)
		{
			// Three copies of each layer are placed side by side, 1136 apart. For i = 1, 2 and 3
			// this gives x = 0, 1136 and 2272, and the objects are named "grass 1" to "clouds 3".
			for (int i = 1; i <= 3; i++)
			{
				TweenPosition tween = SceneBuilder.Make<TweenPosition>(layer + " " + i, background);
				tween.transform.localPosition = new Vector3((i - 1) * 1136f, 0f, 0f);
				// Only the duration is set, and from and to stay at their defaults.
				tween.duration = 20f;
			}
		}

		LocalizedLabel("text", SceneBuilder.Button("play button", title, typeof(TitleScreenInitialPlayButtonBehavior)).transform, "titlescreen play");
		LocalizedLabel("text", SceneBuilder.Button("infinite mode button", title, typeof(UISprite), typeof(TitleScreenInfiniteModeButtonBehavior)).transform, "titlescreen infinite");
		SceneBuilder.Button("leaderboards button", title, typeof(UISprite), typeof(LeaderboardsButtonBehavior));
		SceneBuilder.Button("options button", title, typeof(TitleScreenOptionsButtonBehavior));
		SceneBuilder.Button("legal button", title, typeof(TitleScreenLegalButtonBehavior));
		SceneBuilder.Button("achievements button", title, typeof(AchievementsButtonBehavior));
		LocalizedLabel("text", SceneBuilder.Button("champions button", title, typeof(ChampionsButtonBehavior)).transform, "titlescreen play");
		SceneBuilder.Button("debug button", title, typeof(TitleScreenDebugButtonBehavior));
	}

	//	The setup screen: the champion windows and the items ("character unit"), or the maps ("map unit"), between the
	//	gold and title above and the chosen champion and items and the advance button below; with its own popups.
	static void BuildSetupScreen()
	{
		MainCamera();
		Transform setup = SceneBuilder.Make("Setup Panel", null, typeof(UIPanel)).transform;

		Transform topBar = SceneBuilder.Make("top bar", setup).transform;
		SceneBuilder.Label("label", SceneBuilder.Make("current gold", topBar).transform, "").gameObject.AddComponent<SetTotalGoldTextBehavior>();
		UILabel title = SceneBuilder.Label("setup", topBar, "");
		// The label gets two keys instead of LocalizedLabel's one, so the same title can show
		// either the champions heading or the maps heading.
		title.gameObject.AddComponent<LocalizeBasedOnParameterBehavior>().keys = new string[] { "setupscreen champions", "setupscreen maps" };
		SceneBuilder.Button("options button", topBar, typeof(TitleScreenOptionsButtonBehavior));

		Transform characterUnit = SceneBuilder.Make("character unit", setup).transform;
		Transform scrollView = SceneBuilder.Make("scroll view", characterUnit, typeof(UIPanel), typeof(UIScrollView)).transform;
		GameObject wrapper = SceneBuilder.Make("wrapper", scrollView, typeof(UIWrapContent), typeof(UICenterOnChild),
			typeof(SetupScreenMoveCharacterWindowsBehavior), typeof(SetupScreenSetUpChampionButtonsBehavior));
		wrapper.GetComponent<UIWrapContent>().enabled = false;
		SetupScreenResizeChampionWindowsBehavior windows = wrapper.AddComponent<SetupScreenResizeChampionWindowsBehavior>();
		windows.blitzWindow = PrefabLibrary.BlitzSetupWindow;
		windows.threshWindow = PrefabLibrary.ThreshSetupWindow;
		windows.nautilusWindow = PrefabLibrary.NautilusSetupWindow;
		windows.urfWindow = PrefabLibrary.UrfSetupWindow;

		// The two buttons share a behaviour type and differ only in position (−500 and +500) and
		// in moveRight, which is set only on the right button.
		GameObject left = SceneBuilder.Button("left button", characterUnit, typeof(UISprite), typeof(SetupScreenScrollCharacterWindowButtonBehavior));
		left.transform.localPosition = new Vector3(-500f, 0f, 0f);
		GameObject right = SceneBuilder.Button("right button", characterUnit, typeof(UISprite), typeof(SetupScreenScrollCharacterWindowButtonBehavior));
		right.transform.localPosition = new Vector3(500f, 0f, 0f);
		right.GetComponent<SetupScreenScrollCharacterWindowButtonBehavior>().moveRight = true;

		Transform items = SceneBuilder.Make("items", characterUnit).transform;
		// The five upgrades each become a button named by its string, with icon, highlight and
		// coin sprites as children.
		string[] upgrades = { "boots of mobility", "void staff", "rune of tenacity", "guardian angel", "needlessly long reach" };
		foreach (string upgrade in upgrades)
		{
			GameObject button = SceneBuilder.Button(upgrade, items);
			SceneBuilder.Make<UISprite>("icon", button.transform);
			SceneBuilder.Make<UISprite>("highlight", button.transform);
			SceneBuilder.Make<UISprite>("coin", button.transform);
			button.AddComponent<SetupScreenItemButtonBehavior>();
		}

		GameObject mapUnit = SceneBuilder.Make("map unit", setup);
		// One map button is made per name in Enums.BackgroundAreas, so adding an enum value adds a
		// button.
		string[] areas = System.Enum.GetNames(typeof(Enums.BackgroundAreas));
		foreach (string area in areas)
		{
			GameObject button = SceneBuilder.Button(area, mapUnit.transform);
			SceneBuilder.Make<UISprite>("portrait", button.transform);
			SceneBuilder.Label("text", button.transform, "");
			SceneBuilder.Make<UISprite>("frame", button.transform);
			button.AddComponent<SetupScreenSetUpMapButtonBehavior>();
		}
		mapUnit.AddComponent<SetupScreenSetMapButtonsBehavior>();
		// The map unit starts hidden, so the screen opens on the character unit.
		mapUnit.SetActive(false);

		//	The bottom bar's windows open what they show; their behaviours wake for that only when clicked.
		Transform bottomBar = SceneBuilder.Make("bottom bar", setup).transform;
		GameObject character = SceneBuilder.Button("character window", bottomBar, typeof(SetChampionIconBehavior), typeof(SetupScreenBottomBarCharacterButtonBehavior));
		SceneBuilder.Make<UISprite>("icon", character.transform);
		character.GetComponent<SetupScreenBottomBarCharacterButtonBehavior>().enabled = false;
		for (int i = 1; i <= 2; i++)
		{
			GameObject item = SceneBuilder.Button("item " + i + " window", bottomBar, typeof(SetUpgradeIconBehavior), typeof(SetupScreenBottomBarItemButtonBehavior));
			SceneBuilder.Make<UISprite>("icon", item.transform);
			// Only the second item window (i == 2) is marked as upgrade two.
			item.GetComponent<SetupScreenBottomBarItemButtonBehavior>().isUpgradeTwo = i == 2;
			item.GetComponent<SetupScreenBottomBarItemButtonBehavior>().enabled = false;
		}
		SceneBuilder.Label("text", SceneBuilder.Button("advance button", bottomBar, typeof(SetupScreenBottomButtonBehavior)).transform, "");

		SceneBuilder.Label("text", SceneBuilder.Make("item callout", setup).transform, "");

		// This call must come after the wrapper and items exist, because the popups' buttons call
		// the champion script on the wrapper and the item script added to items.
		BuildSetupPopups(wrapper.GetComponent<SetupScreenSetUpChampionButtonsBehavior>(), items);
		// The window manager is added last, after every child of the setup panel exists.
		setup.gameObject.AddComponent<SetupScreenWindowManager>();
	}

	//	The setup screen's popups, whose buttons call its champion and item scripts: buying a champion, buying or
	//	equipping an item, and choosing the item slot to put it in.
	static void BuildSetupPopups(SetupScreenSetUpChampionButtonsBehavior champions, Transform items)
	{
		// The setup popups hang from their own root panel, not from the UI Root camera that
		// BuildUIRoot uses.
		Transform root = SceneBuilder.Make("Setup Popups", null, typeof(UIPanel)).transform;
		// The item script is added here rather than in BuildSetupScreen, and the buy, equip and
		// slot buttons below all call it.
		SetupScreenSetUpItemButtonsBehavior itemButtons = items.gameObject.AddComponent<SetupScreenSetUpItemButtonsBehavior>();
		PopupCollection popups = PopupCollection.instance;

		popups.selectChampionPopup = Popup("select champion popup", root);
		Transform champion = popups.selectChampionPopup.transform;
		SceneBuilder.Label("name", champion, "");
		SceneBuilder.Make<UISprite>("icon", champion);
		Transform purchase = SceneBuilder.Make("purchase unit", champion).transform;
		SceneBuilder.Label("text", SceneBuilder.Make("price", purchase).transform, "");
		// The buy button calls BuyButtonPressed on the champion script.
		LocalizedLabel("text", ButtonCalling("buy button", purchase, champions, "BuyButtonPressed").transform, "buy button");
		SceneBuilder.Label("condition", SceneBuilder.Make("unlock unit", champion).transform, "");

		popups.selectItemPopup = Popup("select item popup", root);
		Transform item = popups.selectItemPopup.transform;
		SceneBuilder.Label("name", item, "");
		SceneBuilder.Make<UISprite>("icon", item);
		SceneBuilder.Label("description", item, "");
		// The purchase variable is reused for the item popup's own purchase unit.
		purchase = SceneBuilder.Make("purchase unit", item).transform;
		SceneBuilder.Label("text", SceneBuilder.Make("price", purchase).transform, "");
		LocalizedLabel("text", ButtonCalling("buy button", purchase, itemButtons, "BuyButtonPressed").transform, "buy button");
		Transform equip = SceneBuilder.Make("equip unit", item).transform;
		// The equip label is plain and starts empty, not localised.
		SceneBuilder.Label("text", ButtonCalling("equip button", equip, itemButtons, "EquipButtonPressed").transform, "");
		SceneBuilder.Make("none unit", item);

		popups.upgradeSelectionPopup = Popup("upgrade selection popup", root);
		Transform selection = popups.upgradeSelectionPopup.transform;
		// Each slot button calls the overwrite method for its slot and shows the current upgrade
		// icon through SetUpgradeIconBehavior.
		GameObject slotOne = ButtonCalling("item 1 window", selection, itemButtons, "OverwriteUpgradeOne");
		slotOne.AddComponent<SetUpgradeIconBehavior>();
		SceneBuilder.Make<UISprite>("icon", slotOne.transform);
		GameObject slotTwo = ButtonCalling("item 2 window", selection, itemButtons, "OverwriteUpgradeTwo");
		slotTwo.AddComponent<SetUpgradeIconBehavior>();
		SceneBuilder.Make<UISprite>("icon", slotTwo.transform);
	}

	//	The intro comic: its panel, which advances when clicked, and the skip button, which does the same.
	static void BuildIntroComic()
	{
		MainCamera();
		Transform comic = SceneBuilder.Make("Intro Comic", null, typeof(UIPanel), typeof(IntroComicBehavior)).transform;
		// The panel and the skip button carry the same click behaviour.
		SceneBuilder.Button("panel", comic, typeof(UISprite), typeof(IntroComicButtonBehavior));
		SceneBuilder.Button("skip button", comic, typeof(IntroComicButtonBehavior));
	}
}
