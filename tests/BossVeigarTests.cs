using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

//	Fighting a boss with the keys, once BossRun has reached it from the program's start (the boss tests of Veigar,
//	Gangplank, Twitch and Vel'Koz share it).
static class BossFight
{
	static Transform Player
	{
		get { return ChampionManager.instance.playerTransform; }
	}

	//	The debug switches and the starting game's info are the program's, not the save's: a test leaves them as a new
	//	program has them.
	public static void End()
	{
		// Releases any arrow still held, so no key stays down into the next test.
		Hold(KeyCode.None);
		DebugData.SkipToBoss = false;
		DebugData.AreLevelsUnlocked = false;
		StartingGameInfoManager.startingSummonBoss = false;
		StartingGameInfoManager.startingBackground = Enums.BackgroundAreas.SummonersRift;
		StartingGameInfoManager.startingNextBoss = Enums.BossType.None;
	}

	//	The boss is on and not being hit: its fight is under way.
	public static bool Fighting
	{
		get
		{
			BossAttackManager manager = BossManager.instance.currentManager;
			return manager != null && manager.enabled && !manager.isBeingHit;
		}
	}

	/// <summary>
	/// The one arrow key now down. Hold only presses or releases when the key changes, and never
	/// holds two at once.
	/// </summary>
	static KeyCode held = KeyCode.None;

	static void Hold(KeyCode key)
	{
		if (held == key)
		{
			return;
		}
		// The old key is released before the new one is pressed.
		if (held != KeyCode.None)
		{
			Input.ReleaseKey(held);
		}
		held = key;
		if (key != KeyCode.None)
		{
			Input.HoldKey(key);
		}
	}

	static float LaneY(int lane)
	{
		return LaneManager.instance.lanes[lane].transform.position.y;
	}

	//	How far ahead of Blitzcrank the first poro that comes at him in the lane is (99 when none comes).
	static float Coming(int lane)
	{
		foreach (GameObject obj in LaneManager.instance.spawns[lane].laneContents)
		{
			// Poros that match the camera, are being squeezed or run back to the right are
			// skipped, since they are not coming at him.
			if (!obj.name.Contains("poro(Clone)") || obj.GetComponent<RunAwayFromPlayerBehavior>().matchCamera
				|| obj.GetComponent<PoroCollisionBehavior>().hasStartedSqueeze || obj.GetComponent<RunBackToRightSideBehavior>().enabled)
			{
				continue;
			}
			float dx = obj.transform.position.x - Player.position.x;
			// A poro up to 0.05 behind him still counts; the first in list order that qualifies is
			// returned, not the smallest distance.
			if (dx > -0.05f)
			{
				return dx;
			}
		}
		return 99f;
	}

	//	The near edge of the boss's box: the grab reaches 1.1 ahead of Blitzcrank.
	static float NearEdge(GameObject boss)
	{
		BoxCollider box = boss.GetComponent<BoxCollider>();
		// The box centre and size are taken along x: a boss at x 5 with centre 0 and width 1 has
		// its near edge at 4.5.
		return boss.transform.position.x + box.center.x - box.size.x / 2f;
	}

	//	One frame of a player's play: he runs into the lane of a poro about to get past him (bumping it back), grabs
	//	the boss once it is in reach in a lane (unless he keeps away from it), else grabs the nearest poro when no other
	//	one is close.
	public static void Play(bool grabBoss)
	{
		GameObject boss = BossManager.instance.currentBossObject;
		// Lanes are numbered from 1, so index 0 is unused.
		float[] ahead = new float[Constants.instance.NUM_LANES + 1];
		int urgent = -1;
		int nearest = -1;
		for (int lane = 1; lane <= Constants.instance.NUM_LANES; lane++)
		{
			ahead[lane] = Coming(lane);
			// A poro closer than 0.35 is about to get past. Of several, the closest one wins.
			if (ahead[lane] < 0.35f && (urgent < 0 || ahead[lane] < ahead[urgent]))
			{
				urgent = lane;
			}
			// 99 means no poro, so such a lane is never the nearest.
			if (ahead[lane] < 99f && (nearest < 0 || ahead[lane] < ahead[nearest]))
			{
				nearest = lane;
			}
		}
		int target = -1;
		bool grab = false;
		if (urgent > 0)
		{
			target = urgent;
		}
		else if (grabBoss && boss != null && Fighting && NearEdge(boss) - Player.position.x < 1.12f && NearEdge(boss) - Player.position.x > 0.3f
			&& Mathf.Abs(boss.transform.position.y - LaneY(LaneManager.instance.ClosestLaneIndexToObject(boss.transform))) < 0.05f)
		{
			target = LaneManager.instance.ClosestLaneIndexToObject(boss.transform);
			// He moves to the boss's lane at once, but grabs only once the boss is within 0.02 of
			// it.
			grab = Mathf.Abs(boss.transform.position.y - LaneY(target)) < 0.02f;
		}
		else if (nearest > 0)
		{
			target = nearest;
			// A poro is grabbed only between 0.3 and 0.9 ahead. If another lane has one within 1,
			// he does not grab, so that poro is not left free while the grab is out.
			grab = ahead[nearest] < 0.9f && ahead[nearest] > 0.3f;
			for (int lane = 1; lane <= Constants.instance.NUM_LANES; lane++)
			{
				if (lane != nearest && ahead[lane] < 1f)
				{
					grab = false;
				}
			}
		}
		if (target < 0)
		{
			Hold(KeyCode.None);
			return;
		}
		// Within 0.02 of the lane counts as in it. Only then are the arrows let go and a grab
		// made.
		float dy = Player.position.y - LaneY(target);
		if (dy < -0.02f)
		{
			Hold(KeyCode.UpArrow);
		}
		else if (dy > 0.02f)
		{
			Hold(KeyCode.DownArrow);
		}
		else
		{
			Hold(KeyCode.None);
			// Space is pressed only when the game would take a grab.
			if (grab && ControlsManager.PlayerCanGrab())
			{
				Input.PressKey(KeyCode.Space);
			}
		}
	}

	//	Plays until the condition holds; false when it did not within the given seconds.
	public static bool PlayUntil(Func<bool> condition, float seconds, bool grabBoss = true)
	{
		return Game.RunUntil(delegate
		{
			// The condition is checked before each frame's play, so nothing is pressed once it
			// holds.
			if (condition())
			{
				return true;
			}
			Play(grabBoss);
			return false;
		}, seconds);
	}

	//	Moves Blitzcrank to the lane and lets go of the keys.
	public static void ToLane(int lane)
	{
		Assert.True(Game.RunUntil(delegate
		{
			float dy = Player.position.y - LaneY(lane);
			Hold(dy < -0.02f ? KeyCode.UpArrow : (dy > 0.02f ? KeyCode.DownArrow : KeyCode.None));
			// Done once no arrow is needed, that is, within 0.02 of the lane; it must be reached
			// within 2 s.
			return held == KeyCode.None;
		}, 2f));
	}

	//	The names of the objects a boss spawned (its attacks), as they come.
	public static void Watch(HashSet<string> seen)
	{
		foreach (GameObject obj in Engine.AllGameObjects())
		{
			// Only active root objects with a Unity "(Clone)" name count. The set keeps each name
			// once.
			if (obj.activeInHierarchy && obj.transform.parent == null && obj.name.EndsWith("(Clone)"))
			{
				seen.Add(obj.name.Replace("(Clone)", string.Empty));
			}
		}
	}

	//	Plays (keeping away from the boss) until its fight is under way.
	public static void ToFight()
	{
		Assert.True(PlayUntil(delegate { return Fighting; }, 30f, false));
	}

	//	The fight from the boss's summoning to its defeat: it comes with its title card, its fight starts, the
	//	player beats it by grabs and punches (each a hit), and its gold is added.
	public static HashSet<string> BeatBoss(Enums.BossType boss, int gold)
	{
		HashSet<string> seen = new HashSet<string>();
		Assert.Equal(boss, BossManager.instance.currentBoss);
		Assert.True(PlayUntil(delegate { Watch(seen); return GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>().enabled
			|| GameObject.Find("bossTitleCard").GetComponent<GangplankTitleCardBehavior>().enabled; }, 20f));
		Assert.True(PlayUntil(delegate { Watch(seen); return Fighting; }, 20f));
		BossAttackManager manager = BossManager.instance.currentManager;
		// The fight starts at full health.
		Assert.Equal(manager.maxHealth, manager.currentHealth);
		int goldBefore = 0;
		// Hits are awaited one at a time, each within 60 s.
		for (int hits = 1; hits <= manager.maxHealth; hits++)
		{
			Assert.True(PlayUntil(delegate { Watch(seen); return manager.currentHealth == manager.maxHealth - hits; }, 60f));
			// After the loop this is the gold at the last hit. Poros grabbed later may add more,
			// so the check below uses >=.
			goldBefore = CurrencyManager.instance.currentGold;
		}
		Assert.True(PlayUntil(delegate { Watch(seen); return BossManager.instance.currentBoss == Enums.BossType.None; }, 20f));
		Assert.True(Game.RunUntil(delegate { return CurrencyManager.instance.currentGold >= goldBefore + gold; }, 10f));
		// Beating the boss must not end the game.
		Assert.False(EndGameBehavior.instance.gameIsOver);
		return seen;
	}
}

//	Veigar, from the program's start: he floats in, fights with his spells and is beaten by grabs and punches; his
//	fat poro spell fattens a lane's poros and lets him go on.
public class BossVeigarTests
{
	[Fact]
	public void VeigarComesFightsAndIsBeatenByGrabsAndPunches()
	{
		try
		{
			// Veigar is reached from a fresh start, on the Bandle City background.
			BossRun.ToBoss("BandleCity");
			HashSet<string> seen = BossFight.BeatBoss(Enums.BossType.Veigar, Constants.instance.VEIGAR_GOLD);
			Assert.Contains("veigarBalloons", seen);
			Assert.Contains("primordialBurst", seen);
			Assert.Contains("eventHorizon", seen);
			Assert.Equal(Enums.BossType.Gangplank, BossManager.instance.nextBoss);
		}
		finally
		{
			BossFight.End();
		}
	}

	//	His fat poro spell: he moves to a lane whose first poros run at Blitzcrank, makes them fat, and goes on with his
	//	next action.
	[Fact]
	public void VeigarsFatPoroSpellFattensALaneAndHeGoesOn()
	{
		try
		{
			BossRun.ToBoss("BandleCity");
			BossFight.ToFight();
			HashSet<string> seen = new HashSet<string>();
			// Blitzcrank keeps away from Veigar, so he is not hit before the spell.
			Assert.True(BossFight.PlayUntil(delegate { BossFight.Watch(seen); return seen.Contains("veigarFatPoroEffect"); }, 40f, false));
			bool fat = false;
			for (int lane = 1; lane <= Constants.instance.NUM_LANES; lane++)
			{
				foreach (GameObject obj in LaneManager.instance.spawns[lane].laneContents)
				{
					RunAwayFromPlayerBehavior run = obj.GetComponent<RunAwayFromPlayerBehavior>();
					// Any poro of Fat speed in any lane shows the spell worked.
					fat = fat || (run != null && run.speedType == Enums.PoroSpeed.Fat);
				}
			}
			Assert.True(fat);
			Assert.True(BossFight.PlayUntil(delegate { return VeigarBossManager.instance.nextAction != Enums.VeigarActions.None; }, 5f, false));
		}
		finally
		{
			BossFight.End();
		}
	}
}
