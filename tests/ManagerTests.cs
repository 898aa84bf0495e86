/*
 * These tests check three managers, each starting from the title screen. The event manager hands a
 * queued event to the listeners for its name on the next frame, once, and not after the listener
 * is detached. The save-data manager keeps after a reload only what was saved. A game-object pool
 * hands back an unspawned instance before making a new one.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ManagerTests
{
	class TestEvent : IEvent
	{
		public string GetName() { return "TestEvent"; }
		/// <summary>
		/// The 7 returned here is the value the first test expects to find in heard.
		/// </summary>
		public object GetData() { return 7; }
	}

	[Fact]
	public void QueuedEventsReachTheirListenersOnTheNextFrameUntilDetached()
	{
		Game.ToTitleScreen();
		List<object> heard = new List<object>();
		EventManager.EventHandler handler = delegate(IEvent e) { heard.Add(e.GetData()); return true; };
		EventManager.instance.AddListener(this, "TestEvent", handler);
		// A listener under another name shows that a TestEvent reaches only its own name's
		// handlers: "other" never appears in heard.
		EventManager.instance.AddListener(this, "OtherEvent", delegate(IEvent e) { heard.Add("other"); return true; });

		EventManager.instance.QueueEvent(new TestEvent());
		Assert.Empty(heard);
		Engine.Frame();
		Assert.Equal(new object[] { 7 }, heard.ToArray());
		Engine.Frame();
		// The event was delivered once, so a second frame adds nothing.
		Assert.Single(heard);

		// Detaching passes the same owner, name and handler variable that were added.
		EventManager.instance.DetachListener(this, "TestEvent", handler);
		EventManager.instance.QueueEvent(new TestEvent());
		Engine.Frame();
		Assert.Single(heard);
	}

	[Fact]
	public void SavedDataOutlivesARestartAndUnsavedDataDoesNot()
	{
		Game.ToTitleScreen();
		SaveDataManager.instance.SetInt("gold", 120);
		SaveDataManager.instance.SetEnumType<Enums.BossType>("boss", Enums.BossType.Jinx);
		OptionsManager.musicEnabled = false;
		SaveDataManager.instance.Save();
		// This is set after Save, so the reload must drop it.
		SaveDataManager.instance.SetBool("unsaved", true);

		PlayerPrefs.Reload();
		SaveDataManager.instance.LoadSaveData(true, true);
		Assert.Equal(120, SaveDataManager.instance.GetInt("gold", 0));
		Assert.Equal(Enums.BossType.Jinx, SaveDataManager.instance.GetEnumType<Enums.BossType>("boss", Enums.BossType.None));
		Assert.False(SaveDataManager.instance.GetBool("unsaved", false));
		Assert.False(OptionsManager.musicEnabled);
		Assert.True(OptionsManager.soundsEnabled);
	}

	[Fact]
	public void APoolSpawnsItsUnspawnedInstancesAgain()
	{
		Game.ToTitleScreen();
		GameObject prefab = Engine.BuildAsset(delegate { return new GameObject("poro"); });
		prefab.transform.localScale = new Vector3(2f, 2f, 1f);
		// The prefab's 2,2,1 scale shows that clones copy it and that the three-argument Spawn
		// replaces it.
		GameObjectPool pool = new GameObjectPool(prefab, PrefabManager.instance.transform);

		GameObject first = pool.Spawn(new Vector3(1f, 2f, 0f));
		Assert.Equal("poro(Clone)", first.name);
		Assert.Equal(new Vector3(2f, 2f, 1f), first.transform.localScale);
		pool.Unspawn(first);
		Assert.False(first.activeSelf);

		GameObject second = pool.Spawn(new Vector3(3f, 0f, 0f), Quaternion.identity, Vector3.one);
		Assert.Same(first, second);
		Assert.True(second.activeInHierarchy);
		Assert.Equal(new Vector3(3f, 0f, 0f), second.transform.position);
		Assert.Equal(Vector3.one, second.transform.localScale);

		// Second is still spawned, so the pool must make a new instance.
		GameObject third = pool.Spawn();
		Assert.NotSame(second, third);
		pool.UnspawnAll();
		Assert.False(second.activeSelf);
		Assert.False(third.activeSelf);
	}
}
