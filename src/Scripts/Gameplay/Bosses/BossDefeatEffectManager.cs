/// <summary>
/// Runs the sequence that follows a boss kill. OnEnable snapshots the boss, its gold and its streak
/// and breakthrough bonuses, then SoftUpdate counts real time until the "you have slain" banner is
/// spawned. An outside call to MakeCoinPlumes credits the gold, schedules eighteen coin plumes and
/// starts the victory stinger. The first plume schedules the gold text, and the eighteenth hooks
/// its OnFinished to TweenOutText. That tweens both banners out, returns them to their pools,
/// purges the pools and, unless the boss is Baron Nashor, starts the Nashor chase. The static
/// instance is set in Init.
/// </summary>
public class BossDefeatEffectManager : UnityEngine.MonoBehaviour {
  #region - Variables 

  // Singleton references
  private static BossDefeatEffectManager _mInstance;

  /// <summary>
  /// Seconds of real time, measured from OnEnable, before the banner appears and this component
  /// disables itself.
  /// </summary>
  public float timeToDelayYouHaveSlainText;

  // Position of bursts of particles
  public System.Collections.Generic.List<UnityEngine.Vector3> explosionPositions;

  public System.Collections.Generic.List<UnityEngine.GameObject> explosions;
  public System.Collections.Generic.List<UnityEngine.Color> colors;

  // True if we have already transitioned to the new level
  public bool hasStartedNewLevel;

  // Time since we entered this behavior
  private float currentTime;

  // Time between the bursts of particles
  private float timeBetweenExplosions;

  private int currentExplosionCount;
  /// <summary>
  /// Plumes spawned since the last MakeCoinPlumes call; it picks each plume's x offset and fires
  /// the events at plume 1 and plume 18.
  /// </summary>
  private int currentCoinPlume;

  // Place where the boss is defeated
  private UnityEngine.Vector3 bossPosition;

  // The gameplay camera
  private UnityEngine.Transform cameraTransform;

  // The "You Have Slain" GameObjects
  private UnityEngine.GameObject youHaveSlain;

  // Text for how much gold we earned
  private UnityEngine.GameObject goldText;

  // Information for the boss we've killed
  private Enums.BossType boss;
  private string bossName;
  private int bossGold;
  private int streakBonus;
  private int breakthroughBonus;


  /// <summary>
  /// Null until Init runs, from either Awake or OnLevelWasLoaded.
  /// </summary>
  public static BossDefeatEffectManager instance {
    get {
      return _mInstance;
    }
  }

  #endregion


  #region - Initialization 

  private void Awake() {
    // Awake initializes only when ScreenManager reports a negative previous level index; every
    // later entry depends on OnLevelWasLoaded matching the game screen index.
    if (ScreenManager.instance.previousLevelIndex < 0) {
      Init();
    }
  }

  // Handle scene transitions
  private void OnLevelWasLoaded(int level) {
    if (level == Constants.instance.GAME_SCREEN_INDEX) {
      Init();
    }
  }

  private void Init() {
    _mInstance = this;

    cameraTransform = UnityEngine.Camera.main.transform;

    // Starts true; each OnEnable clears it when a defeat sequence begins.
    hasStartedNewLevel = true;
  }

  /// <summary>
  /// Every enable copies the boss data into fields, so the later steps use values captured at this
  /// moment.
  /// </summary>
  private void OnEnable() {
    // Get information about the boss we defeated
    boss = BossManager.instance.currentBoss;
    bossName = BossManager.instance.localizedBossName;
    bossGold = BossManager.instance.bossGold;
    
    // Calculate bonus for consecutive boss victories
    streakBonus = BossManager.instance.CalculateStreakBonusForBossesDefeated(BossManager.instance.numBossesDefeatedThisGame);

    int numBossesDefeated = 0;
    switch (boss) {
      case Enums.BossType.Singed:
        numBossesDefeated = StatisticsManager.numSingedVictories;
        break;
      case Enums.BossType.Jinx:
        numBossesDefeated = StatisticsManager.numJinxVictories;
        break;
      case Enums.BossType.Lulu:
        numBossesDefeated = StatisticsManager.numLuluVictories;
        break;
      case Enums.BossType.Lissandra:
        numBossesDefeated = StatisticsManager.numLissandraVictories;
        break;
      case Enums.BossType.Veigar:
        numBossesDefeated = StatisticsManager.numVeigarVictories;
        break;
      case Enums.BossType.Gangplank:
        numBossesDefeated = StatisticsManager.numGangplankVictories;
        break;
      case Enums.BossType.Twitch:
        numBossesDefeated = StatisticsManager.numTwitchVictories;
        break;
      case Enums.BossType.VelKoz:
        numBossesDefeated = StatisticsManager.numVelKozVictories;
        break;
      case Enums.BossType.Annie:
        numBossesDefeated = StatisticsManager.numAnnieVictories;
        break;
      case Enums.BossType.Katarina:
        numBossesDefeated = StatisticsManager.numKatarinaVictories;
        break;
      case Enums.BossType.BaronNashor:
        numBossesDefeated = StatisticsManager.numBaronNashorVictories;
        break;
    }

    // The breakthrough bonus depends on both the boss and the current base champion.
    breakthroughBonus = BossManager.instance.CalculateBreakthroughBonusForBoss(boss, ChampionManager.instance.currentBaseChampion);

    hasStartedNewLevel = false;

    currentTime = 0f;

    // Registering for both SoftUpdate and SoftPause keeps the banner timer running during a soft
    // pause; OnDisable removes both registrations.
    SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
  }

  private void OnDisable() {
    SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
  }
  #endregion


  #region - Update 

  private void SoftUpdate(UnityEngine.GameObject dispatcher) {
    // Keep track of length since we got here
    if (UnityEngine.Time.timeScale != 0) {
      // Dividing by timeScale turns scaled delta into real seconds, e.g. deltaTime 0.01 at
      // timeScale 0.5 adds 0.02. The guard skips frames where timeScale is 0, which would
      // otherwise divide by zero.
      currentTime += UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
    }

    if (currentTime >= timeToDelayYouHaveSlainText) {
      FadeSlainInfoIn();

      // Disabling runs OnDisable and unregisters both handlers, so the banner spawns once per
      // enable.
      enabled = false;
    }
  }

  private void FadeSlainInfoIn() {
    // The pooled banner is reparented under the panel found by name and placed 130 units up in
    // that panel's local space.
    youHaveSlain = PrefabManager.instance.ObjectPool("youHaveSlain").Spawn(UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity, new UnityEngine.Vector3(), null);
    youHaveSlain.transform.parent = UnityEngine.GameObject.Find("You Have Slain Panel").transform;
    youHaveSlain.transform.localPosition = new UnityEngine.Vector3(0, 130, 0);


    TweenScale tween = youHaveSlain.GetComponent<TweenScale>();
    // The scale tween, the camera shake delay and the text fade all share this 0.02 second
    // duration, so the shake lands when the banner finishes growing.
    tween.duration = 0.02f;
    tween.ResetToBeginning();
    tween.PlayForward();
    Invoke("ShakeCamera", tween.duration);

    UnityEngine.Transform portrait = youHaveSlain.transform.Find("champion portrait");
    portrait.GetComponent<UISprite>().spriteName = string.Format("bossportrait-player-{0}", ChampionManager.instance.player.name.ToLower().Replace(" ", string.Empty));

    portrait = youHaveSlain.transform.Find("boss portrait");
    // The boss enum name is lowercased and stripped of spaces, and "nashor" becomes "nasher":
    // BaronNashor becomes "bossportrait-boss-baronnasher".
    portrait.GetComponent<UISprite>().spriteName = string.Format("bossportrait-boss-{0}", boss.ToString().ToLower().Replace(" ", string.Empty).Replace("nashor", "nasher"));

    UnityEngine.Transform text = youHaveSlain.transform.Find("text");
    // The localized format string receives the boss name as its {0} argument.
    text.GetComponent<UILabel>().text = string.Format(Localization.Get("you have slain"), bossName);
    FadeInOrOutTextBehavior fader = text.GetComponent<FadeInOrOutTextBehavior>();
    fader.startAlpha = 0;
    fader.endAlpha = 1;
    fader.timeToReachEndAlpha = tween.duration;
    fader.enabled = true;
  }

  public void MakeCoinPlumes(UnityEngine.Vector3 pos) {
    // Gold is credited before any visuals run.
    AssignGold();

    currentCoinPlume = 0;

    // The boss position is stored as an offset from the camera at the time of this call.
    bossPosition = pos - cameraTransform.position;

    // Eighteen plumes are scheduled: one every 0.1 s from 0 to 0.6, then one every 0.25 s from
    // 0.75 to 3.25.
    Invoke("MakeCoinPlume", 0f);
    Invoke("MakeCoinPlume", 0.1f);
    Invoke("MakeCoinPlume", 0.2f);
    Invoke("MakeCoinPlume", 0.3f);
    Invoke("MakeCoinPlume", 0.4f);
    Invoke("MakeCoinPlume", 0.5f);
    Invoke("MakeCoinPlume", 0.6f);
    Invoke("MakeCoinPlume", 0.75f);
    Invoke("MakeCoinPlume", 1f);
    Invoke("MakeCoinPlume", 1.25f);
    Invoke("MakeCoinPlume", 1.5f);
    Invoke("MakeCoinPlume", 1.75f);
    Invoke("MakeCoinPlume", 2f);
    Invoke("MakeCoinPlume", 2.25f);
    Invoke("MakeCoinPlume", 2.5f);
    Invoke("MakeCoinPlume", 2.75f);

    Invoke("MakeCoinPlume", 3f);
    Invoke("MakeCoinPlume", 3.25f);

    StartVictoryMusicSequence();

    // Force ingame UI to reappear after swiping up
    ControlsManager.forcedLane = 5;
    (LaneManager.instance.spawns[1].underConstructionSignSpawn as UnderConstructionSignSpawn).RestoreBounds();
  }

  public void AssignGold() {
    // The same sum is shown by the tally in ShowGoldText; for example, 500 gold, a 100 streak and
    // a 0 breakthrough add 600.
    CurrencyManager.instance.currentGold += bossGold + streakBonus + breakthroughBonus;
    CurrencyManager.instance.streakBonuses += streakBonus;
    CurrencyManager.instance.breakthroughBonuses += breakthroughBonus;
  }

  private void MakeCoinPlume() {
    float magnetPosOffset = 0.0f;
    // The x offset cycles center, left, right: plumes 1, 4, 7 sit at 0, plumes 2, 5, 8 at -0.125,
    // and plumes 3, 6, 9 at +0.125.
    switch (currentCoinPlume % 3) {
      case 0:
        magnetPosOffset = 0f;
        break;
      case 1:
        magnetPosOffset = -.125f;
        break;
      case 2:
        magnetPosOffset = .125f;
        break;
    }

    // The camera position is added and then subtracted, so the spawn point is bossPosition with
    // the x offset applied, i.e. the boss's camera-relative offset rather than its world position.
    UnityEngine.GameObject coinParticle = PrefabManager.instance.ObjectPool("bossPunchCoins").Spawn(new UnityEngine.Vector3(cameraTransform.position.x + bossPosition.x + magnetPosOffset, cameraTransform.position.y + bossPosition.y, cameraTransform.position.z + bossPosition.z) - cameraTransform.position, UnityEngine.Quaternion.identity, new UnityEngine.Vector3(), null);
    BossPunchCoinMagnetManagerBehavior particleManager = coinParticle.GetComponent<BossPunchCoinMagnetManagerBehavior>();
    particleManager.magnetPoint = CameraManager.instance.goldMagnetAnchor;
    particleManager.enabled = true;

    currentCoinPlume++;

    // The gold text appears 0.5 s after the first plume. The eighteenth and last plume waits for
    // its coins to finish before it starts the exit tweens.
    if (currentCoinPlume == 1) {
      Invoke("ShowGoldText", .5f);
    }
    if (currentCoinPlume == 18) {
      particleManager.OnFinished += TweenOutText;
    }
  }

  public void ShowGoldText() {
    goldText = PrefabManager.instance.ObjectPool("bossPlusGoldNGUI").Spawn(UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity, new UnityEngine.Vector3(), null);
    UnityEngine.Transform goldTransform = goldText.transform;
    goldTransform.parent = UnityEngine.GameObject.Find("You Have Slain Panel").transform;
    goldTransform.localPosition = new UnityEngine.Vector3(0, -115, 0);

    UnityEngine.Transform breakthroughBonusTransform = goldTransform.Find("breakthrough text");
    // A zero bonus hides its label instead of showing +0.
    if (breakthroughBonus == 0) {
      breakthroughBonusTransform.gameObject.SetActive(false);
    }
    else {
      // The bracketed hex tag is NGUI color markup around the amount, and [-] ends it.
      breakthroughBonusTransform.GetComponent<UILabel>().text = string.Format("{0} [F9D13F]+{1}{2}[-]", Localization.Get("breakthrough bonus"), NumberFormatTool.FormattedNumber(breakthroughBonus), Localization.Get("gold"));
    }

    UnityEngine.Transform bonusTransform = goldTransform.Find("streak text");
    if (streakBonus == 0) {
      bonusTransform.gameObject.SetActive(false);
    }
    else {
      bonusTransform.GetComponent<UILabel>().text = string.Format("{0} [F9D13F]+{1}{2}[-]", string.Format(Localization.Get("bossstreak bonus"), BossManager.instance.numBossesDefeatedThisGame.ToString()), NumberFormatTool.FormattedNumber(streakBonus), Localization.Get("gold"));
      // Position depends on whether there is already a breakthrough bonus
      bonusTransform.localPosition = new UnityEngine.Vector3(bonusTransform.localPosition.x, breakthroughBonus == 0 ? -65 : -95, bonusTransform.localPosition.z);
    }

    TweenScale tween = goldText.GetComponent<TweenScale>();
    // The text shrinks from ten times size to 1.4, and the camera shakes when that tween ends.
    tween.from = new UnityEngine.Vector3(10f, 10f, 1f);
    tween.to = new UnityEngine.Vector3(1.4f, 1.4f, 1f);
    tween.ResetToBeginning();
    tween.PlayForward();
    Invoke("ShakeCamera", tween.duration);

    UnityEngine.Transform goldGainTransform = goldText.transform.Find("text");

    FadeInOrOutTextBehavior fader = goldGainTransform.GetComponent<FadeInOrOutTextBehavior>();
    // A disable/enable cycle gives the fade a fresh enable even if the pooled object left it
    // enabled.
    fader.enabled = false;
    fader.enabled = true;

    TallyTextBehavior goldGainText = goldGainTransform.GetComponent<TallyTextBehavior>();
    goldGainText.startValue = 0;
    // The counter runs from 0 to the same total credited in AssignGold over 1.5 seconds, with a
    // "+" prefix and the localized gold suffix.
    goldGainText.endValue = bossGold + streakBonus + breakthroughBonus;
    goldGainText.timeToArriveAtEndValue = 1.5f;
    goldGainText.prefix = "+";
    goldGainText.suffix = Localization.Get("gold");
    goldGainText.tallyVolume = .25f;
    goldGainText.enabled = true;

    // The Baron Nashor case is excluded here, in UnspawnText and in StartVictoryMusicSequence.
    if (boss != Enums.BossType.BaronNashor) {
      PlayerAnimationController.instance.PlayVictoryRunAnimation();
    }
  }

  private void ShakeCamera() {
    float intensity = 0.01f;
    CameraManager.instance.ShakeCameras(0, false, true, false, 0, intensity, 0, .2f, intensity, true, false, false);
  }

  public void TweenOutText(UnityEngine.GameObject e) {
    // The sender is null when this is called directly. Otherwise the handler is detached, so a
    // reused coin object does not call it again.
    if (e != null) {
      e.GetComponent<BossPunchCoinMagnetManagerBehavior>().OnFinished -= TweenOutText;
    }

    float delay = .125f;
    // The slain banner leaves at 0.125 s and the gold text at 0.625 s.
    Invoke("TweenSlainOut", delay);
    Invoke("TweenGoldOut", delay + (.5f));
  }

  private void TweenSlainOut() {
    TweenScale tween = youHaveSlain.GetComponent<TweenScale>();
    // The scale tween reverses over 0.1 s, and the text fades from 1 to 0 over the same time.
    tween.duration = .1f;

    tween.PlayReverse();

    FadeInOrOutTextBehavior fader = youHaveSlain.transform.Find("text").GetComponent<FadeInOrOutTextBehavior>();
    fader.startAlpha = 1;
    fader.endAlpha = 0;
    fader.timeToReachEndAlpha = tween.duration;
    fader.enabled = true;
  }

  private void TweenGoldOut() {
    TweenPosition tween = goldText.GetComponent<TweenPosition>();
    tween.from = goldText.transform.localPosition;
    // The gold text slides straight down to local y -3200, keeping its x and z.
    tween.to = new UnityEngine.Vector3(tween.from.x, -3200, tween.from.z);
    tween.ResetToBeginning();
    tween.PlayForward();

    // The next background starts transitioning while the gold text slides away.
    BackgroundManager.instance.TransitionToNextBackground(false);

    // Unspawning waits for the slide to finish.
    Invoke("UnspawnText", tween.duration);
  }

  private void UnspawnText() {
    // Both banners go back to their pools and their fields are cleared before the three pools are
    // destroyed below.
    PrefabManager.instance.ObjectPool("youHaveSlain").Unspawn(youHaveSlain);
    youHaveSlain = null;

    PrefabManager.instance.ObjectPool("bossPlusGoldNGUI").Unspawn(goldText);
    goldText = null;

    if (boss != Enums.BossType.BaronNashor) {
      // Unless the defeated boss was Baron Nashor, the chase starts half a second after the text
      // is gone.
      Invoke("StartNashorSequence", .5f);
    }

    // Purge Pools
    PrefabManager.instance.ObjectPool("bossPunchCoins").DestroyPool();
    PrefabManager.instance.ObjectPool("bossPlusGoldNGUI").DestroyPool();
    PrefabManager.instance.ObjectPool("youHaveSlain").DestroyPool();
  }

  private void StartNashorSequence() {
    // The chase begins by enabling this behavior on the Nashor object held by GameManager.
    GameManager.instance.baronNashor.GetComponent<BaronNashorChasePlayerIntoNewLevelBehavior>().enabled = true;
  }

  public void StartVictoryMusicSequence() {
    if (boss != Enums.BossType.BaronNashor) {
      // The stinger plays at twice the normal music volume. For ordinary bosses a completion
      // callback resumes game music; for Baron Nashor no callback is passed.
      BPRSoundManager.instance.PlayMusic(Constants.instance.BOSS_VICTORY_STINGER, BPRSoundManager.instance.ProperMusicVolume() * 2, 0, false, PlayGameMusic);
    }
    else {
      BPRSoundManager.instance.PlayMusic(Constants.instance.BOSS_VICTORY_STINGER, BPRSoundManager.instance.ProperMusicVolume() * 2, 0, false, null);
    }
  }

  private void PlayGameMusic() {
    // This runs as the stinger's completion callback for every boss except Baron Nashor.
    BPRSoundManager.instance.PlayGameMusic(true, 0f, false);
  }
  #endregion
}
