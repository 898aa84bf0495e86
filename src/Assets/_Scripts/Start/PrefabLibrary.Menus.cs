using UnityEngine;

//	The menu prefabs that PrefabManager pools, each by its name, and those the menus' scenes clone.
public static partial class PrefabLibrary
{
	static GameObject BuildMenuPrefab(string name)
	{
		switch (name)
		{
		}
		return null;
	}

	//	The setup screen's champion windows, one per base champion, with a button for each of its skins.
	public static GameObject BlitzSetupWindow
	{
		get { return SetupWindow("blitz setup window", "blitzSetupWindow", new string[] { "blitzcrank", "piltoverblitz", "definitelynotblitz", "goalkeeperblitz", "rustyblitz", "arcadeblitz" }); }
	}

	public static GameObject ThreshSetupWindow
	{
		get { return SetupWindow("thresh setup window", "threshSetupWindow", new string[] { "thresh", "deepterrorthresh" }); }
	}

	public static GameObject NautilusSetupWindow
	{
		get { return SetupWindow("nautilus setup window", "nautilusSetupWindow", new string[] { "nautilus", "astronautilus" }); }
	}

	public static GameObject UrfSetupWindow
	{
		get { return SetupWindow("urf setup window", "urfSetupWindow", new string[] { "urf" }); }
	}

	static GameObject SetupWindow(string name, string tag, string[] champions)
	{
		return Asset(name, delegate
		{
			GameObject window = SceneBuilder.Make(name, null, typeof(UIWidget));
			window.tag = tag;
			SceneBuilder.Label("name", window.transform, "");
			foreach (string champion in champions)
			{
				GameObject button = SceneBuilder.Button(champion, window.transform, typeof(UISprite));
				SceneBuilder.Make<UISprite>("highlight", button.transform);
				SceneBuilder.Make<UISprite>("perfect banner", button.transform);
				button.AddComponent<SetupScreenChampionButtonBehavior>();
			}
			return window;
		});
	}

	//	A switch of the debug panel: a click flips it, and its change calls the panel's method, which writes its label.
	static UIToggle DebugToggle(string name, DebugPanelBehavior debug, string method, string text)
	{
		UIToggle toggle = SceneBuilder.Make(name, debug.transform, typeof(BoxCollider), typeof(UIToggle)).GetComponent<UIToggle>();
		toggle.onChange.Add(new EventDelegate(debug, method));
		SceneBuilder.Label("label", toggle.transform, text);
		return toggle;
	}

	static void DebugButton(string name, DebugPanelBehavior debug, string method, string text)
	{
		GameObject button = SceneBuilder.Button(name, debug.transform);
		button.GetComponent<UIButton>().onClick.Add(new EventDelegate(debug, method));
		SceneBuilder.Label("label", button.transform, text);
	}
}
