using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	Baron Nashor, the last boss, from the program's start: he comes up beside the player with his title card, spits
//	acid, sends an earlier boss at him in each phase, is hurt by the minions the player punches back at him, eats the player when
//	beaten, and bursts when the player punches his way out; the game is won.
public class BossBaronNashorTests
{
	/// <summary>
	/// Looked up afresh on every use.
	/// </summary>
	static Transform Nashor
	{
		get { return GameManager.instance.baronNashor.transform; }
	}

	//	His acid (or the acid he is gathering), or a shot of a boss he sent, would meet the player at that height.
	static bool Dangerous(float y)
	{
		if (Nashor.GetComponent<BaronNasherPrepAcidBehavior>().enabled
			&& BossFightIII.Hits(BaronNasherAnimationController.instance.acidCharge.position.y, -0.015f, 0.315f, y))
		{
			return true;
		}
		foreach (MissileMovementBehavior shot in Object.FindObjectsOfType<MissileMovementBehavior>())
		{
			float dx = shot.transform.position.x - BossFightIII.Player.position.x;
			if (dx > -0.05f && dx < 2f && shot.enabled && BossFightIII.Hits(shot.transform.position.y, -0.045f, 0.315f, y))
			{
				return true;
			}
		}
		return false;
	}

	[Fact]
	public void BaronNashorIsBeatenByPunchedMinionsAndTheGameIsWon()
	{
		try
		{
			BossFightIII.ToBoss("Shurima");
			// His entrance behaviour turning on is the first sign he has come.
			Assert.True(Game.RunUntil(delegate { return Nashor.GetComponent<BaronNasherEntranceBehavior>().enabled; }, 5f));
			Assert.Equal(Enums.BossType.BaronNashor, BossManager.instance.currentBoss);
			// Read before the fight, so his gold is checked as a rise over it.
			int gold = CurrencyManager.instance.currentGold;
			BossTitleCardBehavior titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
			BreakOutOfNasherBehavior breakOut = BossFightIII.Player.GetComponent<BreakOutOfNasherBehavior>();
			bool titleCardShown = false;
			bool acidSpat = false;
			HashSet<string> sent = new HashSet<string>();
			bool eaten = false;
			int frame = 0;
			// Nothing of him is ever offered to grab (the first delegate gives null): he is hurt
			// only by minions punched back. The third delegate turns true only once acid has been
			// seen.
			Assert.True(BossFightIII.Play(delegate { return null; }, Dangerous, delegate { return acidSpat; }, delegate
			{
				// Each flag is or-ed in, so a state seen in one frame stays counted after it ends.
				titleCardShown |= titleCard.enabled;
				acidSpat |= Object.FindObjectsOfType<AcidCollisionBehavior>().Length > 0;
				foreach (BossAttackManager boss in Object.FindObjectsOfType<BossAttackManager>())
				{
					// Only clones named "...Nasher(Clone)" and not his own manager; kept by name,
					// so a boss alive for many frames counts once.
					if (boss.name.EndsWith("Nasher(Clone)") && boss != BaronNasherBossManager.instance)
					{
						sent.Add(boss.name);
					}
				}
				eaten |= breakOut.enabled;
				//	Inside him, the player taps the space bar to punch his way out.
				if (breakOut.enabled && ++frame % 10 == 0)
				{
					Input.PressKey(KeyCode.Space);
				}
				// The fight ends on the victory popup, within 200 s.
				return PopupManager.instance.currentPopup == Enums.PopupType.Victory;
			}, 200f));

			Assert.True(titleCardShown);
			Assert.True(acidSpat);
			//	One boss a phase, each of another tier.
			Assert.Equal(4, sent.Count);
			Assert.True(eaten);
			Assert.Equal(0, BaronNasherBossManager.instance.currentHealth);
			// At least his gold: anything else picked up on the way may add more.
			Assert.True(CurrencyManager.instance.currentGold >= gold + Constants.instance.NASHOR_GOLD);
			Assert.Equal(1, StatisticsManager.GetStatistic("numBaronNashorVictoriesAsBlitz"));

			//	The victory card counts the game beaten, which unlocks Thresh, Arcade Blitzcrank and infinite mode, each told
			//	in a notification; its continue button plays the outro comic, which ends on the results.
			UILabel notification = GameObject.Find("notification complete card").transform.Find("title").GetComponent<UILabel>();
			List<string> notifications = new List<string>();
			// The label shows one notification at a time; each new title is kept, and the wait
			// ends once infinite mode's shows.
			Assert.True(Game.RunUntil(delegate
			{
				if (notification.text != null && !notifications.Contains(notification.text))
				{
					notifications.Add(notification.text);
				}
				return notifications.Contains(Localization.Get("unlocked infinite mode description"));
			}, 30f));
			Assert.Equal(1, StatisticsManager.GetStatistic(StatisticsManager.numTimesGameBeatenAsBlitzKey));
			Assert.Contains(ChampionManager.instance.ChampionName(Enums.PlayableChampions.Thresh), notifications);
			Assert.Contains(ChampionManager.instance.ChampionName(Enums.PlayableChampions.ArcadeBlitz), notifications);
			Game.Click("continue button");
			Assert.Equal(Enums.PopupType.OutroComic, PopupManager.instance.currentPopup);
			Assert.True(Game.RunUntil(delegate { return PopupManager.instance.currentPopup == Enums.PopupType.GameOver; }, 10f));
		}
		finally
		{
			// Runs whether or not the asserts pass.
			BossFightIII.Reset();
		}
	}

	//	A minion the player punches flies back over his head and comes down on Baron Nashor's back: a hit.
	[Fact]
	public void AMinionPunchedBackComesDownOnHimAndHurtsHim()
	{
		try
		{
			BossFightIII.ToBoss("Shurima");
			// A manager there and on means his entrance is over and the fight has begun.
			Assert.True(Game.RunUntil(delegate { return BaronNasherBossManager.instance != null && BaronNasherBossManager.instance.enabled; }, 20f));
			int health = BaronNasherBossManager.instance.currentHealth;
			Vector3 player = BossFightIII.Player.position;
			// Set 0.09 ahead of and 0.14 above the player, with its hit box, its run along the
			// track and its punched flight turned on by hand, as a punch leaves it.
			GameObject minion = PrefabManager.instance.ObjectPool("minion").Spawn(new Vector3(player.x + 0.09f, player.y + 0.14f, player.z));
			minion.transform.Find("minion hit box").GetComponent<BoxCollider>().enabled = true;
			minion.GetComponent<RunAlongTrackBehavior>().enabled = true;
			minion.GetComponent<PunchedMinionMovementBehavior>().enabled = true;
			Assert.True(Game.RunUntil(delegate { return BaronNasherBossManager.instance.currentHealth < health; }, 3f));
		}
		finally
		{
			BossFightIII.Reset();
		}
	}

	//	Each boss he can send runs in from behind the screen to its place beside him and attacks; when he is hit, those he
	//	sent are left behind and go.
	[Fact]
	public void TheBossesHeSendsComeInBesideHimAttackAndAreLeftBehindWhenHeIsHit()
	{
		try
		{
			BossFightIII.ToBoss("Shurima");
			Assert.True(Game.RunUntil(delegate { return BaronNasherBossManager.instance != null && BaronNasherBossManager.instance.enabled; }, 20f));
			BaronNasherSummonBossBehavior summon = Nashor.GetComponent<BaronNasherSummonBossBehavior>();
			Dictionary<Enums.BossType, string> attacks = new Dictionary<Enums.BossType, string>
			{
				{ Enums.BossType.Jinx, "missile" }, { Enums.BossType.Lissandra, "iceShot" }, { Enums.BossType.Lulu, "whimsyShot" },
				{ Enums.BossType.Annie, "disintegrateShot" }, { Enums.BossType.Gangplank, "cannonball" }, { Enums.BossType.Veigar, "primordialBurst" },
				{ Enums.BossType.Twitch, "venomCask" }, { Enums.BossType.Katarina, "katarinaDagger" }
			};
			foreach (KeyValuePair<Enums.BossType, string> attack in attacks)
			{
				// The boss to send is set before the summon is turned on; one frame lets its clone
				// come before it is looked up.
				summon.boss = attack.Key;
				summon.enabled = true;
				Engine.Frame();
				// The clone's name is the boss's name in lower case and "Nasher(Clone)": Jinx
				// gives "jinxNasher(Clone)".
				BossAttackManager boss = GameObject.Find(attack.Key.ToString().ToLower() + "Nasher(Clone)").GetComponent<BossAttackManager>();
				Assert.True(Game.RunUntil(delegate { return boss.enabled; }, 3f));
				// Two decimal places.
				Assert.Equal(Nashor.position.x + summon.relativeDestination.x, boss.transform.position.x, 2);
				//	What is looked at is the bosses: the player, hit by each, loses no lives.
				Assert.True(BossFightIII.Play(delegate { return null; }, delegate { return false; }, delegate { return false; }, delegate
				{
					// Set again every frame, so no hit on the player lands.
					HealthManager.instance.canBeHit = false;
					// Each attack spawns as "<name>(Clone)", e.g. "missile(Clone)".
					return GameObject.Find(attack.Value + "(Clone)") != null;
				}, 10f), attack.Key + " did not attack");
			}

			//	Hit, he stops them running along with him: they are left behind, and go (before the boss of his next phase
			//	comes).
			List<GameObject> sent = new List<GameObject>();
			foreach (Enums.BossType boss in attacks.Keys)
			{
				// Gathered before the hit: GameObject.Find no longer finds a boss once it is
				// inactive.
				sent.Add(GameObject.Find(boss.ToString().ToLower() + "Nasher(Clone)"));
			}
			BaronNasherBossManager.instance.TakeHit();
			Assert.True(Game.RunUntil(delegate
			{
				HealthManager.instance.canBeHit = false;
				// Each boss drops out once inactive; the wait ends when none is left.
				sent.RemoveAll(delegate (GameObject boss) { return !boss.activeInHierarchy; });
				return sent.Count == 0;
			}, 15f));
		}
		finally
		{
			BossFightIII.Reset();
		}
	}
}
