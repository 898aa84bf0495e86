using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	Twitch, from the program's start (BossFight is in BossVeigarTests.cs): he shoots out of a manhole while the run
//	goes on, fights with his venom and is beaten by grabs and punches.
public class BossTwitchTests
{
	[Fact]
	public void TwitchComesFightsAndIsBeatenByGrabsAndPunches()
	{
		try
		{
			// Twitch is reached from a fresh start, on the Zaun background.
			BossRun.ToBoss("Zaun");
			HashSet<string> seen = BossFight.BeatBoss(Enums.BossType.Twitch, Constants.instance.TWITCH_GOLD);
			Assert.Contains("twitchManhole", seen);
			Assert.Contains("twitchShot", seen);
			Assert.Contains("venomCask", seen);
			Assert.Equal(Enums.BossType.VelKoz, BossManager.instance.nextBoss);
		}
		finally
		{
			BossFight.End();
		}
	}

	//	His venom cask: he moves to Blitzcrank's lane and throws it; its goop gives Blitzcrank running through it two
	//	stacks of deadly venom, which slow him while they last, one wearing off every timePerStack seconds.
	[Fact]
	public void TwitchsVenomCaskLeavesGoopWhoseDeadlyVenomSlowsBlitzcrankAWhile()
	{
		try
		{
			BossRun.ToBoss("Zaun");
			BossFight.ToFight();
			HashSet<string> seen = new HashSet<string>();
			// Blitzcrank keeps away from Twitch (false), so the fight is not cut short before a
			// cask lands.
			Assert.True(BossFight.PlayUntil(delegate { BossFight.Watch(seen); return seen.Contains("venomCaskGoop"); }, 30f, false));
			GameObject goop = GameObject.Find("venomCaskGoop(Clone)");
			// A tolerance of 0.03 picks the lane the goop lies in; Blitzcrank then stops there and
			// the goop reaches him.
			BossFight.ToLane(LaneManager.instance.ClosestLaneIndexToObject(goop.transform, 0.03f));

			GameObject player = ChampionManager.instance.player;
			DeadlyVenomBehavior venom = player.GetComponent<DeadlyVenomBehavior>();
			Assert.True(Game.RunUntil(delegate { return venom.enabled; }, 5f));
			Assert.Equal(2, venom.num);
			Assert.True(player.GetComponent<SlowPlayerBehavior>().enabled);
			Assert.NotNull(GameObject.Find("deadlyVenomEffect(Clone)"));

			//	A stack wears off timePerStack after the venom took hold (casks thrown meanwhile add theirs), and he stays slowed.
			float start = Time.time;
			// Another cask can raise the count while waiting, so only a fall below the highest
			// count seen counts as a stack wearing off.
			int last = venom.num;
			Assert.True(Game.RunUntil(delegate
			{
				bool dropped = venom.num < last;
				if (!dropped)
				{
					last = venom.num;
				}
				return dropped;
			}, venom.timePerStack + 0.1f));
			// Exactly one stack goes at a time, not the whole venom.
			Assert.Equal(last - 1, venom.num);
			Assert.InRange(Time.time - start, venom.timePerStack - 0.05f, venom.timePerStack + 0.05f);
			Assert.True(player.GetComponent<SlowPlayerBehavior>().enabled);
		}
		finally
		{
			BossFight.End();
		}
	}
}
