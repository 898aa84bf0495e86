/*
 * Turns a level index into that level's scene objects by comparing it with the screen indices in
 * Constants and calling the matching builder; an index that matches none builds nothing. Each
 * builder begins with MainCamera. Only the preloader builds the UI root, which holds the
 * PopupCollection and all the popups made by the menu, game, pause and achievements builders of
 * this partial class.
 */
using UnityEngine;

//	The project's start: each level's scene, as Unity would load it, in its plainest working form (no art).
//	The host hands Build to the engine, which calls it with the index of each level it loads.
public static partial class Levels
{
	public static void Build(int level)
	{
		// Constants.instance must already exist when Build is called.
		if (level == Constants.instance.PRELOADER_SCREEN_INDEX)
		{
			BuildPreloader();
		}
		else if (level == Constants.instance.TITLE_SCREEN_INDEX)
		{
			BuildTitleScreen();
		}
		else if (level == Constants.instance.SETUP_SCREEN_INDEX)
		{
			BuildSetupScreen();
		}
		else if (level == Constants.instance.INTRO_COMIC_SCREEN_INDEX)
		{
			BuildIntroComic();
		}
		else if (level == Constants.instance.GAME_SCREEN_INDEX)
		{
			BuildGameScreen();
		}
	}

	public static void MainCamera()
	{
		// The "MainCamera" tag is what lets Camera.main find this camera.
		GameObject camera = SceneBuilder.Make("Main Camera", null, typeof(Camera));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -10f);
	}

	//	The UI that every screen keeps (PopupCollection keeps it): the popups over the screens.
	static void BuildUIRoot()
	{
		// The hierarchy is UI Root, then Camera, then Popups, and every popup is a child of the
		// camera.
		Transform camera = SceneBuilder.Make("Camera", SceneBuilder.Make("UI Root", null).transform, typeof(Camera)).transform;
		PopupCollection popups = SceneBuilder.Make<PopupCollection>("Popups", camera);

		popups.confirmMessagePopup = Popup("confirm message popup", camera);
		SceneBuilder.Label("text", popups.confirmMessagePopup.transform, "");
		SceneBuilder.Button("OK button", popups.confirmMessagePopup.transform, typeof(ConfirmMessageSecondaryPopupOKButtonBehavior));

		popups.confirmDialoguePopup = Popup("confirm dialogue popup", camera);
		popups.confirmDialoguePopup.AddComponent<ProgressWarningPopupButtonsBehavior>();
		SceneBuilder.Label("text", popups.confirmDialoguePopup.transform, "");
		SceneBuilder.Button("yes button", popups.confirmDialoguePopup.transform, typeof(ProgressWarningPopupYesButtonBehavior));
		SceneBuilder.Button("no button", popups.confirmDialoguePopup.transform, typeof(ProgressWarningPopupNoButtonBehavior));

		// Each builder fills different fields of the same collection.
		BuildMenuPopups(popups, camera);
		BuildGamePopups(popups, camera);
		BuildPausePopups(popups, camera);
		BuildAchievementsPopup(popups, camera);
	}

	//	A popup starts hidden: PopupManager shows it.
	public static GameObject Popup(string name, Transform parent)
	{
		GameObject popup = SceneBuilder.Make(name, parent, typeof(UIPanel));
		// The popup is made active only when it is shown.
		popup.SetActive(false);
		return popup;
	}

	static void BuildPreloader()
	{
		MainCamera();
		BuildUIRoot();

		SplashScreenTransitionBehavior splash = SceneBuilder.Make<SplashScreenTransitionBehavior>("Splashscreens", null);
		// Two splash panels are made, and the second is named for zh_CN.
		splash.splashScreenPanels = new UIPanel[]
		{
			SceneBuilder.Make<UIPanel>("splashscreen", splash.transform),
			SceneBuilder.Make<UIPanel>("splashscreen zh_CN", splash.transform)
		};

		GameObject preloader = SceneBuilder.Make("Preloader", null);
		FadeInOrOutSpriteBehavior riotLogo = SceneBuilder.Make("riot logo", preloader.transform, typeof(tk2dSprite), typeof(FadeInOrOutSpriteBehavior)).GetComponent<FadeInOrOutSpriteBehavior>();
		// The logo's alpha follows a straight line from 0 at time 0 to 1 at time 1.
		riotLogo.alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		riotLogo.enabled = false;

		PreloaderLogoAnimationsBehavior logos = preloader.AddComponent<PreloaderLogoAnimationsBehavior>();
		logos.timeToDelayRiotFadeIn = 0.25f;
		logos.timeToFadeRiotIn = 0.5f;
		logos.timeToStayOnRiot = 1f;
		logos.timeToFadeRiotOut = 0.5f;
		logos.timeToWaitToChangeScreens = 0.25f;
		// The logo timings add up to 0.25 + 0.5 + 1 + 0.5 + 0.25 = 2.5 seconds.
		logos.enabled = false;

		preloader.AddComponent<ExpansionFileManager>().enabled = false;
		preloader.AddComponent<PreloaderCheckToLoadGameBehavior>().enabled = false;

		// This script stays enabled and holds the prefabs it creates from.
		CreateUniversalManagersScript create = preloader.AddComponent<CreateUniversalManagersScript>();
		create.universalManagersPrefab = PrefabLibrary.UniversalManagers;
		create.notificationCardPrefab = PrefabLibrary.NotificationCard;
		create.debugPanelPrefab = PrefabLibrary.DebugPanel;
		create.transitionPanelPrefab = PrefabLibrary.TransitionPanel;
	}
}
