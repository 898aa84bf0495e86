using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	Lissandra, from the program's start: she glides in, fights with her ice shots, ice claws and frozen ground, and is
//	beaten by grabs and punches; her ice shot freezes Blitzcrank, who breaks out by tapping space.
public class BossLissandraTests
{
	[Fact]
	public void LissandraComesFightsAndIsBeatenByGrabsAndPunches()
	{
		try
		{
			BossRun.ToBoss("Freljord");
			HashSet<string> seen = BossRun.Beat(Enums.BossType.Lissandra, Enums.BossType.Veigar, Constants.instance.LISSANDRA_GOLD);
			Assert.Contains("LissandraSummonPorosBehavior", seen);
			Assert.Contains("LissandraShootingBehavior", seen);
			Assert.Contains("LissandraFireClawBehavior", seen);
			Assert.Contains("LissandraFreezeGroundBehavior", seen);
			// After her defeat the ground thaws within 3 s.
			Assert.True(Game.RunUntil(delegate { return !ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>().groundIsFrozen; }, 3f));
		}
		finally
		{
			BossRun.End();
		}
	}

	//	Blitzcrank stays where he is: Lissandra follows him into his lane and fires an ice shot; it freezes him, and
	//	five taps of space free him.
	[Fact]
	public void HerIceShotFreezesBlitzcrankWhoBreaksOutByTappingSpace()
	{
		try
		{
			BossRun.ToBoss("Freljord");
			Assert.True(Game.RunUntil(delegate { return BossRun.Manager.enabled; }, 20f));
			BossEventListener listener = new BossEventListener("HitByBossAttackEvent");
			FrozenBehavior frozen = ChampionManager.instance.player.GetComponent<FrozenBehavior>();
			Assert.True(Game.RunUntil(delegate { return frozen.enabled; }, 15f), "not frozen");
			Assert.Contains("HitByBossAttackEvent", listener.heard);
			Assert.False(ControlsManager.PlayerCanMove());
			//	Each tap shakes him; the next counts once the shake is over and space was let go.
			for (int i = 0; i < frozen.numTapsToFree; i++)
			{
				// The failure message names the body clip to show where he was left.
				Assert.True(Game.RunUntil(delegate { return frozen.isReadyForTaps; }, 2f), "not ready " + i + " frozen=" + frozen.enabled + " body=" + PlayerAnimationController.instance.bodyAnimator.CurrentClip.name);
				// One frame on each side of a press, so each press falls in a frame of its own.
				Engine.Frame();
				Input.PressKey(KeyCode.Space);
				Engine.Frame();
			}
			Assert.True(Game.RunUntil(delegate { return !frozen.enabled; }, 2f), "still frozen body=" + PlayerAnimationController.instance.bodyAnimator.CurrentClip.name);
		}
		finally
		{
			BossRun.End();
		}
	}
}
