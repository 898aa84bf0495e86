/*
 * Tracks which boss is active in a run and routes generic requests to that boss's own singleton
 * manager, animation controller, scene object and gold value by switching on currentBoss.
 * SummonBoss copies nextBoss into currentBoss and advances nextBoss. DefeatBoss sets currentBoss
 * back to None, so between fights the per-boss lookups give null, zero or an empty string.
 * StartBossMusic arms a soft-update callback that starts the opening clip so it ends at a given
 * time and then chains into the boss theme. The bonus methods compute streak gold from a defeat
 * count, and a one-time breakthrough reward stored in save data for each boss and champion pair.
 */
using System;
using UnityEngine;

public class BossManager : MonoBehaviour
{
	/// <summary>
	/// Set to the most recent instance in Awake and read through the instance property.
	/// </summary>
	private static BossManager mInstance;

	[HideInInspector]
	public Enums.BossType currentBoss;

	/// <summary>
	/// Boss that the next SummonBoss call spawns; SummonBoss increments it, so bosses come in enum
	/// order. The inspector value is copied into StartingGameInfoManager on a first load and
	/// restored from there on later loads.
	/// </summary>
	public Enums.BossType nextBoss;

	/// <summary>
	/// Seconds StartBossMusic was given to wait before the flash.
	/// </summary>
	private float baseMusicTime;

	/// <summary>
	/// Elapsed seconds at which the opening clip must start so that it ends at baseMusicTime.
	/// </summary>
	private float introMusicTime;

	/// <summary>
	/// Seconds MusicUpdate has accumulated since StartBossMusic.
	/// </summary>
	private float currentMusicTime;

	/// <summary>
	/// Cleared by StartBossMusic and set by PlayBossMusic once the theme has been started.
	/// </summary>
	public bool hasStartedPlayingMusic;

	/// <summary>
	/// Incremented by CheckForConsecutiveKills and reset to zero in Awake and on every level load.
	/// </summary>
	public int numBossesDefeatedThisGame;

	public static BossManager instance
	{
		get
		{
			return mInstance;
		}
	}

	/// <summary>
	/// Searches the scene by the spawned clone's name on every access, so each use repeats the
	/// search; gives null for None, for BaronNashor when no object has that name, or when the clone
	/// is absent.
	/// </summary>
	public GameObject currentBossObject
	{
		get
		{
			switch (currentBoss)
			{
			case Enums.BossType.Singed:
				return GameObject.Find("singed(Clone)");
			case Enums.BossType.Lissandra:
				return GameObject.Find("lissandra(Clone)");
			case Enums.BossType.Jinx:
				return GameObject.Find("jinx(Clone)");
			case Enums.BossType.Lulu:
				return GameObject.Find("lulu(Clone)");
			case Enums.BossType.Twitch:
				return GameObject.Find("twitch(Clone)");
			case Enums.BossType.Katarina:
				return GameObject.Find("katarina(Clone)");
			case Enums.BossType.Veigar:
				return GameObject.Find("veigar(Clone)");
			case Enums.BossType.Gangplank:
				return GameObject.Find("gangplank(Clone)");
			case Enums.BossType.Annie:
				return GameObject.Find("annie(Clone)");
			case Enums.BossType.VelKoz:
				return GameObject.Find("velkoz(Clone)");
			case Enums.BossType.BaronNashor:
				return GameObject.Find("baronNasher(Clone)");
			default:
				return null;
			}
		}
	}

	/// <summary>
	/// Builds the key from the lowercased enum name, so Singed gives "singedtitlecard name"; None
	/// returns an empty string without a lookup.
	/// </summary>
	public string localizedBossName
	{
		get
		{
			string bossName = currentBoss.ToString().ToLower();
			if (bossName != string.Empty && bossName != "none")
			{
				return Localization.Get(bossName + "titlecard name");
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// Gold comes from Constants for each named boss; None gives 0.
	/// </summary>
	public int bossGold
	{
		get
		{
			switch (currentBoss)
			{
			case Enums.BossType.Singed:
				return Constants.instance.SINGED_GOLD;
			case Enums.BossType.Jinx:
				return Constants.instance.JINX_GOLD;
			case Enums.BossType.Lulu:
				return Constants.instance.LULU_GOLD;
			case Enums.BossType.Lissandra:
				return Constants.instance.LISSANDRA_GOLD;
			case Enums.BossType.Veigar:
				return Constants.instance.VEIGAR_GOLD;
			case Enums.BossType.Gangplank:
				return Constants.instance.GANGPLANK_GOLD;
			case Enums.BossType.Twitch:
				return Constants.instance.TWITCH_GOLD;
			case Enums.BossType.VelKoz:
				return Constants.instance.VELKOZ_GOLD;
			case Enums.BossType.Annie:
				return Constants.instance.ANNIE_GOLD;
			case Enums.BossType.Katarina:
				return Constants.instance.KATARINA_GOLD;
			case Enums.BossType.BaronNashor:
				return Constants.instance.NASHOR_GOLD;
			default:
				return 0;
			}
		}
	}

	/// <summary>
	/// Gives 0 when no boss manager is active, such as between fights.
	/// </summary>
	public int bossHealth
	{
		get
		{
			if (currentManager != null)
			{
				return currentManager.currentHealth;
			}
			return 0;
		}
	}

	public bool bossIsBeingHit
	{
		get
		{
			return currentManager != null && currentManager.isBeingHit;
		}
	}

	/// <summary>
	/// Maps currentBoss to that boss's singleton attack manager; None gives null, which bossHealth,
	/// bossIsBeingHit and EndBossAttacks check for.
	/// </summary>
	public BossAttackManager currentManager
	{
		get
		{
			switch (currentBoss)
			{
			case Enums.BossType.Singed:
				return SingedBossManager.instance;
			case Enums.BossType.Jinx:
				return JinxBossManager.instance;
			case Enums.BossType.Lissandra:
				return LissandraBossManager.instance;
			case Enums.BossType.Lulu:
				return LuluBossManager.instance;
			case Enums.BossType.Twitch:
				return TwitchBossManager.instance;
			case Enums.BossType.Katarina:
				return KatarinaBossManager.instance;
			case Enums.BossType.Veigar:
				return VeigarBossManager.instance;
			case Enums.BossType.Gangplank:
				return GangplankBossManager.instance;
			case Enums.BossType.Annie:
				return AnnieBossManager.instance;
			case Enums.BossType.VelKoz:
				return VelKozBossManager.instance;
			case Enums.BossType.BaronNashor:
				return BaronNasherBossManager.instance;
			default:
				return null;
			}
		}
	}

	/// <summary>
	/// Has no BaronNashor case, so both BaronNashor and None return null.
	/// </summary>
	public BossAnimationController currentAnimationController
	{
		get
		{
			switch (currentBoss)
			{
			case Enums.BossType.Singed:
				return SingedAnimationController.instance;
			case Enums.BossType.Lissandra:
				return LissandraAnimationController.instance;
			case Enums.BossType.Jinx:
				return JinxAnimationController.instance;
			case Enums.BossType.Lulu:
				return LuluAnimationController.instance;
			case Enums.BossType.Twitch:
				return TwitchAnimationController.instance;
			case Enums.BossType.Katarina:
				return KatarinaAnimationController.instance;
			case Enums.BossType.Veigar:
				return VeigarAnimationController.instance;
			case Enums.BossType.Gangplank:
				return GangplankAnimationController.instance;
			case Enums.BossType.Annie:
				return AnnieAnimationController.instance;
			case Enums.BossType.VelKoz:
				return VelKozAnimationController.instance;
			default:
				return null;
			}
		}
	}

	/// <summary>
	/// The StartingGameInfoManager copy is written only when previousLevelIndex is zero or less, so
	/// arriving from another screen keeps the stored nextBoss instead of the inspector value.
	/// </summary>
	private void Awake()
	{
		mInstance = this;
		currentBoss = Enums.BossType.None;
		if (ScreenManager.instance.previousLevelIndex <= 0)
		{
			StartingGameInfoManager.startingNextBoss = nextBoss;
		}
		numBossesDefeatedThisGame = 0;
	}

	/// <summary>
	/// When arriving from another screen, restores the nextBoss that StartingGameInfoManager held,
	/// and resets the defeat count for the new run.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		if (ScreenManager.instance.previousLevelIndex > 0)
		{
			nextBoss = StartingGameInfoManager.startingNextBoss;
		}
		numBossesDefeatedThisGame = 0;
	}

	/// <summary>
	/// Takes the queued boss and advances the queue before spawning, with speed reinitialised
	/// first. startingSummonBoss stays true until DefeatBoss. ControlsManager reads it on a
	/// game-screen load to decide whether control starts on.
	/// </summary>
	public void SummonBoss(SpawnManager spawn)
	{
		currentBoss = nextBoss;
		nextBoss++;
		StartingGameInfoManager.startingSummonBoss = true;
		SpeedManager.instance.InitSpeed();
		spawn.SpawnBoss(currentBoss);
		StartingGameInfoManager.startingSummonBoss = true;
	}

	/// <summary>
	/// Clears the active boss, so the per-boss lookups return null or zero, and lowers the summon
	/// flag that SummonBoss raised.
	/// </summary>
	public void DefeatBoss()
	{
		currentBoss = Enums.BossType.None;
		StartingGameInfoManager.startingSummonBoss = false;
	}

	/// <summary>
	/// Only increments the per-run defeat count.
	/// </summary>
	public void CheckForConsecutiveKills()
	{
		numBossesDefeatedThisGame++;
	}

	/// <summary>
	/// Does nothing when the boss clone is not found; BaronNashor has no case and is ignored.
	/// </summary>
	public void GrabPoroForMovement()
	{
		if (currentBossObject != null)
		{
			switch (currentBoss)
			{
			case Enums.BossType.Singed:
				currentBossObject.GetComponent<SingedMoveTowardsPlayerBehavior>().GrabPoro();
				break;
			case Enums.BossType.Lissandra:
				currentBossObject.GetComponent<LissandraMoveTowardsPlayerBehavior>().GrabPoro();
				break;
			case Enums.BossType.Jinx:
				currentBossObject.GetComponent<JinxMoveTowardsPlayerBehavior>().GrabPoro();
				break;
			case Enums.BossType.Lulu:
				currentBossObject.GetComponent<LuluMoveTowardsPlayerBehavior>().GrabPoro();
				break;
			case Enums.BossType.Twitch:
				currentBossObject.GetComponent<TwitchMoveTowardsPlayerBehavior>().GrabPoro();
				break;
			case Enums.BossType.Katarina:
				currentBossObject.GetComponent<KatarinaMoveTowardsPlayerBehavior>().GrabPoro();
				break;
			case Enums.BossType.Veigar:
				currentBossObject.GetComponent<VeigarMoveTowardsPlayerBehavior>().GrabPoro();
				break;
			case Enums.BossType.Gangplank:
				currentBossObject.GetComponent<GangplankMoveTowardsPlayerBehavior>().GrabPoro();
				break;
			case Enums.BossType.Annie:
				currentBossObject.GetComponent<AnnieMoveTowardsPlayerBehavior>().GrabPoro();
				break;
			case Enums.BossType.VelKoz:
				currentBossObject.GetComponent<VelKozMoveTowardsPlayerBehavior>().GrabPoro();
				break;
			}
		}
	}

	/// <summary>
	/// Stops attacks through the boss manager when one exists, then turns off the boss's chase
	/// behavior and plays its running animation. The switch uses currentBossObject directly, so
	/// each listed boss expects its clone to be in the scene; BaronNashor and None skip this step.
	/// </summary>
	public void EndBossAttacks()
	{
		if (currentManager != null)
		{
			currentManager.StopAttacks();
		}
		switch (currentBoss)
		{
		case Enums.BossType.Singed:
			currentBossObject.GetComponent<SingedMoveTowardsPlayerBehavior>().enabled = false;
			SingedAnimationController.instance.PlayRunningAnimation();
			break;
		case Enums.BossType.Jinx:
			currentBossObject.GetComponent<JinxMoveTowardsPlayerBehavior>().enabled = false;
			JinxAnimationController.instance.PlayRunningAnimation(false);
			break;
		case Enums.BossType.Lulu:
			currentBossObject.GetComponent<LuluMoveTowardsPlayerBehavior>().enabled = false;
			LuluAnimationController.instance.PlayRunningAnimation();
			break;
		case Enums.BossType.Lissandra:
			currentBossObject.GetComponent<LissandraMoveTowardsPlayerBehavior>().enabled = false;
			LissandraAnimationController.instance.PlayRunningAnimation();
			break;
		case Enums.BossType.Veigar:
			currentBossObject.GetComponent<VeigarMoveTowardsPlayerBehavior>().enabled = false;
			VeigarAnimationController.instance.PlayRunningAnimation();
			break;
		case Enums.BossType.Gangplank:
			currentBossObject.GetComponent<GangplankMoveTowardsPlayerBehavior>().enabled = false;
			GangplankAnimationController.instance.PlayRunningAnimation(false);
			break;
		case Enums.BossType.Twitch:
			currentBossObject.GetComponent<TwitchMoveTowardsPlayerBehavior>().enabled = false;
			TwitchAnimationController.instance.PlayRunningAnimation();
			break;
		case Enums.BossType.VelKoz:
			currentBossObject.GetComponent<VelKozMoveTowardsPlayerBehavior>().enabled = false;
			VelKozAnimationController.instance.PlayRunningAnimation();
			break;
		case Enums.BossType.Annie:
			currentBossObject.GetComponent<AnnieMoveTowardsPlayerBehavior>().enabled = false;
			AnnieAnimationController.instance.PlayRunningAnimation(true, false);
			break;
		case Enums.BossType.Katarina:
			currentBossObject.GetComponent<KatarinaMoveTowardsPlayerBehavior>().enabled = false;
			KatarinaAnimationController.instance.PlayRunningAnimation();
			break;
		}
	}

	/// <summary>
	/// Loads the opening clip into musicList on first use, then sets the start point so the clip
	/// ends at timeBeforeFlash: with 5 seconds and a 2-second clip, playback begins after 3
	/// seconds. A clip longer than the wait gives a negative start point, so it starts on the first
	/// update.
	/// </summary>
	public void StartBossMusic(float timeBeforeFlash)
	{
		baseMusicTime = timeBeforeFlash;
		if (!BPRSoundManager.instance.musicList.ContainsKey(Constants.instance.BOSS_OPENING_MUSIC))
		{
			BPRSoundManager.instance.musicList.Add(Constants.instance.BOSS_OPENING_MUSIC, BPRSoundManager.instance.LoadClipForName(true, Constants.instance.BOSS_OPENING_MUSIC, false));
		}
		AudioClip audioClip = BPRSoundManager.instance.musicList[Constants.instance.BOSS_OPENING_MUSIC];
		float length = audioClip.length;
		introMusicTime = baseMusicTime - length;
		currentMusicTime = 0f;
		hasStartedPlayingMusic = false;
		// MusicUpdate keeps running on the soft-update handler until it removes itself.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, MusicUpdate);
	}

	/// <summary>
	/// Once the elapsed time reaches the start point, it stops the warning rumble, plays the
	/// opening clip with PlayBossMusic as the callback, and unregisters itself so this happens only
	/// once.
	/// </summary>
	private void MusicUpdate(GameObject e)
	{
		currentMusicTime += Time.deltaTime;
		if (currentMusicTime >= introMusicTime)
		{
			BPRSoundManager.instance.StopSound(Constants.instance.WARNING_RUMBLE_SOUND, 0.375f);
			BPRSoundManager.instance.PlayMusic(Constants.instance.BOSS_OPENING_MUSIC, BPRSoundManager.instance.ProperMusicVolume(), 0f, false, PlayBossMusic);
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, MusicUpdate);
		}
	}

	/// <summary>
	/// Passed to PlayMusic by MusicUpdate; starts the theme and marks the music as started.
	/// </summary>
	public void PlayBossMusic()
	{
		BPRSoundManager.instance.PlayMusic(Constants.instance.BOSS_THEME_MUSIC, 0f, 0f, false, null);
		hasStartedPlayingMusic = true;
	}

	/// <summary>
	/// Two defeats give a flat 1000. From three upward, each defeat after the second adds 2500, and
	/// exactly eleven adds one more 2500. So 0 or 1 gives 0, 3 gives 2500, 5 gives 7500 and 11
	/// gives 25000.
	/// </summary>
	public int CalculateStreakBonusForBossesDefeated(int num)
	{
		if (num == 2)
		{
			return 1000;
		}
		int streakBonus = 0;
		for (int i = 3; i <= num; i++)
		{
			streakBonus += 2500;
		}
		if (num == 11)
		{
			streakBonus += 2500;
		}
		return streakBonus;
	}

	/// <summary>
	/// Pays only the first time a boss is beaten with a given champion: the save flag is written
	/// before returning, so a later call for the same pair gets 0. BaronNashor pays 15000; any
	/// other boss pays 3000 plus 1000 for each enum step above 1, so a boss whose value is 4 pays
	/// 6000.
	/// </summary>
	public int CalculateBreakthroughBonusForBoss(Enums.BossType boss, Enums.BasePlayableChampions champion)
	{
		if (HasPreviouslyDefeated(boss, champion))
		{
			return 0;
		}
		SetDefeatBossWithChampion(boss, champion);
		if (boss == Enums.BossType.BaronNashor)
		{
			return 15000;
		}
		return 3000 + 1000 * (int)(boss - 1);
	}

	/// <summary>
	/// Rechecks the save flag so a pair already recorded is not written again.
	/// </summary>
	private void SetDefeatBossWithChampion(Enums.BossType boss, Enums.BasePlayableChampions champion)
	{
		if (!HasPreviouslyDefeated(boss, champion))
		{
			SaveDataManager.instance.SetBool(GetDefeatBossWithChampionKey(boss, champion), true, false, false);
		}
	}

	private bool HasPreviouslyDefeated(Enums.BossType boss, Enums.BasePlayableChampions champion)
	{
		return SaveDataManager.instance.GetBool(GetDefeatBossWithChampionKey(boss, champion), false, false);
	}

	/// <summary>
	/// Convert.ChangeType turns each enum value into its member name, giving keys such as
	/// breakthrough_bonus_defeat-Singed followed by a dash and the champion's member name. Renaming
	/// an enum member changes its key, so records saved under the old name are no longer found.
	/// </summary>
	private string GetDefeatBossWithChampionKey(Enums.BossType boss, Enums.BasePlayableChampions champion)
	{
		string keyPrefix = "breakthrough_bonus_defeat";
		string bossName = (string)Convert.ChangeType(boss, typeof(string));
		string championName = (string)Convert.ChangeType(champion, typeof(string));
		return string.Format("{0}-{1}-{2}", keyPrefix, bossName, championName);
	}
}
