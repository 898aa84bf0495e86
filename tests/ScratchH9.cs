using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchH9
{
	ITestOutputHelper output;
	public ScratchH9(ITestOutputHelper output) { this.output = output; }

	static void Click(string name)
	{
		GameObject button = GameObject.Find(name);
		Assert.NotNull(button);
		button.SendMessage("OnPress", true);
		button.SendMessage("OnPress", false);
		button.SendMessage("OnClick");
		Engine.Frame();
	}

	static System.Collections.Generic.List<string> trace = new System.Collections.Generic.List<string>();
	static int traceLives = -1;
	void Trace()
	{
		Transform pl = ChampionManager.instance.playerTransform;
		string l = "   tr t=" + Time.time.ToString("0.00") + " " + lastDecision + " pl=" + LaneManager.instance.ClosestLaneIndexToObject(pl) + " y=" + pl.position.y.ToString("0.000") + " stun=" + pl.GetComponent<StunnedBehavior>().enabled + " move=" + ControlsManager.PlayerCanMove(true) + ":";
		for (int lane = 1; lane <= 5; lane++)
		{
			l += " [" + lane + ":";
			foreach (GameObject p in LaneManager.instance.spawns[lane].laneContents) l += " " + (p.transform.position.x - pl.position.x).ToString("0.00") + (p.GetComponent<PoroCollisionBehavior>() != null && p.GetComponent<PoroCollisionBehavior>().hasStartedSqueeze ? "S" : "");
			l += "]";
		}
		trace.Add(l);
		if (trace.Count > 150) trace.RemoveAt(0);
		if (traceLives >= 0 && HealthManager.instance.lives < traceLives)
		{
			output.WriteLine("   LIFE LOST");
			foreach (string t in trace) if (trace.IndexOf(t) % 4 == 0) output.WriteLine(t);
		}
		traceLives = HealthManager.instance.lives;
	}

	static string F(object o, string f) { return " " + f + "=" + o.GetType().GetField(f, System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance).GetValue(o); }

	static bool OnLevel(int level)
	{
		return Application.loadedLevel == level && !ScreenManager.instance.isChangingScreens;
	}

	public static void ToBoss(string area)
	{
		Game.ToTitleScreen();
		Click("skip to boss toggle");
		Click("unlock levels toggle");
		Click("play button");
		Assert.True(Game.RunUntil(delegate { return OnLevel(Constants.instance.INTRO_COMIC_SCREEN_INDEX); }, 5f));
		for (int i = 0; i < 6; i++)
		{
			Click("panel");
		}
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
		TutorialSequenceBehavior.instance.hasSeenTutorial = true;
		StartingGameInfoManager.shouldDisplayTutorialAgain = false;
		Input.HoldKey(KeyCode.UpArrow);
		Assert.True(Game.RunUntil(delegate { return PopupManager.instance.currentPopup == Enums.PopupType.GameOver; }, 60f));
		Input.ReleaseKey(KeyCode.UpArrow);
		Click("shop button");
		Assert.True(Game.RunUntil(delegate { return OnLevel(Constants.instance.SETUP_SCREEN_INDEX); }, 5f));
		if (Environment.GetEnvironmentVariable("H9ITEMS") != null)
		{
			Input.PressKey(KeyCode.G);
			Engine.Frame();
			foreach (string item in new string[] { "guardian angel", "boots of mobility" })
			{
				Click(item);
				Click("buy button");
				Click("yes button");
				if (GameObject.Find("OK button") != null) Click("OK button");
			}
			Console.WriteLine("ITEMS " + UpgradeManager.instance.upgradeOne + " " + UpgradeManager.instance.upgradeTwo);
		}
		Click("advance button");
		Click(area);
		Click("advance button");
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
	}


	//	One frame of play: keep out of the way of attacks, bump the poro about to pass, grab the boss when it is in
	//	reach, else grab a poro when no other is close.
	static System.Collections.Generic.Dictionary<GameObject, float> lastDx = new System.Collections.Generic.Dictionary<GameObject, float>();
	static float pressTime = -1f;
	static int bumpLane = -1;
	static float pressDx;
	static string pressWhat;
	public static string lastDecision = "";
	static float Urg = float.Parse(Environment.GetEnvironmentVariable("H9URG") ?? "0.3");
	static float MaxDx = float.Parse(Environment.GetEnvironmentVariable("H9MAXDX") ?? "1.1");
	static float MinionLock = float.Parse(Environment.GetEnvironmentVariable("H9MLOCK") ?? "2");
	static bool NoRisk = Environment.GetEnvironmentVariable("H9NORISK") != null;
	static float LockTime = float.Parse(Environment.GetEnvironmentVariable("H9LOCK") ?? "1.3");

	//	One frame of play: bump the poro that would otherwise get past, keep out of the attacks' way, grab the boss
	//	when it is in reach and no poro would pass meanwhile, else grab a poro when there is time, else wait in the
	//	lane of the poro that comes first.
	public static void Step(Func<Transform> grabbableBoss, Func<float, bool> dangerous)
	{
		Step(grabbableBoss, dangerous, delegate { return false; });
	}

	public static void Step(Func<Transform> grabbableBoss, Func<float, bool> dangerous, Func<bool> risky)
	{
		Transform player = ChampionManager.instance.playerTransform;
		int playerLane = LaneManager.instance.ClosestLaneIndexToObject(player);
		float moveSpeed = UpgradeManager.instance.movementSpeed;
		float[] deadline = new float[6];
		Transform[] first = new Transform[6];
		System.Collections.Generic.Dictionary<GameObject, float> seen = new System.Collections.Generic.Dictionary<GameObject, float>();
		for (int lane = 1; lane <= 5; lane++)
		{
			deadline[lane] = 99f;
			foreach (GameObject poro in LaneManager.instance.spawns[lane].laneContents)
			{
				if (poro == null || !poro.name.Contains("poro(Clone)")) continue;
				PoroCollisionBehavior pc = poro.GetComponent<PoroCollisionBehavior>();
				if (pc.hasStartedSqueeze) continue;
				float dx = poro.transform.position.x - player.position.x;
				float last;
				float v = lastDx.TryGetValue(poro, out last) ? (last - dx) / Time.deltaTime : 1.5f;
				seen[poro] = dx;
				if (dx < -0.01f) continue;
				if (v < 0.3f) v = 0.3f;
				deadline[lane] = (dx + 0.01f) / v;
				first[lane] = poro.transform;
				break;
			}
		}
		lastDx = seen;
		float[] slack = new float[6];
		int urgentLane = -1;
		float urgentSlack = 99f;
		for (int lane = 1; lane <= 5; lane++)
		{
			float travel = Mathf.Abs(LaneManager.instance.lanes[lane].transform.position.y - player.position.y) / moveSpeed;
			slack[lane] = deadline[lane] - travel;
			if (lane != playerLane && slack[lane] < urgentSlack)
			{
				urgentSlack = slack[lane];
				urgentLane = lane;
			}
		}
		float targetY = player.position.y;
		bool grab = false;
		Transform grabTarget = null;
		float reach = 1.1f;
		Transform boss = grabbableBoss();
		lastDecision = "idle";
		if (bumpLane > 0 && (first[bumpLane] == null || deadline[bumpLane] > 1f))
		{
			bumpLane = -1;
		}
		if (bumpLane < 0 && urgentLane > 0 && urgentSlack < Urg && urgentSlack > -0.05f)
		{
			bumpLane = urgentLane;
		}
		if (bumpLane > 0)
		{
			targetY = LaneManager.instance.lanes[bumpLane].transform.position.y;
			lastDecision = "bump " + bumpLane;
		}
		else if (dangerous(player.position.y))
		{
			for (int d = 1; d < 5; d++)
			{
				if (playerLane - d >= 1 && !dangerous(LaneManager.instance.lanes[playerLane - d].transform.position.y)) { targetY = LaneManager.instance.lanes[playerLane - d].transform.position.y; break; }
				if (playerLane + d <= 5 && !dangerous(LaneManager.instance.lanes[playerLane + d].transform.position.y)) { targetY = LaneManager.instance.lanes[playerLane + d].transform.position.y; break; }
			}
			lastDecision = "dodge";
		}
		else if (boss != null && urgentSlack > 0.3f && !dangerous(boss.position.y))
		{
			targetY = boss.position.y;
			grab = true;
			grabTarget = boss;
			reach = 1.27f;
			lastDecision = "boss";
		}
		else
		{
			//	A poro to grab: in a lane whose first poro comes within reach while every other lane can wait out the grab.
			int best = -1;
			for (int lane = 1; lane <= 5; lane++)
			{
				if (first[lane] == null) continue;
				FirePoroOnOffBehavior fire = first[lane].GetComponent<PoroCollisionBehavior>().fire;
				if (fire.enabled) continue;
				if (dangerous(first[lane].position.y)) continue;
				if (best < 0 || deadline[lane] < deadline[best]) best = lane;
			}
			if (best > 0)
			{
				targetY = first[best].position.y;
				grabTarget = first[best];
				float dx = first[best].position.x - player.position.x;
				float minOther = 99f;
				for (int lane = 1; lane <= 5; lane++)
				{
					if (lane != best && slack[lane] < minOther) minOther = slack[lane];
				}
				bool minion = first[best].FindChildRecursive("minion(Clone)") != null || first[best].name.Contains("minionInPoroSuit");
				grab = dx > 0.3f && dx < MaxDx && minOther > (minion ? MinionLock : LockTime) && (NoRisk || !risky());
				lastDecision = "poro " + best + (grab ? " grab" : " wait");
			}
			else if (urgentLane > 0 && urgentSlack < 1.5f)
			{
				targetY = LaneManager.instance.lanes[urgentLane].transform.position.y;
				lastDecision = "ready " + urgentLane;
			}
		}
		if (pressTime > 0 && ControlsManager.PlayerCanMove(true) && Time.time - pressTime > 0.05f)
		{
			Console.WriteLine("LOCK " + (Time.time - pressTime).ToString("0.00") + " dx=" + pressDx.ToString("0.00") + " " + pressWhat);
			pressTime = -1f;
		}
		Input.ReleaseKey(KeyCode.Space);
		float dy = targetY - player.position.y;
		if (dy > 0.013f) { Input.ReleaseKey(KeyCode.DownArrow); Input.HoldKey(KeyCode.UpArrow); }
		else if (dy < -0.013f) { Input.ReleaseKey(KeyCode.UpArrow); Input.HoldKey(KeyCode.DownArrow); }
		else
		{
			Input.ReleaseKey(KeyCode.UpArrow);
			Input.ReleaseKey(KeyCode.DownArrow);
			if (grab && grabTarget != null && grabTarget.position.x - player.position.x < reach && ControlsManager.PlayerCanGrab())
			{
				Input.PressKey(KeyCode.Space);
				pressTime = Time.time;
				pressDx = grabTarget.position.x - player.position.x;
				pressWhat = grabTarget.name + (grabTarget.FindChildRecursive("minion(Clone)") != null ? "+minion" : "");
			}
		}
		Engine.Frame();
	}

	//	Whether a projectile at height py (its own y) would meet the player standing at height y.
	static bool Hits(float py, float low, float high, float y)
	{
		return py - y >= low && py - y <= high;
	}

	//	An attack is being aimed at the player: no time to stand still for a poro.
	static bool AnnieRisky()
	{
		GameObject a = GameObject.Find("annie(Clone)");
		return a != null && (a.GetComponent<AnnieDisintegrateBehavior>().enabled || UnityEngine.Object.FindObjectsOfType<DisintegrateCollisionBehavior>().Length > 0);
	}

	static bool KatarinaRisky()
	{
		GameObject k = GameObject.Find("katarina(Clone)");
		return k != null && (k.GetComponent<KatarinaDaggerTossBehavior>().enabled || k.GetComponent<KatarinaDeathLotusBehavior>().enabled || k.GetComponent<KatarinaShunpoBehavior>().enabled);
	}

	static bool NashorRisky()
	{
		GameObject n = GameObject.Find("baronNasher(Clone)");
		return n != null && (n.GetComponent<BaronNasherAcidBehavior>().enabled || UnityEngine.Object.FindObjectsOfType<AcidCollisionBehavior>().Length > 0);
	}

	static bool AnnieDanger(float y)
	{
		Transform player = ChampionManager.instance.playerTransform;
		GameObject a = GameObject.Find("annie(Clone)");
		if (a == null) return false;
		if (a.GetComponent<AnnieChargeDisintegrateBehavior>().enabled && a.transform.position.x > player.position.x && Hits(a.transform.position.y + 0.12f, -0.045f, 0.285f, y)) return true;
		foreach (DisintegrateCollisionBehavior shot in UnityEngine.Object.FindObjectsOfType<DisintegrateCollisionBehavior>())
		{
			float dx = shot.transform.position.x - player.position.x;
			if (dx > -0.05f && dx < 2f && Hits(shot.transform.position.y, -0.045f, 0.285f, y)) return true;
		}
		return false;
	}

	static Transform AnnieInReach()
	{
		GameObject a = GameObject.Find("annie(Clone)");
		if (a == null) return null;
		Transform player = ChampionManager.instance.playerTransform;
		GameObject t = GameObject.Find("tibbers(Clone)");
		if (t != null && t.GetComponent<BoxCollider>().enabled && t.transform.parent == null && t.transform.position.x - player.position.x < 1.3f && t.transform.position.x > player.position.x + 0.25f) return t.transform;
		if (!a.GetComponent<BoxCollider>().enabled || a.GetComponent<AnnieMoltenShieldBehavior>().isOn) return null;
		float dx = a.transform.position.x - player.position.x;
		return dx > 0.25f && dx < 1.3f ? a.transform : null;
	}

	[Fact]
	public void Annie()
	{
		try
		{
			ToBoss("TwistedTreeline");
			for (int i = 0; i < 120 * 60; i++)
			{
				BossTitleCardBehavior card = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
				 
				if (Environment.GetEnvironmentVariable("H9PHASES") != null && AnnieBossManager.instance != null && !AnnieBossManager.instance.enabled && AnnieBossManager.instance.currentPhase == 0)
				{
					AnnieActionPhase[] ph = AnnieBossManager.instance.phases;
					AnnieBossManager.instance.phases = new AnnieActionPhase[] { ph[2], ph[3], ph[3], ph[3] };
				}
				if (Environment.GetEnvironmentVariable("H9CHEAT") != null && HealthManager.instance.lives < 3) HealthManager.instance.lives = 3;
				int livesBefore = HealthManager.instance.lives;
				Step(AnnieInReach, AnnieDanger, AnnieRisky);
				Trace();
				if (HealthManager.instance.lives != livesBefore )
				{
					string l = "   lanes t=" + Time.time.ToString("0.00") + " lives " + livesBefore + "->" + HealthManager.instance.lives + " pl=" + LaneManager.instance.ClosestLaneIndexToObject(ChampionManager.instance.playerTransform) + " y=" + ChampionManager.instance.playerTransform.position.y.ToString("0.000") + " stun=" + ChampionManager.instance.player.GetComponent<StunnedBehavior>().enabled + " canGrab=" + ControlsManager.PlayerCanGrab() + " canMove=" + ControlsManager.PlayerCanMove(true) + " up=" + Input.GetKey(KeyCode.UpArrow) + " down=" + Input.GetKey(KeyCode.DownArrow) + " fire=" + ChampionManager.instance.player.GetComponent<FireBehavior>().enabled + ":";
					for (int lane = 1; lane <= 5; lane++)
					{
						l += " [" + lane + ":";
						foreach (GameObject p in LaneManager.instance.spawns[lane].laneContents) l += " " + (p.transform.position.x - ChampionManager.instance.playerTransform.position.x).ToString("0.00") + (p.GetComponent<RunAwayFromPlayerBehavior>().speedType == Enums.PoroSpeed.Fire ? "F" : "");
						l += "]";
					}
					output.WriteLine(l);
				}
				foreach (PoroCollisionBehavior pc in UnityEngine.Object.FindObjectsOfType<PoroCollisionBehavior>())
					if (pc.transform.position.x - ChampionManager.instance.playerTransform.position.x < -0.4f && false)
					{
						output.WriteLine("      poro " + pc.name + " dx=" + (pc.transform.position.x - ChampionManager.instance.playerTransform.position.x).ToString("0.00") + " y=" + pc.transform.position.y.ToString("0.00") + " active=" + pc.gameObject.activeInHierarchy + " pulled=" + pc.hasBeenPulled + " squeeze=" + pc.hasStartedSqueeze + " parent=" + (pc.transform.parent == null ? "-" : pc.transform.parent.name) + " bumpback=" + pc.GetComponent<RunBackToRightSideBehavior>().enabled + " t=" + Time.time.ToString("0.00") + " inLane=" + LaneManager.instance.spawns[LaneManager.instance.ClosestLaneIndexToObject(pc.transform)].laneContents.Contains(pc.gameObject));
					}
				if (i % 60 != 0) continue;
				GameObject a = GameObject.Find("annie(Clone)");
				string s = "t=" + Time.time.ToString("0.0") + " boss=" + BossManager.instance.currentBoss + " lives=" + HealthManager.instance.lives + " gold=" + CurrencyManager.instance.currentGold;
				if (a != null)
				{
					AnnieBossManager m = AnnieBossManager.instance;
					s += " annie " + (a.transform.position - ChampionManager.instance.playerTransform.position) + " mgr=" + m.enabled + " phase=" + m.currentPhase + " next=" + m.nextAction + " hp=" + m.currentHealth + " box=" + a.GetComponent<BoxCollider>().enabled;
					foreach (MonoBehaviour b in a.GetComponents<MonoBehaviour>()) if (b.enabled && !(b is LocalTimeScale || b is RunAlongTrackBehavior || b is ShadowBehavior || b is AdjustZPositionBasedOnYPosition || b is AnnieCollisionBehavior || b is AnnieBossManager|| b is AnnieAnimationController)) s += " " + b.GetType().Name.Replace("Annie", "").Replace("Behavior", "");
				}
				GameObject t = GameObject.Find("tibbers(Clone)");
				if (t != null)
				{
					s += " | tib " + (t.transform.position - ChampionManager.instance.playerTransform.position) + " grown=" + TibbersAnimationController.instance.isGrown + " box=" + t.GetComponent<BoxCollider>().enabled + " clip=" + TibbersAnimationController.instance.bodyAnimator.CurrentClip.name;
					foreach (MonoBehaviour b in t.GetComponents<MonoBehaviour>()) if (b.enabled && !(b is LocalTimeScale || b is ShadowBehavior || b is TibbersCollisionBehavior || b is TibbersAnimationController)) s += " " + b.GetType().Name.Replace("Tibbers", "").Replace("Behavior", "");
				}
				output.WriteLine(s);
				if (EndGameBehavior.instance.gameIsOver || a == null) break;
			}
		}
		finally
		{
			DebugData.SkipToBoss = false;
			DebugData.AreLevelsUnlocked = false;
		}
	}

	static Transform KatarinaInReach()
	{
		GameObject k = GameObject.Find("katarina(Clone)");
		if (k == null || !k.GetComponent<BoxCollider>().enabled) return null;
		float dx = k.transform.position.x - ChampionManager.instance.playerTransform.position.x;
		return dx > 0.2f && dx < 1.3f ? k.transform : null;
	}

	static bool KatarinaDanger(float y)
	{
		Transform player = ChampionManager.instance.playerTransform;
		GameObject k = GameObject.Find("katarina(Clone)");
		if (k != null && k.GetComponent<KatarinaDaggerTossBehavior>().enabled && k.transform.position.x > player.position.x && Hits(k.transform.position.y + 0.14f, -0.025f, 0.305f, y)) return true;
		foreach (KatarinaDaggerCollisionBehavior d in UnityEngine.Object.FindObjectsOfType<KatarinaDaggerCollisionBehavior>())
		{
			float dx = d.transform.position.x - player.position.x;
			if (dx > -0.05f && dx < 2f && d.GetComponent<MissileMovementBehavior>().enabled && Hits(d.transform.position.y, -0.025f, 0.305f, y)) return true;
		}
		return false;
	}

	[Fact]
	public void Katarina()
	{
		try
		{
			ToBoss("Noxus");
			for (int i = 0; i < 150 * 60; i++)
			{
				BossTitleCardBehavior card = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
				 
				if (Environment.GetEnvironmentVariable("H9CHEAT") != null && HealthManager.instance.lives < 3) HealthManager.instance.lives = 3;
				Step(KatarinaInReach, KatarinaDanger, KatarinaRisky);
				Trace();
				if (i % 60 != 0) continue;
				GameObject a = GameObject.Find("katarina(Clone)");
				string s = "t=" + Time.time.ToString("0.0") + " boss=" + BossManager.instance.currentBoss + " lives=" + HealthManager.instance.lives + " gold=" + CurrencyManager.instance.currentGold + " stun=" + ChampionManager.instance.player.GetComponent<StunnedBehavior>().enabled;
				if (a != null)
				{
					KatarinaBossManager m = KatarinaBossManager.instance;
					s += " kat " + (a.transform.position - ChampionManager.instance.playerTransform.position) + " mgr=" + m.enabled + " phase=" + m.currentPhase + " next=" + m.nextAction + " hp=" + m.currentHealth + " box=" + a.GetComponent<BoxCollider>().enabled + " clip=" + a.transform.Find("sprites/body").GetComponent<tk2dSpriteAnimator>().CurrentClip.name;
					foreach (MonoBehaviour b in a.GetComponents<MonoBehaviour>()) if (b.enabled && !(b is LocalTimeScale || b is RunAlongTrackBehavior || b is ShadowBehavior || b is AdjustZPositionBasedOnYPosition || b is KatarinaCollisionBehavior || b is KatarinaBossManager|| b is KatarinaAnimationController)) s += " " + b.GetType().Name.Replace("Katarina", "").Replace("Behavior", "");
				}
				output.WriteLine(s);
				if (EndGameBehavior.instance.gameIsOver || (a == null && BossManager.instance.currentBoss != Enums.BossType.Katarina)) break;
			}
			output.WriteLine("end: boss=" + BossManager.instance.currentBoss + " next=" + BossManager.instance.nextBoss + " gold=" + CurrencyManager.instance.currentGold + " total=" + CurrencyManager.instance.totalGold);
		}
		finally
		{
			DebugData.SkipToBoss = false;
			DebugData.AreLevelsUnlocked = false;
		}
	}

	static bool NashorDanger(float y)
	{
		Transform player = ChampionManager.instance.playerTransform;
		GameObject n = GameObject.Find("baronNasher(Clone)");
		if (n != null && n.GetComponent<BaronNasherPrepAcidBehavior>().enabled && Hits(BaronNasherAnimationController.instance.acidCharge.position.y, -0.015f, 0.315f, y)) return true;
		foreach (AcidCollisionBehavior d in UnityEngine.Object.FindObjectsOfType<AcidCollisionBehavior>())
		{
			float dx = d.transform.position.x - player.position.x;
			if (dx > -0.05f && dx < 2f && d.GetComponent<MissileMovementBehavior>().enabled && Hits(d.transform.position.y, -0.015f, 0.315f, y)) return true;
		}
		return false;
	}

	[Fact]
	public void Nashor()
	{
		try
		{
			ToBoss("Shurima");
			float breakAt = -1f;
			for (int i = 0; i < 400 * 60; i++)
			{
				BossTitleCardBehavior card = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
				 
				if (Environment.GetEnvironmentVariable("H9CHEAT") != null && HealthManager.instance.lives < 3) HealthManager.instance.lives = 3;
				BreakOutOfNasherBehavior breakOut = ChampionManager.instance.player.GetComponent<BreakOutOfNasherBehavior>();
				if (breakOut.enabled)
				{
					if (i % 10 == 0) Input.PressKey(KeyCode.Space);
					Engine.Frame();
				}
				else
				{
					Step(delegate { return null; }, NashorDanger, NashorRisky);
					Trace();
				}
				if (breakOut.enabled && breakAt < 0) breakAt = Time.time;
				if (breakAt > 0 && i % 20 == 0)
				{
					GameObject nb = GameObject.Find("baronNasher(Clone)");
					output.WriteLine("  post t=" + Time.time.ToString("0.00") + " ts=" + Time.timeScale + " gold=" + CurrencyManager.instance.currentGold + " bdem=" + BossDefeatEffectManager.instance.enabled + " victoryMove=" + ChampionManager.instance.player.GetComponent<PlayerVictoryMovementBehavior>().enabled + " jump=" + ChampionManager.instance.player.GetComponent<VictoryJumpMovementBehavior>().enabled + " expl=" + nb.GetComponent<BaronNasherExplosionSequenceBehavior>().enabled + F(nb.GetComponent<BaronNasherExplosionSequenceBehavior>(), "hasMadePlayerAppear") + F(nb.GetComponent<BaronNasherExplosionSequenceBehavior>(), "currentRealTime") + F(nb.GetComponent<BaronNasherExplosionSequenceBehavior>(), "hasMadeExplosionBits") + " speed=" + SpeedManager.instance.currentSpeed + " popup=" + PopupManager.instance.currentPopup + " player=" + ChampionManager.instance.playerTransform.position);
					if (Time.time > breakAt + 25f) break;
				}
				if (i % 60 != 0) continue;
				GameObject a = GameObject.Find("baronNasher(Clone)");
				string s = "t=" + Time.time.ToString("0.0") + " boss=" + BossManager.instance.currentBoss + " lives=" + HealthManager.instance.lives + " gold=" + CurrencyManager.instance.currentGold + " stun=" + ChampionManager.instance.player.GetComponent<StunnedBehavior>().enabled + " break=" + breakOut.enabled;
				if (a != null)
				{
					BaronNasherBossManager m = BaronNasherBossManager.instance;
					s += " nash " + (a.transform.position - ChampionManager.instance.playerTransform.position) + " mgr=" + (m != null && m.enabled) + " phase=" + (m == null ? 0 : m.currentPhase) + " hp=" + (m == null ? 0 : m.currentHealth) + " small=" + (m == null ? 0 : m.numSmallHitsTaken) + " clip=" + a.transform.Find("sprites/head").GetComponent<tk2dSpriteAnimator>().CurrentClip.name;
					foreach (MonoBehaviour b in a.GetComponents<MonoBehaviour>()) if (b.enabled && !(b is LocalTimeScale || b is RunAlongTrackBehavior || b is BaronNasherBossManager|| b is BaronNasherAnimationController)) s += " " + b.GetType().Name.Replace("BaronNasher", "").Replace("BaronNashor", "").Replace("Behavior", "");
				}
				foreach (string n in new string[] { "annieNasher(Clone)", "katarinaNasher(Clone)", "tibbers(Clone)" })
				{
					GameObject o = GameObject.Find(n);
					if (o != null) s += " | " + n + " " + (o.transform.position - ChampionManager.instance.playerTransform.position);
				}
				output.WriteLine(s);
				if (EndGameBehavior.instance.gameIsOver || PopupManager.instance.currentPopup != Enums.PopupType.None) break;
			}
			output.WriteLine("end: boss=" + BossManager.instance.currentBoss + " next=" + BossManager.instance.nextBoss + " gold=" + CurrencyManager.instance.currentGold + " total=" + CurrencyManager.instance.totalGold + " popup=" + PopupManager.instance.currentPopup);
		}
		finally
		{
			DebugData.SkipToBoss = false;
			DebugData.AreLevelsUnlocked = false;
		}
	}
}
