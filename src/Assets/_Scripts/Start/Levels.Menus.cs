using UnityEngine;

//	The menus' scenes: the title screen, the setup screen and the intro comic, and the popups over them.
public static partial class Levels
{
	static void BuildMenuPopups(PopupCollection popups, Transform camera)
	{
		popups.legalPopup = Popup("legal popup", camera);
		SceneBuilder.Button("OK button", popups.legalPopup.transform, typeof(ConfirmMessageSecondaryPopupOKButtonBehavior));
	}

	static void BuildTitleScreen()
	{
		MainCamera();
		Transform title = SceneBuilder.Make("Title Panel", null, typeof(UIPanel)).transform;

		Transform background = SceneBuilder.Make<TitleScreenBackgroundBehavior>("background", title).transform;
		string[] layers = { "grass", "clouds" };
		foreach (string layer in layers)
		{
			for (int i = 1; i <= 3; i++)
			{
				TweenPosition tween = SceneBuilder.Make<TweenPosition>(layer + " " + i, background);
				tween.transform.localPosition = new Vector3((i - 1) * 1136f, 0f, 0f);
				tween.duration = 20f;
			}
		}

		SceneBuilder.Button("options button", title, typeof(TitleScreenOptionsButtonBehavior));
		SceneBuilder.Button("legal button", title, typeof(TitleScreenLegalButtonBehavior));
		SceneBuilder.Button("achievements button", title, typeof(AchievementsButtonBehavior));
		SceneBuilder.Button("champions button", title, typeof(ChampionsButtonBehavior));
		SceneBuilder.Button("debug button", title, typeof(TitleScreenDebugButtonBehavior));
	}
	static void BuildSetupScreen()
	{
		MainCamera();
	}

	static void BuildIntroComic()
	{
		MainCamera();
	}
}
