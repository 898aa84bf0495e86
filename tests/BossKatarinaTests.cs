using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

//	Katarina, from the program's start: she enters with her title card, uses each attack of her phases, and is beaten by
//	grabs and punches; her blades strike only the player she lands behind.
public class BossKatarinaTests
{
	static Transform Katarina
	{
		get
		{
			// Null before she is spawned and after she has gone.
			GameObject katarina = GameObject.Find("katarina(Clone)");
			return katarina != null ? katarina.transform : null;
		}
	}

	static Transform InReach()
	{
		// In reach only with her collider on, and from 0.2 to Reach + 0.2 ahead of the player.
		if (Katarina == null || !Katarina.GetComponent<BoxCollider>().enabled)
		{
			return null;
		}
		float dx = Katarina.position.x - BossFightIII.Player.position.x;
		return dx > 0.2f && dx < BossFightIII.Reach + 0.2f ? Katarina : null;
	}

	//	A dagger (or the one she is about to throw) would meet the player at that height.
	static bool Dangerous(float y)
	{
		if (Katarina == null)
		{
			return false;
		}
		// The dagger she is about to throw counts only while she is ahead of him; it leaves 0.14
		// over her position.
		if (Katarina.GetComponent<KatarinaDaggerTossBehavior>().enabled && Katarina.position.x > BossFightIII.Player.position.x
			&& BossFightIII.Hits(Katarina.position.y + 0.14f, -0.025f, 0.305f, y))
		{
			return true;
		}
		foreach (KatarinaDaggerCollisionBehavior dagger in Object.FindObjectsOfType<KatarinaDaggerCollisionBehavior>())
		{
			float dx = dagger.transform.position.x - BossFightIII.Player.position.x;
			// A dagger counts from 0.05 behind the player to 2 ahead, and only while it still
			// moves.
			if (dx > -0.05f && dx < 2f && dagger.GetComponent<MissileMovementBehavior>().enabled
				&& BossFightIII.Hits(dagger.transform.position.y, -0.025f, 0.305f, y))
			{
				return true;
			}
		}
		return false;
	}

	[Fact]
	public void KatarinaEntersAttacksAndIsBeatenByGrabsAndPunches()
	{
		try
		{
			BossFightIII.ToBoss("Noxus");
			Assert.True(Game.RunUntil(delegate { return Katarina != null; }, 5f));
			Assert.Equal(Enums.BossType.Katarina, BossManager.instance.currentBoss);
			int gold = CurrencyManager.instance.currentGold;
			BossTitleCardBehavior titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
			bool titleCardShown = false;
			HashSet<string> seen = new HashSet<string>();
			// Starts at 0, so the first frame counts no hit; a hit is a drop in health between two
			// frames.
			int health = 0;
			int hits = 0;
			//	The player lets each phase show its new attacks before he grabs: her poros and daggers, her shunpo, then her
			//	death lotus.
			string[][] attacks = new string[][]
			{
				new string[] { "summon poros", "daggers" },
				new string[] { "shunpo" },
				new string[] { "death lotus" }
			};
			// Her manager and the attacks seen, per phase, decide when the player may grab.
			System.Func<bool> shown = delegate { return BossFightIII.Shown(KatarinaBossManager.instance, attacks, seen); };
			Assert.True(BossFightIII.Play(InReach, Dangerous, shown, delegate
			{
				titleCardShown |= titleCard.enabled;
				if (KatarinaBossManager.instance != null && KatarinaBossManager.instance.enabled)
				{
					if (Katarina.GetComponent<KatarinaSummonPorosBehavior>().enabled)
					{
						seen.Add("summon poros");
					}
					foreach (KatarinaDaggerCollisionBehavior dagger in Object.FindObjectsOfType<KatarinaDaggerCollisionBehavior>())
					{
						if (dagger.GetComponent<MissileMovementBehavior>().enabled)
						{
							seen.Add("daggers");
						}
					}
					if (Katarina.GetComponent<KatarinaShunpoBehavior>().enabled)
					{
						seen.Add("shunpo");
					}
					if (Katarina.GetComponent<KatarinaDeathLotusBehavior>().enabled)
					{
						seen.Add("death lotus");
					}
					if (KatarinaBossManager.instance.currentHealth < health)
					{
						hits++;
					}
					health = KatarinaBossManager.instance.currentHealth;
				}
				return BossManager.instance.currentBoss == Enums.BossType.None;
			}, 150f));

			Assert.True(titleCardShown);
			// Sorted, since a HashSet has no set order.
			Assert.Equal(new string[] { "daggers", "death lotus", "shunpo", "summon poros" }, seen.OrderBy(attack => attack));
			// One hit per phase.
			Assert.Equal(3, hits);
			//	Her gold comes with the coins once she has blinked out.
			Assert.True(Game.RunUntil(delegate { return CurrencyManager.instance.currentGold >= gold + Constants.instance.KATARINA_GOLD; }, 3f));
			Assert.Equal(Enums.BossType.BaronNashor, BossManager.instance.nextBoss);
			Assert.Equal(1, StatisticsManager.GetStatistic("numKatarinaVictoriesAsBlitz"));
		}
		finally
		{
			BossFightIII.Reset();
		}
	}

	//	Her blades reach forward, low: just in front of the player in his lane (as when he tosses her) she does not
	//	strike him; landed just behind him in his lane (her shunpo) she does.
	[Fact]
	public void HerBladesStrikeThePlayerSheLandsBehindOnly()
	{
		try
		{
			BossFightIII.ToBoss("Noxus");
			Assert.True(Game.RunUntil(delegate { return KatarinaBossManager.instance != null && KatarinaBossManager.instance.enabled; }, 20f));
			StunnedBehavior stun = BossFightIII.Player.GetComponent<StunnedBehavior>();
			Vector3 player = BossFightIII.Player.position;

			// 0.1 in front of him in his lane: two frames and no stun.
			Katarina.position = new Vector3(player.x + 0.1f, player.y, Katarina.position.z);
			Engine.RunFrames(2);
			Assert.False(stun.enabled);

			// 0.35 behind him in his lane: stunned within 0.1 s.
			Katarina.position = new Vector3(player.x - 0.35f, player.y, Katarina.position.z);
			Assert.True(Game.RunUntil(delegate { return stun.enabled; }, 0.1f));
		}
		finally
		{
			BossFightIII.Reset();
		}
	}
}
