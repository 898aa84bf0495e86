using UnityEngine;

//	The achievements window, a popup over the title screen and the pause popup; and the leaderboards window.
public static partial class Levels
{
	static void BuildAchievementsPopup(PopupCollection popups, Transform camera)
	{
		popups.achievementsPopup = Popup("achievements popup", camera);
		Transform window = popups.achievementsPopup.transform;

		SetAchievementTotalsTextBehavior totals = SceneBuilder.Label("totals", window, "").gameObject.AddComponent<SetAchievementTotalsTextBehavior>();
		totals.incompleteColor = Color.white;
		totals.completeColor = Color.yellow;

		UIScrollBar scrollBar = SceneBuilder.Make<UIScrollBar>("scroll bar", window);
		UIScrollView scrollView = SceneBuilder.Make("scroll view", window, typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
		scrollView.movement = UIScrollView.Movement.Vertical;
		scrollView.verticalScrollBar = scrollBar;

		GameObject grid = SceneBuilder.Make("grid", scrollView.transform, typeof(UIWidget), typeof(UIGrid));
		grid.GetComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
		grid.GetComponent<UIGrid>().cellHeight = 120f;
		PopulateAchievementWindowGridBehavior populate = grid.AddComponent<PopulateAchievementWindowGridBehavior>();
		populate.achievementWindowPrefab = AchievementWindow;
		populate.completeColor = Color.yellow;

		//	Closing empties the grid (its On Click list in the Inspector), so the next opening lists the achievements anew.
		GameObject close = SceneBuilder.Button("close button", window, typeof(ConfirmMessageSecondaryPopupOKButtonBehavior));
		close.GetComponent<UIButton>().onClick.Add(new EventDelegate(populate, "UnpopulateGrid"));

		BuildLeaderboardsPopup(popups, camera);
	}

	//	One achievement in the window's grid: its icon, title, description with progress, and the mark of one newly done.
	static GameObject AchievementWindow
	{
		get
		{
			return PrefabLibrary.Asset("achievementWindow", delegate
			{
				GameObject item = SceneBuilder.Make("achievementWindow", null, typeof(UIWidget));
				SceneBuilder.Make<UISprite>("icon", item.transform);
				SceneBuilder.Label("title", item.transform, "");
				SceneBuilder.Label("description", item.transform, "");
				SceneBuilder.Make<UISprite>("shop alert", item.transform).gameObject.SetActive(false);
				return item;
			});
		}
	}

	//	Opened by the leaderboards button once Story Mode has been beaten: global and friends panels, one shown at a time.
	static void BuildLeaderboardsPopup(PopupCollection popups, Transform camera)
	{
		popups.leaderboardsPopup = Popup("leaderboards popup", camera);
		Transform window = popups.leaderboardsPopup.transform;
		LeaderboardScreenWindowManager manager = window.gameObject.AddComponent<LeaderboardScreenWindowManager>();

		//	Each button calls the window's ClickGlobal or ClickFriends, as its On Click list in the Inspector.
		Transform buttons = SceneBuilder.Make("type buttons", window).transform;
		string[] types = { "global", "friends" };
		string[] methods = { "ClickGlobal", "ClickFriends" };
		for (int i = 0; i < types.Length; i++)
		{
			GameObject button = SceneBuilder.Button(types[i] + " button", buttons, typeof(UIImageButton));
			button.GetComponent<UIButton>().onClick.Add(new EventDelegate(manager, methods[i]));
			SceneBuilder.Make(types[i] + " panel", window, typeof(UIPanel));
		}

		SceneBuilder.Make<UIScrollBar>("scroll bar", SceneBuilder.Make("scroll bar area", window).transform);
		SceneBuilder.Button("close button", window, typeof(ConfirmMessageSecondaryPopupOKButtonBehavior));
	}
}
