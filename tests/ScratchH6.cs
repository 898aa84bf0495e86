using System;
using System.Collections.Generic;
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
	static void StartRunIn(Enums.BackgroundAreas area)
	{
		Game.ToTitleScreen();
		Click("play button");
		Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.INTRO_COMIC_SCREEN_INDEX && !ScreenManager.instance.isChangingScreens; }, 5f);
		StartingGameInfoManager.startingBackground = area;
		StartingGameInfoManager.startingNextBoss = (Enums.BossType)((int)area + 1);
		for (int i = 0; i < 6; i++) Click("panel");
		Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f);
		TutorialSequenceBehavior.instance.hasSeenTutorial = true;
		StartingGameInfoManager.shouldDisplayTutorialAgain = false;
		Game.RunUntil(delegate { return IntroSequencePoroBehavior.instance.enabled; }, 10f);
	}
	string Name(GameObject g)
	{
		IAmPoroBehavior p = g.GetComponent<IAmPoroBehavior>();
		return p != null ? p.poroType.ToString() : g.name.Replace("(Clone)", "");
	}
	string Lanes()
	{
		string s = "";
		for (int i = 1; i <= 5; i++)
		{
			s += " L" + i + "[";
			foreach (GameObject g in LaneManager.instance.spawns[i].laneContents)
			{
				s += Name(g) + string.Format("@{0:0.00} ", g.transform.position.x - ChampionManager.instance.playerTransform.position.x);
			}
			s += "]";
		}
		return s;
	}
	List<string> events = new List<string>();
	bool Log(IEvent e) { events.Add(e.GetName()); return true; }
	static Transform Player { get { return ChampionManager.instance.playerTransform; } }
	int PlayerLane() { return LaneManager.instance.ClosestLaneIndexToObject(Player); }
	KeyCode held = KeyCode.None;
	int spaceWait;
	void Bot()
	{
		GameObject best = null; int bestLane = -1; float bestX = 99f;
		for (int i = 1; i <= 5; i++)
		{
			foreach (GameObject g in LaneManager.instance.spawns[i].laneContents)
			{
				float dx = g.transform.position.x - Player.position.x;
				RunAwayFromPlayerBehavior r = g.GetComponent<RunAwayFromPlayerBehavior>();
				if (dx > 0.15f && dx < bestX && r != null && !r.matchCamera && g.layer == 8)
				{
					best = g; bestLane = i; bestX = dx;
				}
			}
		}
		KeyCode want = KeyCode.None;
		if (best != null && bestLane != PlayerLane()) want = bestLane < PlayerLane() ? KeyCode.UpArrow : KeyCode.DownArrow;
		if (want != held)
		{
			if (held != KeyCode.None) Input.ReleaseKey(held);
			if (want != KeyCode.None) Input.HoldKey(want);
			held = want;
		}
		if (spaceWait > 0) spaceWait--;
		if (best != null && bestLane == PlayerLane() && bestX < 0.9f && spaceWait == 0)
		{
			Input.PressKey(KeyCode.Space);
			spaceWait = 40;
		}
	}
	[Theory]
	[InlineData("Piltover")]
	[InlineData("Zaun")]
	[InlineData("TwistedTreeline")]
	[InlineData("Shurima")]
	public void Explore(string area)
	{
		StartRunIn((Enums.BackgroundAreas)Enum.Parse(typeof(Enums.BackgroundAreas), area));
		string[] names = { "ArmorBumpedOffEvent", "IceBumpedOffEvent", "IceRemovedEvent", "PoroTeleportedEvent", "AngelPoroCaughtEvent", "GhostPoroCaughtInGhostFormEvent", "PirateGoldCollectedEvent", "PlayerHitFireEvent", "PlayerHitPoisonEvent", "PlayerPunchedBarrierEvent", "PlayerFrozenEvent", "PowerupBumpedEvent", "PowerupLostEvent", "MinionPunchedEvent", "MultipleMinionsPunchedEvent", "CaughtFlungPoroInAirEvent", "PoroCaughtEvent", "PoroBumpedEvent", "BossDefeatedEvent" };
		foreach (string n in names) EventManager.instance.AddListener(this, n, Log);
		for (int s = 0; s < 45; s++)
		{
			o.WriteLine(s + " lives=" + HealthManager.instance.lives + " gold=" + CurrencyManager.instance.currentGold + " caught=" + PoroManager.instance.numPorosCaught + " rows=" + LaneManager.instance.numRowsCleared + " stun=" + ChampionManager.instance.player.GetComponent<StunnedBehavior>().enabled + " slow=" + ChampionManager.instance.player.GetComponent<SlowPlayerBehavior>().enabled + " sp=" + SoftPauseScript.softPaused + " ts=" + Time.timeScale + " wave=" + ChampionManager.instance.player.transform.Find("powerup wave").GetComponent<MoveWaveAlongScreenBehavior>().enabled + "/" + ChampionManager.instance.player.transform.Find("powerup wave").GetComponent<ActivatePowerupBehavior>().enabled + " punch=" + PlayerAnimationController.instance.isPunching + " ev=" + string.Join(",", events.ToArray()) + Lanes());
			events.Clear();
			for (int f = 0; f < 60; f++) { Bot(); Engine.Frame(); if (HealthManager.instance.lives < 3) HealthManager.instance.lives = 3; }
		}
	}
}
