using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

//	Reaching a boss and fighting it as a player would, from the program's start: a run lost to get to the results'
//	shop button, the setup screen's items (bought with the debug gold key) and map with the debug panel's "unlock
//	levels" and "skip to boss", then Blitzcrank driven with the arrow keys and the space bar.
static class BossFightIII
{
	//	The first run (the tutorial marked seen: TutorialTests plays it) is lost with the up arrow held; on the setup screen the
	//	long reach and the boots are bought, then the area before the boss is chosen on the map.
	public static void ToBoss(string area)
	{
		Game.ToTitleScreen();
		Game.Click("skip to boss toggle");
		// The debug toggles are set before the first run so the run ends at the boss and the map
		// offers every area.
		Game.Click("unlock levels toggle");
		Game.ToFirstRun();
		Input.HoldKey(KeyCode.UpArrow);
		Assert.True(Game.RunUntil(delegate { return PopupManager.instance.currentPopup == Enums.PopupType.GameOver; }, 60f));
		Input.ReleaseKey(KeyCode.UpArrow);
		Game.Click("shop button");
		Assert.True(Game.RunUntil(delegate { return Game.OnLevel(Constants.instance.SETUP_SCREEN_INDEX); }, 5f));
		Input.PressKey(KeyCode.G);
		// One frame so the gold key is read before the buying starts.
		Engine.Frame();
		foreach (string item in new string[] { "needlessly long reach", "boots of mobility" })
		{
			Game.Click(item);
			Game.Click("buy button");
			Game.Click("yes button");
			Game.Click("OK button");
		}
		Game.Click("advance button");
		Game.Click(area);
		Game.Click("advance button");
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
	}

	public static void Reset()
	{
		// Keys left held or debug flags left on would carry into the next test; callers run this
		// in a finally block.
		Input.ReleaseKey(KeyCode.UpArrow);
		Input.ReleaseKey(KeyCode.DownArrow);
		Input.ReleaseKey(KeyCode.Space);
		DebugData.SkipToBoss = false;
		DebugData.AreLevelsUnlocked = false;
	}

	public static Transform Player
	{
		get { return ChampionManager.instance.playerTransform; }
	}

	public static float LaneY(int lane)
	{
		return LaneManager.instance.lanes[lane].transform.position.y;
	}

	//	Whether a projectile at height py would meet the player standing at height y: its hit box (low..high above its
	//	own y) against his projectile hit box.
	public static bool Hits(float py, float low, float high, float y)
	{
		// A bolt flying at lane y + 0.12 against a low of -0.045 and a high of 0.285 gives 0.12,
		// inside the box, so it hits in that lane only.
		return py - y >= low && py - y <= high;
	}

	//	How far the grab reaches (with the long reach), and a boss's box beyond that.
	public static float Reach
	{
		// A grab length of 2 gives a reach of 2.2.
		get { return 1.1f * UpgradeManager.instance.grabLength; }
	}

	//	Plays until done, for at most the given seconds (grabbing only once mayGrab says so); false if not done by then.
	public static bool Play(Func<Transform> grabbableBoss, Func<float, bool> dangerous, Func<bool> mayGrab, Func<bool> done, float seconds)
	{
		// A fresh bot per fight, so speeds measured in an earlier fight are not carried over.
		bot = new Bot();
		// A step of 0.02 over 150 seconds allows 7500 frames.
		for (int i = 0; i < seconds / Engine.FrameStep; i++)
		{
			if (done())
			{
				Reset();
				return true;
			}
			bot.Step(grabbableBoss, dangerous, mayGrab());
			Engine.Frame();
		}
		Reset();
		return done();
	}

	static Bot bot;

	//	Whether the boss has shown the attacks of its phases so far (attacks[i], the new ones of phase i + 1).
	public static bool Shown(BossAttackManager manager, string[][] attacks, HashSet<string> seen)
	{
		// With no manager yet this gives true, so grabbing is allowed before the boss arrives.
		for (int phase = 0; manager != null && phase < manager.currentPhase; phase++)
		{
			if (!seen.IsSupersetOf(attacks[phase]))
			{
				return false;
			}
		}
		return true;
	}

	//	A player: frozen, taps the space bar; else bumps the poro that would otherwise get past (moving to its lane in
	//	time), keeps out of the way of the attacks, grabs the boss when it is in reach, else grabs a poro when no other
	//	would get past meanwhile, else waits in the lane of the poro that comes first.
	class Bot
	{
		Dictionary<GameObject, float> lastDx = new Dictionary<GameObject, float>();
		int bumpLane = -1;

		public void Step(Func<Transform> grabbableBoss, Func<float, bool> dangerous, bool mayGrab)
		{
			Transform player = Player;
			if (player.GetComponent<FrozenBehavior>().enabled)
			{
				Input.ReleaseKey(KeyCode.UpArrow);
				Input.ReleaseKey(KeyCode.DownArrow);
				// Taps every sixth frame instead of holding, so each tap is a fresh press.
				if (Time.frameCount % 6 == 0)
				{
					Input.PressKey(KeyCode.Space);
				}
				return;
			}
			int playerLane = LaneManager.instance.ClosestLaneIndexToObject(player);
			float moveSpeed = UpgradeManager.instance.movementSpeed;
			// Indexed by lane 1 to 5; slot 0 is unused.
			float[] deadline = new float[6];
			Transform[] first = new Transform[6];
			Dictionary<GameObject, float> seen = new Dictionary<GameObject, float>();
			for (int lane = 1; lane <= 5; lane++)
			{
				// 99 stands for no poro coming in that lane.
				deadline[lane] = 99f;
				foreach (GameObject poro in LaneManager.instance.spawns[lane].laneContents)
				{
					PoroCollisionBehavior collision = poro.GetComponent<PoroCollisionBehavior>();
					if (collision == null || collision.hasStartedSqueeze)
					{
						continue;
					}
					float dx = poro.transform.position.x - player.position.x;
					float last;
					// Speed comes from how much nearer the poro got since last frame; a poro seen
					// for the first time is taken to move at 1.5.
					float speed = lastDx.TryGetValue(poro, out last) ? (last - dx) / Time.deltaTime : 1.5f;
					seen[poro] = dx;
					if (dx < -0.01f)
					{
						continue;
					}
					// Speed is floored at 0.3 so a stalled poro gives no huge or negative time; dx
					// 0.59 at speed 1.5 gives 0.4 seconds.
					deadline[lane] = (dx + 0.01f) / Mathf.Max(speed, 0.3f);
					first[lane] = poro.transform;
					break;
				}
			}
			// Replaced, not merged, so poros that are gone drop out.
			lastDx = seen;

			float[] slack = new float[6];
			int urgentLane = -1;
			float urgentSlack = 99f;
			for (int lane = 1; lane <= 5; lane++)
			{
				// Time left after moving there: a deadline of 0.4 with a lane 0.3 away at speed
				// 1.5 leaves 0.2.
				slack[lane] = deadline[lane] - Mathf.Abs(LaneY(lane) - player.position.y) / moveSpeed;
				if (lane != playerLane && slack[lane] < urgentSlack)
				{
					urgentSlack = slack[lane];
					urgentLane = lane;
				}
			}

			float targetY = player.position.y;
			Transform grabTarget = null;
			float reach = Reach;
			Transform boss = grabbableBoss();
			// A chosen bump lane is kept over frames and dropped only when its poro is gone or
			// more than a second away.
			if (bumpLane > 0 && (first[bumpLane] == null || deadline[bumpLane] > 1f))
			{
				bumpLane = -1;
			}
			// Lanes already too late (slack -0.05 or less) are not chased.
			if (bumpLane < 0 && urgentLane > 0 && urgentSlack < 0.3f && urgentSlack > -0.05f)
			{
				bumpLane = urgentLane;
			}
			if (bumpLane > 0)
			{
				targetY = LaneY(bumpLane);
			}
			else if (dangerous(player.position.y))
			{
				// Tries the nearest lanes first, the one below before the one above; if none is
				// safe it stays put.
				for (int d = 1; d < 5; d++)
				{
					if (playerLane - d >= 1 && !dangerous(LaneY(playerLane - d)))
					{
						targetY = LaneY(playerLane - d);
						break;
					}
					if (playerLane + d <= 5 && !dangerous(LaneY(playerLane + d)))
					{
						targetY = LaneY(playerLane + d);
						break;
					}
				}
			}
			else if (boss != null && urgentSlack > 0.3f && !dangerous(boss.position.y))
			{
				// The boss's box lies beyond the grab's reach, hence the extra 0.17.
				targetY = boss.position.y;
				grabTarget = boss;
				reach = Reach + 0.17f;
			}
			else
			{
				int best = -1;
				for (int lane = 1; lane <= 5; lane++)
				{
					// A burning poro is never chosen for a grab.
					if (first[lane] != null && !first[lane].GetComponent<PoroCollisionBehavior>().fire.enabled && !dangerous(first[lane].position.y)
						&& (best < 0 || deadline[lane] < deadline[best]))
					{
						best = lane;
					}
				}
				if (best > 0)
				{
					targetY = first[best].position.y;
					float dx = first[best].position.x - player.position.x;
					float others = 99f;
					for (int lane = 1; lane <= 5; lane++)
					{
						if (lane != best && slack[lane] < others)
						{
							others = slack[lane];
						}
					}
					//	A minion on the poro is tossed and punched too, which takes longer.
					bool minion = first[best].FindChildRecursive("minion(Clone)") != null;
					// Grabs only when every other lane could still wait out the grab.
					if (dx > 0.3f && others > (minion ? 2f : 0.9f))
					{
						grabTarget = first[best];
					}
				}
				else if (urgentLane > 0 && urgentSlack < 1.5f)
				{
					targetY = LaneY(urgentLane);
				}
			}

			// Released every frame so each grab below is a new press.
			Input.ReleaseKey(KeyCode.Space);
			float dy = targetY - player.position.y;
			// A dead band of 0.013 so the player does not jitter about a lane; grabbing happens
			// only inside it.
			if (dy > 0.013f)
			{
				Input.ReleaseKey(KeyCode.DownArrow);
				Input.HoldKey(KeyCode.UpArrow);
			}
			else if (dy < -0.013f)
			{
				Input.ReleaseKey(KeyCode.UpArrow);
				Input.HoldKey(KeyCode.DownArrow);
			}
			else
			{
				Input.ReleaseKey(KeyCode.UpArrow);
				Input.ReleaseKey(KeyCode.DownArrow);
				if (mayGrab && grabTarget != null && grabTarget.position.x - player.position.x < reach && ControlsManager.PlayerCanGrab())
				{
					Input.PressKey(KeyCode.Space);
				}
			}
		}
	}
}

//	Annie (with Tibbers), from the program's start: she enters with her title card, uses each attack of her phases, and
//	is beaten by grabs and punches (Tibbers grabbed and punched back to her when he stands in front of her).
public class BossAnnieTests
{
	static Transform Annie
	{
		get
		{
			GameObject annie = GameObject.Find("annie(Clone)");
			return annie != null ? annie.transform : null;
		}
	}

	//	Annie, or Tibbers when he stands in front of her, within the grab's reach; not Annie in her molten shield.
	static Transform InReach()
	{
		if (Annie == null)
		{
			return null;
		}
		GameObject tibbers = GameObject.Find("tibbers(Clone)");
		// Tibbers counts only with his collider on and no parent.
		if (tibbers != null && tibbers.GetComponent<BoxCollider>().enabled && tibbers.transform.parent == null)
		{
			float tx = tibbers.transform.position.x - BossFightIII.Player.position.x;
			if (tx > 0.25f && tx < BossFightIII.Reach + 0.2f)
			{
				return tibbers.transform;
			}
		}
		// Returns null even with Annie in range while her collider is off or her shield is on.
		if (!Annie.GetComponent<BoxCollider>().enabled || Annie.GetComponent<AnnieMoltenShieldBehavior>().isOn)
		{
			return null;
		}
		float dx = Annie.position.x - BossFightIII.Player.position.x;
		return dx > 0.25f && dx < BossFightIII.Reach + 0.2f ? Annie : null;
	}

	//	Her bolt (or the one she is charging) would meet the player at that height.
	static bool Dangerous(float y)
	{
		if (Annie == null)
		{
			return false;
		}
		// A charging bolt counts from where it will leave, her height plus 0.12, with the same box
		// as a flying bolt.
		if (Annie.GetComponent<AnnieChargeDisintegrateBehavior>().enabled && Annie.position.x > BossFightIII.Player.position.x
			&& BossFightIII.Hits(Annie.position.y + 0.12f, -0.045f, 0.285f, y))
		{
			return true;
		}
		foreach (DisintegrateCollisionBehavior bolt in UnityEngine.Object.FindObjectsOfType<DisintegrateCollisionBehavior>())
		{
			float dx = bolt.transform.position.x - BossFightIII.Player.position.x;
			// Bolts just past the player (down to -0.05) still count; bolts more than 2 ahead do
			// not yet.
			if (dx > -0.05f && dx < 2f && BossFightIII.Hits(bolt.transform.position.y, -0.045f, 0.285f, y))
			{
				return true;
			}
		}
		return false;
	}

	[Fact]
	public void AnnieEntersAttacksAndIsBeatenByGrabsAndPunches()
	{
		try
		{
			BossFightIII.ToBoss("TwistedTreeline");
			Assert.True(Game.RunUntil(delegate { return Annie != null; }, 5f));
			Assert.Equal(Enums.BossType.Annie, BossManager.instance.currentBoss);
			int gold = CurrencyManager.instance.currentGold;
			BossTitleCardBehavior titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
			bool titleCardShown = false;
			bool incinerating = false;
			HashSet<string> seen = new HashSet<string>();
			// Starts at 0 so the first reading of her health is not taken for a hit.
			int health = 0;
			int hits = 0;
			//	The player lets each phase show its new attacks before he grabs: her poros, bolt and incinerate, Tibbers in
			//	front of her, her molten shield and charge (small Tibbers charging with her), then her hop behind the player
			//	with Tibbers there too.
			string[][] attacks = new string[][]
			{
				new string[] { "summon poros", "disintegrate", "incinerate" },
				new string[] { "tibbers in front" },
				new string[] { "molten shield", "charge" },
				new string[] { "hop", "tibbers behind" }
			};
			// Tibbers charging is recorded but not in the list, so it never holds back a grab.
			Func<bool> shown = delegate { return BossFightIII.Shown(AnnieBossManager.instance, attacks, seen); };
			Assert.True(BossFightIII.Play(InReach, Dangerous, shown, delegate
			{
				titleCardShown |= titleCard.enabled;
				if (AnnieBossManager.instance != null && AnnieBossManager.instance.enabled)
				{
					float player = BossFightIII.Player.position.x;
					if (Annie.GetComponent<AnnieSummonPorosBehavior>().enabled)
					{
						seen.Add("summon poros");
					}
					if (UnityEngine.Object.FindObjectsOfType<DisintegrateCollisionBehavior>().Length > 0)
					{
						seen.Add("disintegrate");
					}
					incinerating |= Annie.GetComponent<AnnieIncinerateBehavior>().enabled;
					foreach (RunAwayFromPlayerBehavior poro in UnityEngine.Object.FindObjectsOfType<RunAwayFromPlayerBehavior>())
					{
						if (incinerating && poro.speedType == Enums.PoroSpeed.Fire)
						{
							seen.Add("incinerate");
						}
					}
					GameObject tibbers = GameObject.Find("tibbers(Clone)");
					if (tibbers != null && TibbersAnimationController.instance.isGrown)
					{
						seen.Add(tibbers.transform.position.x > player ? "tibbers in front" : "tibbers behind");
					}
					if (Annie.GetComponent<AnnieMoltenShieldBehavior>().isOn)
					{
						seen.Add("molten shield");
					}
					if (Annie.GetComponent<AnnieChargingBehavior>().enabled)
					{
						seen.Add("charge");
						if (TibbersAnimationController.instance.bodyAnimator.CurrentClip.name == "charge_body_small")
						{
							seen.Add("tibbers charges");
						}
					}
					if (AnnieBossManager.instance.CurrentPhaseContains(Enums.AnnieActions.Hop) && Annie.position.x < player - 0.5f)
					{
						seen.Add("hop");
					}
					// Three drops of her health end at 0.
					if (AnnieBossManager.instance.currentHealth < health)
					{
						hits++;
					}
					health = AnnieBossManager.instance.currentHealth;
				}
				return BossManager.instance.currentBoss == Enums.BossType.None;
			}, 150f));

			Assert.True(titleCardShown);
			Assert.Equal(new string[] { "charge", "disintegrate", "hop", "incinerate", "molten shield", "summon poros", "tibbers behind",
				"tibbers charges", "tibbers in front" },
				seen.OrderBy(attack => attack));
			Assert.Equal(3, hits);
			Assert.Equal(0, health);
			// At least, since poros caught along the way add gold too.
			Assert.True(CurrencyManager.instance.currentGold >= gold + Constants.instance.ANNIE_GOLD);
			Assert.Equal(Enums.BossType.Katarina, BossManager.instance.nextBoss);
			Assert.Equal(1, StatisticsManager.GetStatistic("numAnnieVictoriesAsBlitz"));
		}
		finally
		{
			BossFightIII.Reset();
		}
	}

	//	Her bolt flies along her lane: it passes by the player in the lane above and stuns him in his own.
	[Fact]
	public void ADisintegrateBoltStunsBlitzcrankInItsLaneOnly()
	{
		try
		{
			BossFightIII.ToBoss("TwistedTreeline");
			Assert.True(Game.RunUntil(delegate { return AnnieBossManager.instance != null && AnnieBossManager.instance.enabled; }, 20f));
			StunnedBehavior stun = BossFightIII.Player.GetComponent<StunnedBehavior>();
			Assert.Equal(3, LaneManager.instance.ClosestLaneIndexToObject(BossFightIII.Player));
			GameObjectPool bolts = PrefabManager.instance.ObjectPool("disintegrateShot");

			// Placed 0.8 ahead at the height her bolt flies, in lane 2 while the player stands in
			// lane 3.
			bolts.Spawn(new Vector3(BossFightIII.Player.position.x + 0.8f, BossFightIII.LaneY(2) + 0.12f, 0f));
			Engine.RunFrames(60);
			Assert.False(stun.enabled);

			bolts.Spawn(new Vector3(BossFightIII.Player.position.x + 0.8f, BossFightIII.LaneY(3) + 0.12f, 0f));
			Assert.True(Game.RunUntil(delegate { return stun.enabled; }, 1f));
		}
		finally
		{
			BossFightIII.Reset();
		}
	}
}
