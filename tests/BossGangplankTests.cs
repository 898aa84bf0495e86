using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	Gangplank, from the program's start (BossFight is in BossVeigarTests.cs): he swings in, fights with his pistol
//	and his cannons and is beaten by grabs and punches; his parrley slows Blitzcrank in its lane only.
public class BossGangplankTests
{
	[Fact]
	public void GangplankComesFightsAndIsBeatenByGrabsAndPunches()
	{
		try
		{
			BossRun.ToBoss("Bilgewater");
			// Returns what was seen during the fight; his parrley and cannonball are among it.
			HashSet<string> seen = BossFight.BeatBoss(Enums.BossType.Gangplank, Constants.instance.GANGPLANK_GOLD);
			Assert.Contains("parrley", seen);
			Assert.Contains("cannonball", seen);
			Assert.Equal(Enums.BossType.Twitch, BossManager.instance.nextBoss);
		}
		finally
		{
			BossFight.End();
		}
	}

	//	His parrley: he aims at Blitzcrank's lane and shoots along it; a shot slows Blitzcrank if he is still in its lane
	//	when it comes, and passes him by if he has left it.
	[Fact]
	public void GangplanksParrleySlowsBlitzcrankInItsLaneOnly()
	{
		try
		{
			BossRun.ToBoss("Bilgewater");
			BossFight.ToFight();
			Transform player = ChampionManager.instance.playerTransform;
			SlowPlayerBehavior slow = player.GetComponent<SlowPlayerBehavior>();
			Assert.True(BossFight.PlayUntil(delegate { return GameObject.Find("parrley(Clone)") != null; }, 30f, false));
			Transform shot = GameObject.Find("parrley(Clone)").transform;
			// The shot flies 0.31 over its lane's line, the same 0.31 taken off its height below.
			int lane = LaneManager.instance.ClosestLaneIndexToObject(shot, -0.31f);
			// Two lanes away from the shot: lane 1 goes to 3, lane 4 to 2.
			BossFight.ToLane(lane >= 3 ? lane - 2 : lane + 2);
			bool missed = false;
			bool hit = false;
			float end = Time.time + 20f;
			// Shots are watched until one has hit him and one has missed, or for 20 s.
			while ((!missed || !hit) && Time.time < end)
			{
				//	How far the shot's line is from his lane (he follows Blitzcrank up and down while he aims, so a shot can fly
				//	between lanes): within a lane's two thirds it meets him, beyond a lane and a third it misses.
				float off = Mathf.Abs(shot.position.y - 0.31f - player.position.y);
				// A shot is done once it is gone or 0.3 behind him.
				Assert.True(Game.RunUntil(delegate { return !shot.gameObject.activeSelf || shot.position.x < player.position.x - 0.3f; }, 3f));
				//	A shot that meets him goes back to its pool; one that misses him flies on.
				if (off < 0.1f)
				{
					Assert.False(shot.gameObject.activeSelf);
					Assert.True(slow.enabled);
					hit = true;
				}
				else if (off > 0.2f)
				{
					Assert.True(shot.gameObject.activeSelf);
					missed = true;
				}

				//	He stays put: the shots that follow are aimed at his lane (the next one still ahead of him).
				Assert.True(Game.RunUntil(delegate
				{
					foreach (GameObject obj in Engine.AllGameObjects())
					{
						// The next shot is the first active one still ahead of him.
						if (obj.activeInHierarchy && obj.name == "parrley(Clone)" && obj.transform.position.x > player.position.x)
						{
							shot = obj.transform;
							return true;
						}
					}
					return false;
				}, 5f));
			}
			Assert.True(hit);
			Assert.True(missed);
		}
		finally
		{
			BossFight.End();
		}
	}
}
