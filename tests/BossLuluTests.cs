using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	Lulu and Pix, from the program's start: she runs in, fights with Whimsy, her shielded poros and Pix, and is beaten
//	by grabs and punches; Whimsy turns Blitzcrank into a cupcake who cannot grab.
public class BossLuluTests
{
	[Fact]
	public void LuluComesFightsAndIsBeatenByGrabsAndPunches()
	{
		try
		{
			BossRun.ToBoss("Glade");
			// Pix is there from the start of her fight and gone once she is beaten.
			Assert.NotNull(GameObject.Find("pix(Clone)"));
			HashSet<string> seen = BossRun.Beat(Enums.BossType.Lulu, Enums.BossType.Lissandra, Constants.instance.LULU_GOLD);
			Assert.Contains("LuluSummonPorosBehavior", seen);
			Assert.Contains("LuluWhimsyShootingBehavior", seen);
			Assert.Contains("LuluFireWhimsyShotBehavior", seen);
			Assert.Contains("LuluShieldPorosBehavior", seen);
			Assert.Contains("LuluSlowBlitzBehavior", seen);
			Assert.Null(GameObject.Find("pix(Clone)"));
		}
		finally
		{
			BossRun.End();
		}
	}

	//	Blitzcrank stays where he is: Lulu follows him into his lane and shoots Whimsy; he is a cupcake, who cannot grab,
	//	until it wears off.
	[Fact]
	public void WhimsyTurnsBlitzcrankIntoACupcakeWhoCannotGrab()
	{
		try
		{
			BossRun.ToBoss("Glade");
			Assert.True(Game.RunUntil(delegate { return BossRun.Manager.enabled; }, 20f));
			BossEventListener listener = new BossEventListener("HitByBossAttackEvent");
			WhimsyTransformBehavior whimsy = ChampionManager.instance.player.GetComponent<WhimsyTransformBehavior>();
			Assert.True(Game.RunUntil(delegate { return whimsy.enabled; }, 15f));
			Assert.Contains("HitByBossAttackEvent", listener.heard);
			Assert.False(ControlsManager.PlayerCanGrab());
			// His body clip's name starts with "cupcake".
			Assert.StartsWith("cupcake", PlayerAnimationController.instance.bodyAnimator.CurrentClip.name);
			// It wears off within its time and 0.1 s.
			Assert.True(Game.RunUntil(delegate { return !whimsy.enabled; }, whimsy.timeToWearOff + 0.1f));
		}
		finally
		{
			BossRun.End();
		}
	}
}
