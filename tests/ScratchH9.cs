using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchH9
{
	ITestOutputHelper output;
	public ScratchH9(ITestOutputHelper output) { this.output = output; }

	static void Click(string name)
	{
		GameObject button = GameObject.Find(name);
		Assert.NotNull(button);
		button.SendMessage("OnPress", true);
		button.SendMessage("OnPress", false);
		button.SendMessage("OnClick");
		Engine.Frame();
	}

	static string F(object o, string f) { return " " + f + "=" + o.GetType().GetField(f, System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance).GetValue(o); }

	static bool OnLevel(int level)
	{
		return Application.loadedLevel == level && !ScreenManager.instance.isChangingScreens;
	}

	public static void ToBoss(string area)
	{
		Game.ToTitleScreen();
		Click("skip to boss toggle");
		Click("unlock levels toggle");
		Click("play button");
		Assert.True(Game.RunUntil(delegate { return OnLevel(Constants.instance.INTRO_COMIC_SCREEN_INDEX); }, 5f));
		for (int i = 0; i < 6; i++)
		{
			Click("panel");
		}
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
		TutorialSequenceBehavior.instance.hasSeenTutorial = true;
		StartingGameInfoManager.shouldDisplayTutorialAgain = false;
		Input.HoldKey(KeyCode.UpArrow);
		Assert.True(Game.RunUntil(delegate { return PopupManager.instance.currentPopup == Enums.PopupType.GameOver; }, 60f));
		Input.ReleaseKey(KeyCode.UpArrow);
		Click("shop button");
		Assert.True(Game.RunUntil(delegate { return OnLevel(Constants.instance.SETUP_SCREEN_INDEX); }, 5f));
		Click("advance button");
		Click(area);
		Click("advance button");
		Assert.True(Game.RunUntil(delegate { return Application.loadedLevel == Constants.instance.GAME_SCREEN_INDEX; }, 5f));
	}


	//	One frame of play: keep out of the way of attacks, bump the poro about to pass, grab the boss when it is in
	//	reach, else grab a poro when no other is close.
	public static void Step(Func<Transform> grabbableBoss, Func<float, bool> dangerous)
	{
		Transform player = ChampionManager.instance.playerTransform;
		int playerLane = LaneManager.instance.ClosestLaneIndexToObject(player);
		Transform nearest = null;
		float nearestDx = 99f;
		float secondDx = 99f;
		for (int lane = 1; lane <= Constants.instance.NUM_LANES; lane++)
		{
			foreach (GameObject poro in LaneManager.instance.spawns[lane].laneContents)
			{
				if (poro == null || !poro.name.Contains("poro(Clone)") || poro.GetComponent<PoroCollisionBehavior>().hasStartedSqueeze) continue;
				float dx = poro.transform.position.x - player.position.x;
				if (dx < -0.05f) continue;
				if (dx < nearestDx) { secondDx = nearestDx; nearestDx = dx; nearest = poro.transform; }
				else if (dx < secondDx) secondDx = dx;
				break;
			}
		}
		float targetY = player.position.y;
		bool hasTarget = false;
		bool grab = false;
		float reach = 1.1f;
		Transform boss = grabbableBoss();
		if (nearest != null && nearestDx < 0.6f && LaneManager.instance.ClosestLaneIndexToObject(nearest) != playerLane && !dangerous(nearest.position.y))
		{
			targetY = nearest.position.y;
			hasTarget = true;
		}
		else if (boss != null && !dangerous(boss.position.y))
		{
			targetY = boss.position.y;
			hasTarget = true;
			grab = true;
			reach = 1.27f;
		}
		else if (nearest != null && !dangerous(nearest.position.y))
		{
			targetY = nearest.position.y;
			hasTarget = true;
			FirePoroOnOffBehavior fire = nearest.GetComponent<PoroCollisionBehavior>().fire;
			grab = nearestDx > 0.3f && secondDx > 2.3f && !(fire.enabled && fire.isOn);
		}
		if (dangerous(player.position.y) && (!hasTarget || Mathf.Abs(targetY - player.position.y) < 0.1f))
		{
			//	Step out to the nearest safe lane.
			hasTarget = false;
			for (int d = 1; d < 5 && !hasTarget; d++)
			{
				foreach (int lane in new int[] { playerLane - d, playerLane + d })
				{
					if (lane >= 1 && lane <= 5 && !dangerous(LaneManager.instance.lanes[lane].transform.position.y))
					{
						targetY = LaneManager.instance.lanes[lane].transform.position.y;
						hasTarget = true;
						grab = false;
						break;
					}
				}
			}
		}
		Input.ReleaseKey(KeyCode.Space);
		float dy = hasTarget ? targetY - player.position.y : 0f;
		if (dy > 0.013f) { Input.ReleaseKey(KeyCode.DownArrow); Input.HoldKey(KeyCode.UpArrow); }
		else if (dy < -0.013f) { Input.ReleaseKey(KeyCode.UpArrow); Input.HoldKey(KeyCode.DownArrow); }
		else
		{
			Input.ReleaseKey(KeyCode.UpArrow);
			Input.ReleaseKey(KeyCode.DownArrow);
			if (grab && (boss != null ? boss : nearest).position.x - player.position.x < reach && ControlsManager.PlayerCanGrab())
			{
				Input.PressKey(KeyCode.Space);
			}
		}
		Engine.Frame();
	}

	static bool AnnieDanger(float y)
	{
		Transform player = ChampionManager.instance.playerTransform;
		GameObject a = GameObject.Find("annie(Clone)");
		if (a == null) return false;
		if (a.GetComponent<AnnieChargeDisintegrateBehavior>().enabled && Mathf.Abs(a.transform.position.y - y) < 0.1f) return true;
		foreach (DisintegrateCollisionBehavior shot in UnityEngine.Object.FindObjectsOfType<DisintegrateCollisionBehavior>())
		{
			float dx = shot.transform.position.x - player.position.x;
			if (dx > -0.1f && dx < 1.5f && Mathf.Abs(shot.transform.position.y - 0.12f - y) < 0.1f) return true;
		}
		return false;
	}

	static Transform AnnieInReach()
	{
		GameObject a = GameObject.Find("annie(Clone)");
		if (a == null) return null;
		Transform player = ChampionManager.instance.playerTransform;
		GameObject t = GameObject.Find("tibbers(Clone)");
		if (t != null && t.GetComponent<BoxCollider>().enabled && t.transform.position.x - player.position.x < 1.2f && t.transform.position.x > player.position.x + 0.2f) return t.transform;
		if (!a.GetComponent<BoxCollider>().enabled || a.GetComponent<AnnieMoltenShieldBehavior>().isOn) return null;
		float dx = a.transform.position.x - player.position.x;
		return dx > 0.2f && dx < 1.27f ? a.transform : null;
	}

	[Fact]
	public void Annie()
	{
		try
		{
			ToBoss("TwistedTreeline");
			for (int i = 0; i < 120 * 60; i++)
			{
				BossTitleCardBehavior card = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
				if (card.enabled && F(card, "hasArrivedInMiddle").EndsWith("False") && F(card, "hasStartedTweens").EndsWith("True")) card.MakeFlash();
				int livesBefore = HealthManager.instance.lives;
				Step(AnnieInReach, AnnieDanger);
				if (HealthManager.instance.lives != livesBefore )
				{
					string l = "   lanes t=" + Time.time.ToString("0.00") + " lives " + livesBefore + "->" + HealthManager.instance.lives + " pl=" + LaneManager.instance.ClosestLaneIndexToObject(ChampionManager.instance.playerTransform) + " y=" + ChampionManager.instance.playerTransform.position.y.ToString("0.000") + " stun=" + ChampionManager.instance.player.GetComponent<StunnedBehavior>().enabled + " canGrab=" + ControlsManager.PlayerCanGrab() + " canMove=" + ControlsManager.PlayerCanMove(true) + " up=" + Input.GetKey(KeyCode.UpArrow) + " down=" + Input.GetKey(KeyCode.DownArrow) + " fire=" + ChampionManager.instance.player.GetComponent<FireBehavior>().enabled + ":";
					for (int lane = 1; lane <= 5; lane++)
					{
						l += " [" + lane + ":";
						foreach (GameObject p in LaneManager.instance.spawns[lane].laneContents) l += " " + (p.transform.position.x - ChampionManager.instance.playerTransform.position.x).ToString("0.00") + (p.GetComponent<RunAwayFromPlayerBehavior>().speedType == Enums.PoroSpeed.Fire ? "F" : "");
						l += "]";
					}
					output.WriteLine(l);
				}
				foreach (PoroCollisionBehavior pc in UnityEngine.Object.FindObjectsOfType<PoroCollisionBehavior>())
					if (pc.transform.position.x - ChampionManager.instance.playerTransform.position.x < -0.4f && false)
					{
						output.WriteLine("      poro " + pc.name + " dx=" + (pc.transform.position.x - ChampionManager.instance.playerTransform.position.x).ToString("0.00") + " y=" + pc.transform.position.y.ToString("0.00") + " active=" + pc.gameObject.activeInHierarchy + " pulled=" + pc.hasBeenPulled + " squeeze=" + pc.hasStartedSqueeze + " parent=" + (pc.transform.parent == null ? "-" : pc.transform.parent.name) + " bumpback=" + pc.GetComponent<RunBackToRightSideBehavior>().enabled + " t=" + Time.time.ToString("0.00") + " inLane=" + LaneManager.instance.spawns[LaneManager.instance.ClosestLaneIndexToObject(pc.transform)].laneContents.Contains(pc.gameObject));
					}
				if (i % 30 != 0) continue;
				GameObject a = GameObject.Find("annie(Clone)");
				string s = "t=" + Time.time.ToString("0.0") + " boss=" + BossManager.instance.currentBoss + " lives=" + HealthManager.instance.lives + " gold=" + CurrencyManager.instance.currentGold;
				if (a != null)
				{
					AnnieBossManager m = AnnieBossManager.instance;
					s += " annie " + (a.transform.position - ChampionManager.instance.playerTransform.position) + " mgr=" + m.enabled + " phase=" + m.currentPhase + " next=" + m.nextAction + " hp=" + m.currentHealth + " box=" + a.GetComponent<BoxCollider>().enabled;
					foreach (MonoBehaviour b in a.GetComponents<MonoBehaviour>()) if (b.enabled && !(b is LocalTimeScale || b is RunAlongTrackBehavior || b is ShadowBehavior || b is AdjustZPositionBasedOnYPosition || b is AnnieCollisionBehavior || b is AnnieBossManager|| b is AnnieAnimationController)) s += " " + b.GetType().Name.Replace("Annie", "").Replace("Behavior", "");
				}
				GameObject t = GameObject.Find("tibbers(Clone)");
				if (t != null)
				{
					s += " | tib " + (t.transform.position - ChampionManager.instance.playerTransform.position) + " grown=" + TibbersAnimationController.instance.isGrown + " box=" + t.GetComponent<BoxCollider>().enabled + " clip=" + TibbersAnimationController.instance.bodyAnimator.CurrentClip.name;
					foreach (MonoBehaviour b in t.GetComponents<MonoBehaviour>()) if (b.enabled && !(b is LocalTimeScale || b is ShadowBehavior || b is TibbersCollisionBehavior || b is TibbersAnimationController)) s += " " + b.GetType().Name.Replace("Tibbers", "").Replace("Behavior", "");
				}
				output.WriteLine(s);
				if (EndGameBehavior.instance.gameIsOver) break;
			}
		}
		finally
		{
			DebugData.SkipToBoss = false;
			DebugData.AreLevelsUnlocked = false;
		}
	}
}
