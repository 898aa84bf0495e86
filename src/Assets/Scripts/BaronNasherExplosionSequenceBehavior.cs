using UnityEngine;

/// <summary>
/// Baron's death sequence. It slows Time.timeScale, brings the player's speed to a halt, starts the
/// explosion and poro particles, and places the player for the victory.
/// </summary>
public class BaronNasherExplosionSequenceBehavior : MonoBehaviour {
	public float timeToStaySlowed = 0.25f; // how long Nashor should stop for in seconds
	public float slowedTimeScale = 0.1f; // time scale to switch to, how slow Nashor is
	public float timeToReachSlowedTimeScale = 0.25f; // time taken to reach slowedTimeScale upon BaronNashor exploding, in seconds
	/// <summary>
	/// The default curve is flat at 1, so with it the ramp-down keeps Time.timeScale at
	/// gameTimeScale.
	/// </summary>
	public AnimationCurve slowedTimeScaleCurve = new AnimationCurve(new Keyframe(0.0f, 1f), new Keyframe(1.0f, 1.0f)); // selection for how quickly or slowly the game slows down to the new time scale
	/// <summary>
	/// Set from outside; OnEnable clears it. The explosion bits start on the first soft update
	/// after it becomes true.
	/// </summary>
	public bool canMakeExplosionBits = false; // flag for when the explosion should start
	public float timeToSpeedUp = 0.25f; // how long Nashor should take to speed back up, in seconds
	public AnimationCurve speedUpCurve; // the animation curve for how quickly Nashor speeds up in its animation to normal time
	public float timeToComeToStop = 0.5f; // the duration Pix should be slowed for
	public float timeToHavePlayerAppear = 0.725f; // time of animation to have player appear on stage
	public float timeAfterExplosionBitsToShowPoros = 1.0f; // time of animation to have poros appear
	
	private Transform myTransform; // optimization variable
	private float currentTime = 0.0f; // the time of animation played so far
	private float currentRealTime = 0.0f; // the time elapsed in real time, in seconds
	private float currentPoroTime = 0.0f; // the time of animation played for poros to stream out
	private bool hasMadeExplosionBits = false; // flag for to not repeat
	private ParticleSystem explosionBits; // particle for when the bits have been exploded
	private bool hasShownPoros = false; // flag for to not repeat
	private ParticleSystem poros; // particle emitted for mini Poro stream
	private float slowDownSpeed = 0.0f; // the amount to slow Pix by each frame
	private bool hasMadePlayerAppear = false; // a flag for determining whether or not the player has been placed in the animation
	private bool hasUpdatedBraum; // flag for braum's spawn on the stage
	
	void Awake() {
		myTransform = transform;
		explosionBits = myTransform.FindChildRecursive("explosion bits").GetComponent<ParticleSystem>();
		poros = myTransform.FindChildRecursive("poro stream").GetComponent<ParticleSystem>();
	}
	
	void OnEnable() {
		BaronNasherAnimationController.instance.PlayExplosionAnimation();
		BPRSoundManager.instance.PlaySound(Constants.instance.BARON_DYING_SOUND, 1.0f);
		currentTime = 0.0f; // start the animation at the beginning
		currentRealTime = 0.0f; // start the real time at this time as well
		canMakeExplosionBits = false;
		hasMadeExplosionBits = false;
		hasShownPoros = false;
		hasMadePlayerAppear = false;
		// The slowdown rate is per real second. Example: speed 4 and timeToComeToStop 0.5 give 8
		// per second, reaching 0 after 0.5 real seconds.
		slowDownSpeed = SpeedManager.instance.currentSpeed / timeToComeToStop;
		hasUpdatedBraum = false;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void SoftUpdate(GameObject dispatcher) {
		// check if it's time to start poroing
		if (canMakeExplosionBits && !hasMadeExplosionBits) {
			hasMadeExplosionBits = true;
			explosionBits.enableEmission = true;
			explosionBits.Play();
			currentPoroTime = 0.0f;
		}
		
		currentTime += Time.deltaTime;
		// Dividing by timeScale undoes the slowdown so these timers run in real seconds.
		// Time.timeScale must stay above 0 here.
		currentRealTime += Time.deltaTime / Time.timeScale;
		
		// play the poros if explosion bits are inserted
		if (hasMadeExplosionBits && !hasShownPoros) {
			currentPoroTime += Time.deltaTime / Time.timeScale;
			if (currentPoroTime >= timeAfterExplosionBitsToShowPoros) {
				hasShownPoros = true;
				poros.enableEmission = true;
				poros.Play();
			}
		}
		
		// place the player in the animation if it's time to do so
		if (!hasMadePlayerAppear && currentRealTime >= timeToHavePlayerAppear) {
			hasMadePlayerAppear = true;
			// Places the player in Nashor's mouth: 0.2 left, 0.15 up and 0.02 behind Baron.
			ChampionManager.instance.playerTransform.position = new Vector3(myTransform.position.x - 0.2f, myTransform.position.y + 0.15f, myTransform.position.z + 0.02f); // place in the mouth of Nashor
			ChampionManager.instance.player.GetComponent<PlayerVictoryMovementBehavior>().enabled = true;
			
			// The string[] is passed as the params object[] itself, so {0} receives the champion
			// name.
			string statisticKey = string.Format("numBaronNashorVictoriesAs{0}", new string[] { ChampionManager.instance.currentBaseChampion.ToString() });
			StatisticsManager.IncrementStatistic(statisticKey, true);
			EventManager.instance.QueueEvent(new BossDefeatedEvent(Enums.BossType.BaronNashor));
			BossManager.instance.CheckForConsecutiveKills();
			
			BossDefeatEffectManager.instance.enabled = true; // give the user their food and hearts, etc.!
			
			// Invoke looks up the method by name, so renaming PlayVictoryMusic breaks it.
			Invoke ("PlayVictoryMusic", 1.0f);
			BossDefeatEffectManager.instance.AssignGold();
			
			AnalyticsManager.instance.SendFinishStoryModeEvent();
			
			// Check to see if they got a perfect run with their champion
			if (BossManager.instance.numBossesDefeatedThisGame >= 11) {
				ChampionManager.instance.hasHadPerfectRunWithChampion[(int)ChampionManager.instance.currentChampion] = true;
				ChampionManager.instance.SavePerfectRunVariables();
				AnalyticsManager.instance.SendPerfectGameEvent();
			}
			
		}
		
		if (SpeedManager.instance.currentSpeed > 0.0f) {
			// The speed is clamped at 0 so it cannot overshoot into negative values.
			SpeedManager.instance.currentSpeed = Mathf.Max(0.0f, SpeedManager.instance.currentSpeed - slowDownSpeed * (Time.deltaTime / Time.timeScale));
			
			// Runs once, when the speed first drops to 1 or below. It needs at least five lanes
			// for lanes[4].
			if (!hasUpdatedBraum && SpeedManager.instance.currentSpeed <= 1.0f) {
				GameObject braumBehind = GameObject.FindGameObjectWithTag("standBehindBraum");
				if (braumBehind != null) {
					braumBehind.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = false;
					Transform target = LaneManager.instance.lanes[4].transform;
					braumBehind.transform.position = new Vector3(braumBehind.transform.position.x - 0.75f, target.position.y, target.position.z);
					braumBehind.GetComponent<tk2dSpriteAnimator>().Play("stand_behind_braum_shieldless_run");
					Transform braumShadow = braumBehind.transform.Find("shadow");
					braumShadow.localPosition = new Vector3(-0.35f, braumShadow.localPosition.y, braumShadow.localPosition.z);
					braumShadow.GetComponent<tk2dSprite>().scale = new Vector3(1.5f, 1.0f, 1.0f);
					MoveToPositionRelativeToTargetBehavior movement = braumBehind.GetComponent<MoveToPositionRelativeToTargetBehavior>();
					movement.relativeDestination.x = 0.0f;
					movement.timeToArriveAtDestination = 1.5f;
					movement.ClearEvents();
					movement.OnArrival += OnBraumArrivedBackOnScreen;
					movement.enabled = true;
				}
				hasUpdatedBraum = true;
			}
			
			// stop the speed manager when we're at a halt
			if (SpeedManager.instance.currentSpeed <= 0.0f) {
				SpeedManager.instance.freezeSpeed = true; // since we're at 0, we can freeze the speed
				SpeedManager.instance.shouldUpdate = false; // Pix is frozen in mid air as he eats the coast at the player; need to pause the speed manager from updating
			}
		}
		
		// Trigger the animation slow down curve
		if (currentRealTime < timeToStaySlowed) { // animation is slowed
			if (currentRealTime < timeToReachSlowedTimeScale) {
				float slowPercent = currentRealTime / timeToReachSlowedTimeScale;
				float reducedSpeedPercent = slowedTimeScaleCurve.Evaluate(slowPercent);
				Time.timeScale = (GameManager.instance.gameTimeScale - slowedTimeScale) * reducedSpeedPercent + slowedTimeScale;
			} else {
				Time.timeScale = GameManager.instance.gameTimeScale * slowedTimeScale;
			}
		} else { // the time at which the animation is slowed is over, so speed it back up
			// normalPercent passes 1 once the speed-up time is over. Evaluate then returns the
			// curve's last key, which must be exactly 1 for timeScale to match gameTimeScale.
			float normalPercent = (currentRealTime - timeToStaySlowed) / timeToSpeedUp;
			float increasedSpeedPercent = speedUpCurve.Evaluate(normalPercent);
			// this formula should be avoiding any muliplications and divisions of floats, to ensure speed matching to the second, in all configurations (slow, reset)
			Time.timeScale = (GameManager.instance.gameTimeScale - slowedTimeScale) * increasedSpeedPercent + slowedTimeScale;
			// Exact float equality: the script only ends after timeScale is fully restored, the
			// bits have started and the player's speed is 0.
			if (Time.timeScale == GameManager.instance.gameTimeScale && hasMadeExplosionBits && SpeedManager.instance.currentSpeed <= 0.0f) {
				this.enabled = false;
			}
		}
	}
	
	private void OnBraumArrivedBackOnScreen(GameObject e) {
		e.GetComponent<MoveToPositionRelativeToTargetBehavior>().OnArrival -= OnBraumArrivedBackOnScreen;
		tk2dSpriteAnimator anim = e.GetComponent<tk2dSpriteAnimator>();
		// Braum plays his victory animation on arrival, and the dance event is queued.
		anim.Play("stand_behind_braum_victory");
		EventManager.instance.QueueEvent(new DanceWithBraumEvent());
	}
	
	private void PlayVictoryMusic() {
		// The stinger plays at twice the normal music volume.
		BPRSoundManager.instance.PlayMusic(Constants.instance.GAME_VICTORY_STINGER, BPRSoundManager.instance.ProperMusicVolume() * 2.0f);
	}
}
