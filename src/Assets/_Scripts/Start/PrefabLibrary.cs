using UnityEngine;
using System.Collections.Generic;

//	The project's start: what each prefab would hold, in its plainest working form (no art).
//	Prefabs are built once, as assets that never wake; Instantiate and the pools of PrefabManager clone them.
public static partial class PrefabLibrary
{
	//	The pools PrefabManager makes before the title screen.
	public static readonly string[] PreloadedNames = new string[0];

	//	A boss's prefabs, by the name of its bundle.
	private static Dictionary<string, string[]> bundles = new Dictionary<string, string[]>();
	private static Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

	public static string[] NamesInBundle(string bundle)
	{
		string[] names;
		return bundles.TryGetValue(bundle, out names) ? names : new string[0];
	}

	public static GameObject Asset(string name, System.Func<GameObject> build)
	{
		GameObject prefab;
		if (!built.TryGetValue(name, out prefab))
		{
			prefab = Engine.BuildAsset(build);
			prefab.name = name;
			built[name] = prefab;
		}
		return prefab;
	}

	//	The prefab PrefabManager pools under the given name, or null when there is none.
	public static GameObject Build(string name)
	{
		GameObject prefab = BuildMenuPrefab(name);
		if (prefab == null)
		{
			prefab = BuildGamePrefab(name);
		}
		if (prefab == null)
		{
			prefab = BuildPoroPrefab(name);
		}
		if (prefab == null)
		{
			prefab = BuildChampionPrefab(name);
		}
		if (prefab == null)
		{
			prefab = BuildBossPrefab(name);
		}
		return prefab;
	}

	public static GameObject UniversalManagers
	{
		get
		{
			return Asset("UniversalManagers", delegate
			{
				GameObject managers = SceneBuilder.Make("UniversalManagers", null,
					typeof(SoftPauseScript), typeof(EventManager), typeof(PrefabManager), typeof(BPRSoundManager),
					typeof(SaveDataManager), typeof(ScreenManager), typeof(AnalyticsManager), typeof(PopupManager), typeof(NotificationsManager),
					typeof(ChampionManager), typeof(UpgradeManager), typeof(CurrencyManager), typeof(AddGoldOnKeyPressScript),
					typeof(TutorialSequenceBehavior));
				//	Each step of the tutorial stays at least 1.5 s; its end 2 s, then "Ready?" 1 s and "Go!" half a second.
				TutorialSequenceBehavior tutorial = managers.GetComponent<TutorialSequenceBehavior>();
				tutorial.minimumTutorialTime = 1.5f;
				tutorial.timeAfterTutorialToStart = 0.5f;
				tutorial.timeToDisplayEnd = 2f;
				tutorial.timeToDisplayReady = 1f;
				tutorial.timeToDisplayGo = 0.5f;
				return managers;
			});
		}
	}

	public static GameObject NotificationCard
	{
		get
		{
			return Asset("NotificationCard", delegate
			{
				GameObject panel = SceneBuilder.Make("NotificationCard", null, typeof(UIPanel));
				GameObject card = SceneBuilder.Make("notification complete card", panel.transform, typeof(TweenPosition), typeof(NotificationCardTweenBehavior));
				card.GetComponent<TweenPosition>().from = new Vector3(0f, 400f, 0f);
				card.GetComponent<TweenPosition>().to = new Vector3(0f, 250f, 0f);
				card.GetComponent<TweenPosition>().enabled = false;
				card.transform.localPosition = new Vector3(0f, 400f, 0f);
				NotificationCardTweenBehavior tween = card.GetComponent<NotificationCardTweenBehavior>();
				tween.timeToDelay = 2f;
				tween.forwardDuration = 0.5f;
				tween.reverseDuration = 0.5f;
				tween.enabled = false;
				SceneBuilder.Make<UISprite>("icon", card.transform);
				SceneBuilder.Label("title", card.transform, "");
				SceneBuilder.Label("description", card.transform, "");
				return panel;
			});
		}
	}

	//	The debug panel over every screen: its switches and buttons call DebugPanelBehavior (NGUI's On Value Change and
	//	On Click lists in the Inspector).
	public static GameObject DebugPanel
	{
		get
		{
			return Asset("DebugPanel", delegate
			{
				GameObject panel = SceneBuilder.Make("DebugPanel", null, typeof(UIPanel));
				DebugPanelBehavior debug = SceneBuilder.Make<DebugPanelBehavior>("debug panel", panel.transform);
				debug.SkipToBossToggle = DebugToggle("skip to boss toggle", debug, "OnSkipToBossToggleChange", "Skip to Boss: Off");
				debug.UnlockInfiniteModeToggle = DebugToggle("unlock infinite mode toggle", debug, "OnUnlockInfiniteModeToggleChange", "Infinite Mode: Locked");
				debug.UnlockLevelsToggle = DebugToggle("unlock levels toggle", debug, "OnUnlockLevelsToggleChange", "Locked");
				debug.UnlockChampsToggle = DebugToggle("unlock champs toggle", debug, "OnUnlockChampsToggleChange", "Locked");
				debug.UnlockItemsToggle = DebugToggle("unlock items toggle", debug, "OnUnlockItemsToggleChange", "Locked");
				DebugButton("complete achievements button", debug, "OnCompleteAllAchievementsClick", "Complete All Achievements");
				DebugButton("debug reset data button", debug, "OnResetDataClick", "Reset Data");
				return panel;
			});
		}
	}

	public static GameObject TransitionPanel
	{
		get { return Asset("TransitionPanel", delegate { return SceneBuilder.Make("TransitionPanel", null, typeof(UIPanel), typeof(TransitionManager)); }); }
	}
}
