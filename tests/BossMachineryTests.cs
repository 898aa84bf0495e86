using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	Reaching a boss from the program's start as a player does, and fighting it with the keys (the boss tests of
//	Singed, Jinx, Lulu and Lissandra share it; the later bosses' tests reach theirs with it too).
static class BossRun
{
	public static Transform Player
	{
		get { return ChampionManager.instance.playerTransform; }
	}

	//	A new save: the debug panel's "skip to boss" and "unlock levels", a first run left to the poros until it is
	//	over; the results' shop button leads to the setup screen, whose map starts the area's boss at once.
	public static void ToBoss(string area)
	{
		// A new save first; the toggles are clicked on the title screen, before the run starts.
		Game.ToTitleScreen();
		Game.Click("skip to boss toggle");
		Game.Click("unlock levels toggle");
		Game.ToFirstRun();
		// The first run is over once the poros have had him: within 60 s.
		Assert.True(Game.RunUntil(delegate { return PopupManager.instance.currentPopup == Enums.PopupType.GameOver; }, 60f));
		Game.Click("shop button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.SETUP_SCREEN_INDEX); }, 5f));
		Game.Click("advance button");
		Game.Click(area);
		Game.Click("advance button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.GAME_SCREEN_INDEX); }, 5f));
	}

	//	The debug switches are the program's, not the save's: a test that turned them on turns them off again.
	public static void End()
	{
		Hold(KeyCode.None);
		DebugData.SkipToBoss = false;
		DebugData.AreLevelsUnlocked = false;
	}

	public static BossAttackManager Manager
	{
		get { return BossManager.instance.currentManager; }
	}

	/// <summary>
	/// One key held at a time.
	/// </summary>
	static KeyCode held = KeyCode.None;

	public static void Hold(KeyCode key)
	{
		// The same key again is not pressed anew each frame; another key lets the last one go
		// first; KeyCode.None lets go of all.
		if (held == key)
		{
			return;
		}
		if (held != KeyCode.None)
		{
			Input.ReleaseKey(held);
		}
		held = key;
		if (key != KeyCode.None)
		{
			Input.HoldKey(key);
		}
	}

	static float LaneY(int lane)
	{
		return LaneManager.instance.lanes[lane].transform.position.y;
	}

	static int LaneOf(Transform obj, float offset)
	{
		return LaneManager.instance.ClosestLaneIndexToObject(obj, offset, true);
	}

	//	The lanes a player keeps out of: where a shot flies at him, a chomper or claw waits, or the boss charges.
	static readonly string[] threats = { "missile", "chomper", "whimsyShot", "luluStunProjectile", "iceShot", "iceClaw" };

	static bool[] Danger()
	{
		// One flag per lane; play only uses lanes 1 to NUM_LANES.
		bool[] danger = new bool[LaneManager.instance.lanes.Length];
		foreach (GameObject obj in Engine.AllGameObjects())
		{
			// Only active objects at the top of the scene: anything parented counts not.
			if (!obj.activeInHierarchy || obj.transform.parent != null)
			{
				continue;
			}
			bool threat = false;
			foreach (string name in threats)
			{
				threat |= obj.name.StartsWith(name);
			}
			float dx = obj.transform.position.x - Player.position.x;
			// A threat counts only from 0.2 behind to 1.6 ahead of the player.
			if (!threat || dx < -0.2f || dx > 1.6f)
			{
				continue;
			}
			//	Shots fly over their lane.
			float offset = obj.name.StartsWith("missile") ? -0.24f : obj.name.StartsWith("iceShot") ? -0.34f
				: (obj.name.StartsWith("whimsyShot") || obj.name.StartsWith("luluStun")) ? -0.125f : 0f;
			danger[LaneOf(obj.transform, offset)] = true;
		}
		GameObject boss = BossManager.instance.currentBossObject;
		if (boss != null)
		{
			foreach (MonoBehaviour behaviour in boss.GetComponents<MonoBehaviour>())
			{
				// Any behaviour of the boss on whose type name holds "Charge" marks the boss's own
				// lane.
				if (behaviour.enabled && behaviour.GetType().Name.Contains("Charge"))
				{
					danger[LaneOf(boss.transform, 0f)] = true;
				}
			}
		}
		return danger;
	}

	static float lastY;

	//	One frame of a player's play: frozen, he taps space; he grabs the boss once it is within the grab's reach, else
	//	goes to the lane of the poro that comes soonest and grabs it, keeping out of the lanes his foes aim at.
	public static void Play()
	{
		GameObject player = ChampionManager.instance.player;
		// Frozen, he lets go of the arrows and taps every sixth frame.
		if (player.GetComponent<FrozenBehavior>().enabled)
		{
			Hold(KeyCode.None);
			if (Time.frameCount % 6 == 0)
			{
				Input.PressKey(KeyCode.Space);
			}
			return;
		}
		// Able neither to move nor to grab, he lets go and waits.
		if (!ControlsManager.PlayerCanMove() && !ControlsManager.PlayerCanGrab())
		{
			Hold(KeyCode.None);
			return;
		}
		bool[] danger = Danger();
		int lane = LaneManager.instance.ClosestLaneIndexToObject(Player);
		GameObject boss = BossManager.instance.currentBossObject;
		int target = -1;
		bool bossInReach = false;
		if (boss != null && Manager != null && Manager.enabled)
		{
			float dx = boss.transform.position.x - Player.position.x;
			int bossLane = LaneOf(boss.transform, 0f);
			// The boss is his aim only with its collider on, 0 to 1.3 ahead, in a lane from 1 to
			// NUM_LANES that is not in danger.
			if (boss.GetComponent<BoxCollider>().enabled && dx > 0f && dx < 1.3f && bossLane >= 1 && bossLane <= Constants.instance.NUM_LANES && !danger[bossLane])
			{
				target = bossLane;
				bossInReach = true;
			}
		}
		if (target < 0)
		{
			// A poro's cost is how far ahead it is plus how far its lane is: 1.0 ahead in a lane
			// 0.5 away costs 1.5. Only a lane's first content counts, only a poro, and only 0.3 to
			// 2.5 ahead.
			float best = 99f;
			for (int l = 1; l <= Constants.instance.NUM_LANES; l++)
			{
				List<GameObject> contents = LaneManager.instance.spawns[l].laneContents;
				if (danger[l] || contents.Count == 0 || !contents[0].name.StartsWith("poro"))
				{
					continue;
				}
				float dx = contents[0].transform.position.x - Player.position.x;
				float cost = dx + Mathf.Abs(LaneY(l) - Player.position.y);
				if (dx > 0.3f && dx < 2.5f && cost < best)
				{
					best = cost;
					target = l;
				}
			}
		}
		// Nothing to go for and his lane in danger: the nearest safe lane, the lower one first at
		// the same distance.
		if (target < 0 && danger[lane])
		{
			for (int d = 1; d < Constants.instance.NUM_LANES && target < 0; d++)
			{
				if (lane - d >= 1 && !danger[lane - d])
				{
					target = lane - d;
				}
				else if (lane + d <= Constants.instance.NUM_LANES && !danger[lane + d])
				{
					target = lane + d;
				}
			}
		}
		// Worked out every frame, before the early return, so lastY stays one frame old.
		float speed = Mathf.Abs(Player.position.y - lastY) / Time.deltaTime;
		lastY = Player.position.y;
		if (target < 0)
		{
			Hold(KeyCode.None);
			return;
		}
		//	On frozen ground he slides: he lets go early enough to stop on the lane.
		float slack = player.GetComponent<PlayerMovementBehavior>().groundIsFrozen ? speed * speed / 6f + 0.01f : 0.02f;
		float dy = Player.position.y - LaneY(target);
		if (dy > slack)
		{
			Hold(KeyCode.DownArrow);
		}
		else if (dy < -slack)
		{
			Hold(KeyCode.UpArrow);
		}
		else
		{
			Hold(KeyCode.None);
			// 9 means nothing to grab; a boss in reach counts as 0.5 ahead.
			float ahead = 9f;
			if (bossInReach)
			{
				ahead = 0.5f;
			}
			else if (LaneManager.instance.spawns[target].laneContents.Count > 0)
			{
				ahead = LaneManager.instance.spawns[target].laneContents[0].transform.position.x - Player.position.x;
			}
			// He grabs only within 0.03 of the lane and with its first thing under 1.25 ahead.
			if (Mathf.Abs(dy) < 0.03f && ahead < 1.25f && ControlsManager.PlayerCanGrab())
			{
				Input.PressKey(KeyCode.Space);
			}
		}
	}

	//	Plays until the condition holds; false when it did not within the given seconds.
	public static bool PlayUntil(Func<bool> condition, float seconds)
	{
		// The condition is checked before Play, so no key is pressed on the frame it holds.
		return Game.RunUntil(delegate
		{
			if (condition())
			{
				return true;
			}
			Play();
			return false;
		}, seconds);
	}

	//	The boss's behaviours that have been on, the objects spawned (its attacks), and what has befallen Blitzcrank, so
	//	far.
	public static void Watch(HashSet<string> seen)
	{
		GameObject boss = BossManager.instance.currentBossObject;
		if (boss != null)
		{
			foreach (MonoBehaviour behaviour in boss.GetComponents<MonoBehaviour>())
			{
				if (behaviour.enabled)
				{
					seen.Add(behaviour.GetType().Name);
				}
			}
		}
		foreach (GameObject obj in Engine.AllGameObjects())
		{
			// Only active spawned clones at the top of the scene, kept without "(Clone)".
			if (obj.activeInHierarchy && obj.transform.parent == null && obj.name.EndsWith("(Clone)"))
			{
				seen.Add(obj.name.Replace("(Clone)", string.Empty));
			}
		}
		foreach (MonoBehaviour behaviour in ChampionManager.instance.player.GetComponents<MonoBehaviour>())
		{
			// Kept with "player " in front, apart from the boss's behaviours of the same name.
			if (behaviour.enabled && (behaviour is StunnedBehavior || behaviour is FrozenBehavior || behaviour is SlowPlayerBehavior || behaviour is WhimsyTransformBehavior))
			{
				seen.Add("player " + behaviour.GetType().Name);
			}
		}
	}

	//	The fight from the boss's summoning to its defeat: it enters and its title card shows; its fight starts when the
	//	card has gone; each grab of it is a hit, tossed and punched, and when its health is gone it is beaten: its gold
	//	is added, "You have slain <boss>!" shows and the next boss is set. Returns what was seen on the way.
	public static HashSet<string> Beat(Enums.BossType boss, Enums.BossType next, int gold)
	{
		HashSet<string> seen = new HashSet<string>();
		Assert.Equal(boss, BossManager.instance.currentBoss);
		Assert.Equal(next, BossManager.instance.nextBoss);
		BossTitleCardBehavior card = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
		Assert.True(PlayUntil(delegate { Watch(seen); return card.enabled; }, 20f));
		// The flavor line's key is the boss's name in lower case and "titlecard sub-name":
		// "jinxtitlecard sub-name".
		Assert.Equal(Localization.Get(boss.ToString().ToLower() + "titlecard sub-name"), card.transform.Find("flavor").GetComponent<UILabel>().text);
		// The fight waits while the card shows.
		Assert.False(Manager.enabled);
		Assert.True(PlayUntil(delegate { Watch(seen); return Manager.enabled; }, 20f));
		Assert.False(GameManager.instance.isSummoningBoss);
		Assert.Equal(Manager.maxHealth, Manager.currentHealth);
		int goldBefore = CurrencyManager.instance.currentGold;
		// A hit takes one health; the gold is read after each, so what is checked below is only
		// the defeat's gold.
		for (int hits = 1; hits <= Manager.maxHealth; hits++)
		{
			Assert.True(PlayUntil(delegate { Watch(seen); return Manager.currentHealth == Manager.maxHealth - hits; }, 60f));
			goldBefore = CurrencyManager.instance.currentGold;
		}
		Assert.True(PlayUntil(delegate { Watch(seen); return BossManager.instance.currentBoss == Enums.BossType.None; }, 20f));
		// At least the boss's gold: poros grabbed meanwhile may add more.
		Assert.True(Game.RunUntil(delegate { return CurrencyManager.instance.currentGold >= goldBefore + gold; }, 10f));
		Assert.True(Game.RunUntil(delegate
		{
			GameObject text = GameObject.Find("Game Screen UI/You Have Slain Panel/youHaveSlain(Clone)/text");
			return text != null && text.GetComponent<UILabel>().text == string.Format(Localization.Get("you have slain"), Localization.Get(boss.ToString().ToLower() + "titlecard name"));
		}, 5f));
		// The first boss of this game, as ToBoss starts it.
		Assert.Equal(1, BossManager.instance.numBossesDefeatedThisGame);
		Assert.Equal(next, BossManager.instance.nextBoss);
		Assert.False(EndGameBehavior.instance.gameIsOver);
		return seen;
	}
}

//	Hears the events the boss machinery queues.
class BossEventListener
{
	public List<string> heard = new List<string>();

	public BossEventListener(params string[] names)
	{
		foreach (string name in names)
		{
			EventManager.instance.AddListener(this, name, Hear);
		}
	}

	bool Hear(IEvent e)
	{
		heard.Add(e.GetName());
		return false;
	}
}

//	The machinery every boss uses: the victory after the last boss, the bonuses of a boss beaten, and its defeat's
//	"You have slain" text.
public class BossMachineryTests
{
	//	When the last boss is beaten PlayerVictoryMovementBehavior shows the victory popup: its card's pieces fly in
	//	and meet in a flash, which wins the game (VictoryEvent, the wins as Blitzcrank counted, the next game set to
	//	start afresh), and the continue button rises; continuing plays the outro comic, which ends on the results.
	[Fact]
	public void TheVictoryCardLeadsThroughTheOutroComicToTheResults()
	{
		Game.ToTitleScreen();
		Game.ToFirstRun();
		// The intro poro comes on once the first run has started.
		Assert.True(Game.RunUntil(delegate { return IntroSequencePoroBehavior.instance.enabled; }, 10f));
		BossEventListener listener = new BossEventListener("VictoryEvent");
		// Read before, so the win is checked as one more.
		int wins = StatisticsManager.GetStatistic(StatisticsManager.numTimesGameBeatenAsBlitzKey);

		// The popup is set directly; no boss is fought.
		PopupManager.instance.currentPopup = Enums.PopupType.Victory;
		GameObject continueButton = GameObject.Find("UI Root/Camera/victory popup/continue button");
		Assert.NotNull(continueButton);
		TweenPosition rise = continueButton.GetComponent<TweenPosition>();
		// The button has risen once it stands at its tween's end.
		Assert.True(Game.RunUntil(delegate { return continueButton.transform.localPosition == rise.to; }, 5f));
		Assert.True(SoftPauseScript.softPaused);
		Assert.Contains("VictoryEvent", listener.heard);
		Assert.Equal(wins + 1, StatisticsManager.GetStatistic(StatisticsManager.numTimesGameBeatenAsBlitzKey));
		Assert.Equal(Enums.BossType.Jinx, StartingGameInfoManager.startingNextBoss);
		Assert.False(StartingGameInfoManager.startingSummonBoss);

		Game.Click("continue button");
		Assert.Equal(Enums.PopupType.OutroComic, PopupManager.instance.currentPopup);
		Assert.NotNull(GameObject.Find("outro comic popup"));
		Assert.Null(GameObject.Find("victory popup"));
		Assert.True(Game.RunUntil(delegate { return PopupManager.instance.currentPopup == Enums.PopupType.GameOver; }, 10f));
		Assert.NotNull(GameObject.Find("game over popup"));
	}

	//	A boss beaten for the first time with a champion pays the breakthrough bonus (more for later bosses), and only
	//	that first time (it is kept in the save); the second boss beaten in one game pays a streak bonus, and each after
	//	it more.
	[Fact]
	public void TheBreakthroughBonusIsPaidOnceAndTheStreakBonusFromTheSecondBossOn()
	{
		Game.ToTitleScreen();
		Game.ToFirstRun();
		BossManager bosses = BossManager.instance;
		// Blitzcrank's first Singed pays 3000, the second 0; Lulu pays 5000; Thresh's first Singed
		// pays 3000 again, his own.
		Assert.Equal(3000, bosses.CalculateBreakthroughBonusForBoss(Enums.BossType.Singed, Enums.BasePlayableChampions.Blitz));
		Assert.Equal(0, bosses.CalculateBreakthroughBonusForBoss(Enums.BossType.Singed, Enums.BasePlayableChampions.Blitz));
		Assert.Equal(5000, bosses.CalculateBreakthroughBonusForBoss(Enums.BossType.Lulu, Enums.BasePlayableChampions.Blitz));
		Assert.Equal(3000, bosses.CalculateBreakthroughBonusForBoss(Enums.BossType.Singed, Enums.BasePlayableChampions.Thresh));
		// The calculation itself marks the boss as paid in the save.
		Assert.True(SaveDataManager.instance.GetBool("breakthrough_bonus_defeat-Singed-Blitz", false, false));

		// One boss pays no streak; two 1000, three 2500, four 5000.
		Assert.Equal(0, BossManager.instance.CalculateStreakBonusForBossesDefeated(1));
		Assert.Equal(1000, BossManager.instance.CalculateStreakBonusForBossesDefeated(2));
		Assert.Equal(2500, BossManager.instance.CalculateStreakBonusForBossesDefeated(3));
		Assert.Equal(5000, BossManager.instance.CalculateStreakBonusForBossesDefeated(4));
	}

	//	A boss beaten turns BossDefeatEffectManager on, which shows "You have slain" after its delay. Jinx is beaten, her
	//	text comes and goes, the next boss (Lulu) is summoned as clearing enough poro rows does, and when she is beaten
	//	her text waits as long as Jinx's did.
	[Fact]
	public void TheSecondBossBeatenInAGameIsSlainAfterTheSameDelay()
	{
		try
		{
			BossRun.ToBoss("Piltover");
			BossDefeatEffectManager effect = BossDefeatEffectManager.instance;
			Assert.True(BossRun.PlayUntil(delegate { return effect.enabled; }, 90f));
			// The delay is counted in frames and compared exactly.
			int start = Time.frameCount;
			Assert.True(Game.RunUntil(delegate { return GameObject.Find("youHaveSlain(Clone)") != null; }, 5f));
			int delay = Time.frameCount - start;
			Assert.True(Game.RunUntil(delegate { return GameObject.Find("youHaveSlain(Clone)") == null; }, 30f));
			Assert.False(effect.enabled);

			// The next boss is summoned directly, rather than by clearing rows.
			GameManager.instance.SummonBoss(3);
			Assert.True(BossRun.PlayUntil(delegate { return effect.enabled; }, 90f));
			Assert.Equal(Enums.BossType.Lulu, BossManager.instance.currentBoss);
			start = Time.frameCount;
			Assert.True(Game.RunUntil(delegate { return GameObject.Find("youHaveSlain(Clone)") != null; }, 5f));
			// Lulu's text comes as many frames after her defeat as Jinx's did.
			Assert.Equal(delay, Time.frameCount - start);
		}
		finally
		{
			BossRun.End();
		}
	}
}
