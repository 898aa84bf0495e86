using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	Jinx, from the program's start: she rides her rocket in, fights with her stun gun and her chompers, comes within
//	reach, and is beaten by grabs and punches; her stun gun stuns Blitzcrank in her lane, and so does a chomper he runs
//	into.
public class BossJinxTests
{
	[Fact]
	public void JinxComesFightsAndIsBeatenByGrabsAndPunches()
	{
		try
		{
			BossRun.ToBoss("Piltover");
			// Lulu comes next.
			HashSet<string> seen = BossRun.Beat(Enums.BossType.Jinx, Enums.BossType.Lulu, Constants.instance.JINX_GOLD);
			Assert.Contains("JinxSummonPorosBehavior", seen);
			Assert.Contains("JinxShootingBehavior", seen);
			Assert.Contains("missile", seen);
			Assert.Contains("jinxEntranceRocket", seen);
			Assert.Contains("JinxMoveIntoGrabbableRangeBehavior", seen);
		}
		finally
		{
			BossRun.End();
		}
	}

	//	Blitzcrank stays where he is: Jinx follows him into his lane, charges her stun gun and fires; the shot stuns him.
	[Fact]
	public void HerStunGunStunsBlitzcrankInHerLane()
	{
		try
		{
			BossRun.ToBoss("Piltover");
			Assert.True(Game.RunUntil(delegate { return BossRun.Manager.enabled; }, 20f));
			// Made before the shot, so its event is heard.
			BossEventListener listener = new BossEventListener("HitByBossAttackEvent");
			GameObject jinx = BossManager.instance.currentBossObject;
			Assert.True(Game.RunUntil(delegate { return jinx.GetComponent<JinxChargeGunBehavior>().enabled; }, 15f));
			StunnedBehavior stunned = ChampionManager.instance.player.GetComponent<StunnedBehavior>();
			Assert.True(Game.RunUntil(delegate { return stunned.enabled; }, 3f));
			Assert.Contains("HitByBossAttackEvent", listener.heard);
			// Stunned, he cannot grab.
			Assert.False(ControlsManager.PlayerCanGrab());
		}
		finally
		{
			BossRun.End();
		}
	}

	//	Once hit, in her second phase she tosses a chomper into Blitzcrank's lane just ahead of him; staying in the lane
	//	he runs into it: it explodes and stuns him.
	[Fact]
	public void HerChomperStunsBlitzcrankWhoRunsIntoIt()
	{
		try
		{
			BossRun.ToBoss("Piltover");
			Assert.True(Game.RunUntil(delegate { return BossRun.Manager.enabled; }, 20f));
			// Played until her first hit, which starts her second phase.
			Assert.True(BossRun.PlayUntil(delegate { return BossRun.Manager.currentHealth == BossRun.Manager.maxHealth - 1; }, 60f));
			// Let go of every key, so he stays in his lane.
			BossRun.Hold(KeyCode.None);
			Assert.True(Game.RunUntil(delegate { return GameObject.Find("chomper(Clone)") != null; }, 20f));
			GameObject chomper = GameObject.Find("chomper(Clone)");
			// His lane is taken once the chomper is out; it has to be the one the chomper lands
			// in.
			int lane = LaneManager.instance.ClosestLaneIndexToObject(BossRun.Player);
			// The chomper lies still once its toss is over.
			Assert.True(Game.RunUntil(delegate { return !chomper.GetComponent<TossedChomperMovementBehavior>().enabled; }, 3f));
			Assert.Equal(lane, LaneManager.instance.ClosestLaneIndexToObject(chomper.transform));
			BossEventListener listener = new BossEventListener("HitByBossAttackEvent");
			StunnedBehavior stunned = ChampionManager.instance.player.GetComponent<StunnedBehavior>();
			Assert.True(Game.RunUntil(delegate { return stunned.enabled; }, 3f));
			Assert.Contains("HitByBossAttackEvent", listener.heard);
			// The chomper that went off goes away once its animation is over.
			Assert.True(chomper.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled);
		}
		finally
		{
			BossRun.End();
		}
	}

	//	Once hit, she comes within reach, stays 1 s and drifts back to the screen's edge. Grabbed while drifting, she
	//	stops: the grab pulls her in, she is tossed and punched, and the fight goes on to her defeat.
	[Fact]
	public void GrabbedWhileDriftingBackSheIsTossedAndPunched()
	{
		try
		{
			BossRun.ToBoss("Piltover");
			Assert.True(Game.RunUntil(delegate { return BossRun.Manager.enabled; }, 20f));
			Assert.True(BossRun.PlayUntil(delegate { return BossRun.Manager.currentHealth == BossRun.Manager.maxHealth - 1; }, 60f));
			GameObject jinx = BossManager.instance.currentBossObject;
			JinxMoveBackToEdgeOfScreenBehavior drift = jinx.GetComponent<JinxMoveBackToEdgeOfScreenBehavior>();
			Assert.True(Game.RunUntil(delegate
			{
				float dy = jinx.transform.position.y - BossRun.Player.position.y;
				// Steers to her height, leaving 0.02 either way; done once she is drifting back
				// and within 0.03 of him.
				BossRun.Hold(dy > 0.02f ? KeyCode.UpArrow : dy < -0.02f ? KeyCode.DownArrow : KeyCode.None);
				return drift.enabled && Mathf.Abs(dy) < 0.03f;
			}, 30f));
			// The grab.
			Input.PressKey(KeyCode.Space);
			bool drifting = false;
			Assert.True(Game.RunUntil(delegate
			{
				// A parent on her means the grab has hold of her; until then the last drift state
				// is kept, so it tells if she was still drifting when caught.
				if (jinx.transform.parent != null)
				{
					return true;
				}
				drifting = drift.enabled;
				return false;
			}, 2f));
			Assert.True(drifting);
			Assert.True(BossRun.PlayUntil(delegate { return BossManager.instance.currentBoss == Enums.BossType.None; }, 60f));
		}
		finally
		{
			BossRun.End();
		}
	}
}
