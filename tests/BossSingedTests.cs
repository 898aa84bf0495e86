using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	Singed, from the program's start: he runs in, fights with his poison trail and his flung poros, and is beaten by
//	grabs and punches; his poison trail slows Blitzcrank down.
public class BossSingedTests
{
	[Fact]
	public void SingedComesFightsAndIsBeatenByGrabsAndPunches()
	{
		try
		{
			// The Singed fight is reached from a fresh start, on the Summoner's Rift background.
			BossRun.ToBoss("SummonersRift");
			HashSet<string> seen = BossRun.Beat(Enums.BossType.Singed, Enums.BossType.Jinx, Constants.instance.SINGED_GOLD);
			Assert.Contains("SingedSummonPorosBehavior", seen);
			Assert.Contains("SingedPoisonTrailBehavior", seen);
			Assert.Contains("SingedFlingBehavior", seen);
			Assert.Contains("SingedTossedBodyMovementBehavior", seen);
			Assert.Contains("SingedPunchedBodyMovementBehavior", seen);
		}
		finally
		{
			// Runs even when an assert fails, so the next test starts with the static switches
			// reset.
			BossRun.End();
		}
	}

	//	Blitzcrank, staying in the middle lane, runs into the poison trail Singed lays across it: he is slowed, and the
	//	hit is counted (HitByBossAttackEvent).
	[Fact]
	public void HisPoisonTrailSlowsBlitzcrankWhoRunsIntoIt()
	{
		try
		{
			BossRun.ToBoss("SummonersRift");
			Assert.True(Game.RunUntil(delegate { return BossRun.Manager.enabled; }, 20f));
			// The listener is made before the trail is on, so a hit from the first trail is not
			// missed.
			BossEventListener listener = new BossEventListener("HitByBossAttackEvent");
			SingedPoisonTrailBehavior trail = BossManager.instance.currentBossObject.GetComponent<SingedPoisonTrailBehavior>();
			Assert.True(Game.RunUntil(delegate { return trail.enabled; }, 10f));
			// No key has been pressed, so Blitzcrank is still in lane 3, the middle one the trail
			// crosses.
			Assert.Equal(3, LaneManager.instance.ClosestLaneIndexToObject(BossRun.Player));
			SlowPlayerBehavior slow = ChampionManager.instance.player.GetComponent<SlowPlayerBehavior>();
			Assert.True(Game.RunUntil(delegate { return slow.enabled; }, 5f));
			Assert.Contains("HitByBossAttackEvent", listener.heard);
		}
		finally
		{
			BossRun.End();
		}
	}
}
