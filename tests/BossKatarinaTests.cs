using UnityEngine;
using Xunit;

//	Katarina, from the program's start: she enters with her title card, throws her daggers, and is beaten by grabs and
//	punches; her blades strike only the player she lands behind.
public class BossKatarinaTests
{
	static Transform Katarina
	{
		get
		{
			GameObject katarina = GameObject.Find("katarina(Clone)");
			return katarina != null ? katarina.transform : null;
		}
	}

	static Transform InReach()
	{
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
		if (Katarina.GetComponent<KatarinaDaggerTossBehavior>().enabled && Katarina.position.x > BossFightIII.Player.position.x
			&& BossFightIII.Hits(Katarina.position.y + 0.14f, -0.025f, 0.305f, y))
		{
			return true;
		}
		foreach (KatarinaDaggerCollisionBehavior dagger in Object.FindObjectsOfType<KatarinaDaggerCollisionBehavior>())
		{
			float dx = dagger.transform.position.x - BossFightIII.Player.position.x;
			if (dx > -0.05f && dx < 2f && dagger.GetComponent<MissileMovementBehavior>().enabled
				&& BossFightIII.Hits(dagger.transform.position.y, -0.025f, 0.305f, y))
			{
				return true;
			}
		}
		return false;
	}

	[Fact]
	public void KatarinaEntersThrowsDaggersAndIsBeatenByGrabsAndPunches()
	{
		try
		{
			BossFightIII.ToBoss("Noxus");
			Assert.True(Game.RunUntil(delegate { return Katarina != null; }, 5f));
			Assert.Equal(Enums.BossType.Katarina, BossManager.instance.currentBoss);
			int gold = CurrencyManager.instance.currentGold;
			BossTitleCardBehavior titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
			bool titleCardShown = false;
			bool daggerThrown = false;
			int health = 0;
			int hits = 0;
			Assert.True(BossFightIII.Play(InReach, Dangerous, delegate { return daggerThrown; }, delegate
			{
				titleCardShown |= titleCard.enabled;
				foreach (KatarinaDaggerCollisionBehavior dagger in Object.FindObjectsOfType<KatarinaDaggerCollisionBehavior>())
				{
					daggerThrown |= dagger.GetComponent<MissileMovementBehavior>().enabled;
				}
				if (KatarinaBossManager.instance != null && KatarinaBossManager.instance.enabled)
				{
					if (KatarinaBossManager.instance.currentHealth < health)
					{
						hits++;
					}
					health = KatarinaBossManager.instance.currentHealth;
				}
				return BossManager.instance.currentBoss == Enums.BossType.None;
			}, 150f));

			Assert.True(titleCardShown);
			Assert.True(daggerThrown);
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

			Katarina.position = new Vector3(player.x + 0.1f, player.y, Katarina.position.z);
			Engine.RunFrames(2);
			Assert.False(stun.enabled);

			Katarina.position = new Vector3(player.x - 0.35f, player.y, Katarina.position.z);
			Assert.True(Game.RunUntil(delegate { return stun.enabled; }, 0.1f));
		}
		finally
		{
			BossFightIII.Reset();
		}
	}
}
