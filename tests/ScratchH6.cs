using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchH6
{
	ITestOutputHelper o;
	public ScratchH6(ITestOutputHelper o) { this.o = o; }
	static void Send(string name, string message, object value)
	{
		GameObject target = GameObject.Find(name);
		if (target == null) throw new ArgumentException("no active object named " + name);
		if (value == null) target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}
	public static void Run(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, 2);
		string c = words[0]; string a = words.Length > 1 ? words[1].Trim() : "";
		switch (c)
		{
		case "frames": Engine.RunFrames(int.Parse(a)); break;
		case "seconds": Engine.RunFrames((int)Math.Round(float.Parse(a, System.Globalization.CultureInfo.InvariantCulture) / Engine.FrameStep)); break;
		case "press": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a, true)); Engine.Frame(); break;
		case "hold": Input.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), a, true)); Engine.Frame(); break;
		case "release": Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), a, true)); Engine.Frame(); break;
		case "click": try { Send(a, "OnPress", true); Send(a, "OnPress", false); Send(a, "OnClick", null); } catch (Exception) { } Engine.Frame(); break;
		}
	}
	static Transform Player { get { return ChampionManager.instance.playerTransform; } }
	static float Ahead(GameObject g) { return g.transform.position.x - Player.position.x; }
	static int LaneOf(GameObject g) { MoveToLaneBehavior m = g.GetComponent<MoveToLaneBehavior>(); return m != null ? m.currentLane : LaneManager.instance.ClosestLaneIndexToObject(g.transform); }
	static float LaneY(int l) { return LaneManager.instance.lanes[l].transform.position.y; }
	List<string> cmds = new List<string>();
	int idle;
	KeyCode held = KeyCode.None;
	List<string> heard = new List<string>();
	bool Hear(IEvent e) { heard.Add(e.GetName()); return true; }
	void Emit(string c) { if (idle > 0) { cmds.Add("frames " + idle); idle = 0; } cmds.Add(c); if (!c.StartsWith("screen")) Run(c); }
	void Step(KeyCode want, bool grab)
	{
		if (want != held)
		{
			if (held != KeyCode.None) Emit("release " + held);
			if (want != KeyCode.None) Emit("hold " + want);
			held = want;
			return;
		}
		if (grab) { Emit("press Space"); return; }
		idle++; Engine.Frame();
	}
	GameObject goal;
	void BotFrame(bool reckless)
	{
		List<GameObject> all = new List<GameObject>();
		for (int i = 1; i <= 5; i++) all.AddRange(LaneManager.instance.spawns[i].laneContents);
		GameObject pickup = PowerupManager.instance.CurrentPowerup();
		if (pickup != null && !pickup.GetComponent<FallToLaneBehavior>().enabled) all.Add(pickup);
		foreach (GameObject g in Engine.AllGameObjects()) if (g.activeInHierarchy && g.name == "pirateCoin(Clone)" && g.transform.parent == null && !g.GetComponent<MoveToPositionRelativeToCameraBehavior>().enabled) all.Add(g);
		all.Sort(delegate(GameObject a, GameObject b) { return Ahead(a).CompareTo(Ahead(b)); });
		List<GameObject> coming = new List<GameObject>();
		foreach (GameObject g in all) if (g.transform.parent == null && Ahead(g) > 0.1f && (g.layer == 8 || g.name.StartsWith("yordle") == false && g.name.StartsWith("mud") == false && g.name.StartsWith("tree") == false && g.name.StartsWith("ice") == false && g.name.StartsWith("boulder") == false && g.name.StartsWith("under") == false)) coming.Add(g);
		GameObject t = coming.Count > 0 ? coming[0] : null;
		KeyCode want = KeyCode.None;
		if (t != null) { float dy = LaneY(LaneOf(t)) - Player.position.y; if (Mathf.Abs(dy) > 0.015f) want = dy > 0 ? KeyCode.UpArrow : KeyCode.DownArrow; }
		bool grab = false;
		if (t != null && want == KeyCode.None && ControlsManager.PlayerCanGrab() && Ahead(t) < 0.9f && (coming.Count < 2 || Ahead(coming[1]) > 0.7f || LaneOf(coming[1]) == LaneOf(t)))
		{
			PoroCollisionBehavior p = t.GetComponent<PoroCollisionBehavior>();
			grab = reckless || p == null || (!p.barrier.isActive && !(p.fire.enabled && p.fire.isOn) && (p.iAmPoro.poroType != Enums.SpecialPoroType.Ghost || p.bump.enabled));
		}
		Step(want, grab);
	}
	string State()
	{
		return "t=" + Time.time.ToString("0.00") + " lives=" + HealthManager.instance.lives + " gold=" + CurrencyManager.instance.currentGold + " caught=" + PoroManager.instance.numPorosCaught + " stun=" + ChampionManager.instance.player.GetComponent<StunnedBehavior>().enabled + " slow=" + ChampionManager.instance.player.GetComponent<SlowPlayerBehavior>().enabled;
	}
	[Theory]
	[InlineData("Bilgewater", 60, true)]
	[InlineData("Piltover", 60, true)]
	[InlineData("Glade", 60, true)]
	[InlineData("Freljord", 60, true)]
	[InlineData("BandleCity", 60, true)]
	[InlineData("Zaun", 60, true)]
	[InlineData("Void", 60, true)]
	[InlineData("TwistedTreeline", 60, true)]
	[InlineData("Noxus", 60, true)]
	[InlineData("Shurima", 60, true)]
	public void Record(string area, int seconds, bool reckless)
	{
		DebugData.AreLevelsUnlocked = false;
		Game.Start();
		List<string> prefix = new List<string>(File.ReadAllLines("/tmp/h6/prefix.txt"));
		prefix.Add("click " + area);
		prefix.Add("click advance button");
		prefix.Add("seconds 8");
		foreach (string l in prefix) if (!l.StartsWith("screen")) Run(l);
		cmds.AddRange(prefix);
		string[] events = { "ArmorBumpedOffEvent", "IceRemovedEvent", "PirateGoldCollectedEvent", "PlayerHitFireEvent", "PlayerHitPoisonEvent", "PlayerPunchedBarrierEvent", "GhostPoroCaughtInGhostFormEvent", "MinionPunchedEvent", "PowerupBumpedEvent", "PoroTeleportedEvent" };
		foreach (string e in events) EventManager.instance.AddListener(this, e, Hear);
		bool wasStun = false, wasSlow = false;
		string[] watch = { "pirateCoin(Clone)", "poroIce(Clone)", "poroArmor(Clone)", "yordleSnapTrap(Clone)", "underConstructionSign(Clone)", "treeStump(Clone)", "icePillar(Clone)", "mud(Clone)", "boulder(Clone)", "magePoroBeam(Clone)", "slowEffect(Clone)", "poroSnaxPickup(Clone)", "extraLifePickup(Clone)", "powerup(Clone)", "treeStumpLane1Explosion(Clone)", "treeStumpLane2Explosion(Clone)", "treeStumpLane3Explosion(Clone)", "treeStumpLane4Explosion(Clone)", "treeStumpLane5Explosion(Clone)", "icePillarLane1Explosion(Clone)", "icePillarLane2Explosion(Clone)", "icePillarLane3Explosion(Clone)", "icePillarLane4Explosion(Clone)", "icePillarLane5Explosion(Clone)", "poroIceExplosion(Clone)", "poroArmorExplosion(Clone)" };
		HashSet<string> seen = new HashSet<string>();
		for (int f = 0; f < seconds * 60 && !EndGameBehavior.instance.gameIsOver; f++)
		{
			BotFrame(reckless);
			bool stun = ChampionManager.instance.player.GetComponent<StunnedBehavior>().enabled;
			bool slow = ChampionManager.instance.player.GetComponent<SlowPlayerBehavior>().enabled;
			if (heard.Count > 0 || (stun && !wasStun) || (slow && !wasSlow))
			{
				string why = string.Join(",", heard.ToArray()) + (stun && !wasStun ? " stunned" : "") + (slow && !wasSlow ? " slowed" : "");
				o.WriteLine(cmds.Count + ": " + why + " " + State());
				Emit("screen Game Screen UI/ui bar/gold");
				Emit("screen Game Screen UI/Text Effect Panel");
				heard.Clear();
			}
			wasStun = stun; wasSlow = slow;
			foreach (string w in watch)
			{
				if (!seen.Contains(w) && GameObject.Find(w) != null)
				{
					seen.Add(w);
					o.WriteLine(cmds.Count + ": appears " + w + " " + State());
					Emit("screen " + w);
				}
			}
		}
		Emit("screen Game Screen UI/ui bar");
		cmds.Add("quit");
		File.WriteAllLines("/tmp/h6/run-" + area + ".txt", cmds.ToArray());
		o.WriteLine("end " + State());
	}
}
