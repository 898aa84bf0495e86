using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	Vel'Koz, from the program's start (BossFight is in BossVeigarTests.cs): he comes out of a rift, fights with
//	plasma fission, void rifts and his ray and is beaten by grabs and punches.
public class BossVelKozTests
{
	[Fact]
	public void VelKozComesFightsAndIsBeatenByGrabsAndPunches()
	{
		try
		{
			BossRun.ToBoss("Void");
			HashSet<string> seen = BossFight.BeatBoss(Enums.BossType.VelKoz, Constants.instance.VELKOZ_GOLD);
			Assert.Contains("plasmaFission", seen);
			Assert.Contains("plasmaFissionVertical", seen);
			Assert.Equal(Enums.BossType.Annie, BossManager.instance.nextBoss);
		}
		finally
		{
			BossFight.End();
		}
	}

	//	Plasma fission: a shot that meets Blitzcrank slows him all over (his lane changes and his run, with the
	//	camera), and while he is slowed Vel'Koz stops coming nearer; when it wears off he comes again.
	[Fact]
	public void PlasmaFissionSlowsBlitzcrankAndHoldsVelKozBackUntilItWearsOff()
	{
		try
		{
			BossRun.ToBoss("Void");
			BossFight.ToFight();
			GameObject player = ChampionManager.instance.player;
			FullSlowPlayerBehavior slow = player.GetComponent<FullSlowPlayerBehavior>();
			VelKozMoveTowardsPlayerBehavior movement = BossManager.instance.currentBossObject.GetComponent<VelKozMoveTowardsPlayerBehavior>();
			// Blitzcrank keeps away from Vel'Koz, so only a shot can slow him.
			Assert.True(BossFight.PlayUntil(delegate { return slow.enabled; }, 40f, false));
			Assert.True(player.GetComponent<SlowPlayerBehavior>().enabled);
			// The player and the camera are scaled by the same factor, so the run and the view
			// slow together.
			Assert.Equal(slow.horizontalSlowFactor, player.GetComponent<LocalTimeScale>().factor);
			Assert.Equal(slow.horizontalSlowFactor, Camera.main.GetComponent<LocalTimeScale>().factor);
			// While Blitzcrank is slowed, Vel'Koz must not move.
			Assert.False(movement.shouldMove);

			// It must wear off within timeToSlowFor, plus 0.1 s for frame timing.
			Assert.True(Game.RunUntil(delegate { return !slow.enabled; }, slow.timeToSlowFor + 0.1f));
			Assert.True(movement.shouldMove);
			// Once the slow ends, the player's factor must be back at 0.
			Assert.Equal(0f, player.GetComponent<LocalTimeScale>().factor);
		}
		finally
		{
			BossFight.End();
		}
	}
}
