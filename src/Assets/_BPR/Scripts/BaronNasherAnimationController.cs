/*
 * Runs the animations of a boss drawn as several sprite parts (body, head, small head, legs, butt)
 * plus an acid-charge sprite under the head. Awake caches each part's renderer, sprite, animator
 * and BlinkBehavior. OnEnable resets state, starts the run clips and registers SoftUpdate with the
 * soft-pause dispatcher. The public Play methods switch the parts to a set of clips, and their
 * completion callbacks chain follow-up clips or return control to the boss manager through
 * AdvanceFight. Each SoftUpdate runs down the red-flash and blink timers, then moves the head,
 * small head and legs to offsets looked up from the body animator's current frame.
 */
using UnityEngine;

public class BaronNasherAnimationController : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the most recently awakened instance is the one returned.
	/// </summary>
	private static BaronNasherAnimationController mInstance;
	public static BaronNasherAnimationController instance { get { return mInstance; } }

	/// <summary>
	/// Only set here, in OnEnable, and by PauseAllAnimations and ResumeAllAnimations; nothing in
	/// this class reads it.
	/// </summary>
	public bool isPaused = false;

	public bool isBlinking = false;

	/// <summary>
	/// These durations are in seconds and are counted down with Time.deltaTime in SoftUpdate.
	/// </summary>
	public float timeToFlashRedOnSmallHit;
	public float timeToFlashRedOnBigHit;
	public float timeToBlinkOnBigHit;

	/// <summary>
	/// Copied into the body, head, small head and legs BlinkBehaviors once, in Awake; changing it
	/// later has no effect on them.
	/// </summary>
	public float timeBetweenBlinks;

	private Transform body, head, smallHead, legs, butt;
	/// <summary>
	/// Any value assigned in the Inspector is replaced in Awake by the "acid charge" child of the
	/// head.
	/// </summary>
	public Transform acidCharge;
	
	private MeshRenderer bodyMesh, headMesh, smallHeadMesh, legsMesh, buttMesh, acidChargeMesh;

	private tk2dSprite bodySprite, headSprite, smallHeadSprite, legsSprite, buttSprite, acidChargeSprite;
	
	private tk2dSpriteAnimator bodyAnimator, headAnimator, smallHeadAnimator, legsAnimator, buttAnimator, acidChargeAnimator;

	private BlinkBehavior bodyBlink, headBlink, smallHeadBlink, legsBlink, buttBlink;

	/// <summary>
	/// Each part is found by its exact child name under "sprites", and the result is used on the
	/// next line, so renaming a child breaks Awake.
	/// </summary>
	void Awake() {
		
		mInstance = this;
		
		Transform sprites = transform.FindChild("sprites");

		body = sprites.FindChild("body");
		bodyMesh = body.GetComponent<MeshRenderer>();
		bodySprite = body.GetComponent<tk2dSprite>();
		bodyAnimator = body.GetComponent<tk2dSpriteAnimator>();
		bodyBlink = body.GetComponent<BlinkBehavior>();

		head = sprites.FindChild("head");
		headMesh = head.GetComponent<MeshRenderer>();
		headSprite = head.GetComponent<tk2dSprite>();
		headAnimator = head.GetComponent<tk2dSpriteAnimator>();
		headBlink = head.GetComponent<BlinkBehavior>();

		smallHead = sprites.FindChild("small head");
		smallHeadMesh = smallHead.GetComponent<MeshRenderer>();
		smallHeadSprite = smallHead.GetComponent<tk2dSprite>();
		smallHeadAnimator = smallHead.GetComponent<tk2dSpriteAnimator>();
		smallHeadBlink = smallHead.GetComponent<BlinkBehavior>();

		legs = sprites.FindChild("legs");
		legsMesh = legs.GetComponent<MeshRenderer>();
		legsSprite = legs.GetComponent<tk2dSprite>();
		legsAnimator = legs.GetComponent<tk2dSpriteAnimator>();
		legsBlink = legs.GetComponent<BlinkBehavior>();

		butt = sprites.FindChild("butt");
		buttMesh = butt.GetComponent<MeshRenderer>();
		buttSprite = butt.GetComponent<tk2dSprite>();
		buttAnimator = butt.GetComponent<tk2dSpriteAnimator>();
		buttBlink = butt.GetComponent<BlinkBehavior>();

		acidCharge = head.FindChild("acid charge");
		acidChargeMesh = acidCharge.GetComponent<MeshRenderer>();
		acidChargeSprite = acidCharge.GetComponent<tk2dSprite>();
		acidChargeAnimator = acidCharge.GetComponent<tk2dSpriteAnimator>();

		bodyBlink.timeBetweenBlinks = timeBetweenBlinks;
		headBlink.timeBetweenBlinks = timeBetweenBlinks;
		smallHeadBlink.timeBetweenBlinks = timeBetweenBlinks;
		legsBlink.timeBetweenBlinks = timeBetweenBlinks;
	}

	/// <summary>
	/// Alpha is set back to 1 because PlayDestroySmallHeadAnimation hides the small head with alpha
	/// 0, and SetColor keeps whatever alpha each sprite already has.
	/// </summary>
	void OnEnable() {
		
		isPaused = false;

		isBlinking = false;
		shouldBeRed = false;

		smallHeadDestroyed = false;
		smallHeadSprite.color = new Color(1, 1, 1, 1);

		PlayRunningAnimation();
		
		// This registration is paired with the removal in OnDisable, so SoftUpdate runs only while
		// the component is enabled.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// Holds the speed seen in the previous SoftUpdate, so a change in game speed can be detected.
	/// </summary>
	private float lastGameSpeed;
	private float currentRedTime;
	private bool shouldBeRed;
	private float currentBlinkTime;

	/// <summary>
	/// Ensures the small head explodes only once per enable. OnEnable clears it.
	/// </summary>
	public bool smallHeadDestroyed;

	void SoftUpdate(GameObject dispatcher) {
		
		if(SpeedManager.instance.currentSpeed != lastGameSpeed) {
			UpdateFPS();
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;

		// The red flash ends on its own timer, separate from the blink timer.
		if(shouldBeRed) { 
			currentRedTime -= Time.deltaTime;
			if(currentRedTime <= 0) {
				SetColor(Color.white);
				shouldBeRed = false;
			}
		}

		// SetBlinkEnabled(false) clears isBlinking, so this expiry runs once per blink. With
		// health at zero and the small head still intact, the fight advances later, from the
		// explosion's unspawn callback, rather than here.
		if(isBlinking) {
			currentBlinkTime -= Time.deltaTime;
			if(currentBlinkTime <= 0) { 
				SetBlinkEnabled(false);

				if(!smallHeadDestroyed && BaronNasherBossManager.instance.currentHealth <= 0) { // flavor thing
					PlayDestroySmallHeadAnimation();
					BPRSoundManager.instance.PlaySound(Constants.instance.BARON_EATING_CHAMPION_SOUND, 0.5f);
				} else {
					AdvanceFight();
				}
			}
		}

		// Offsets start at zero, so any part no branch below sets moves to its parent's origin,
		// e.g. the head during eat, internal or explode clips.
		float hX = 0;
		float hY = 0;
		
		float sX = 0;
		float sY = 0;

		float lX = 0;
		float lY = 0;


		// Head offsets follow the body's run cycle. Frames mirrored around 8 share a value (1 and
		// 15, 2 and 14, and so on), so the head sweeps out to frame 8 and back. A frame above 15
		// matches no case and leaves the head at zero.
		if(!headAnimator.CurrentClip.name.Contains("eat") && !headAnimator.CurrentClip.name.Contains("internal") && !headAnimator.CurrentClip.name.Contains("explo")) {
			switch(bodyAnimator.CurrentFrame) {
			case 0:		//f6
				hX = 0.0311409f;		hY = 0.2565903f;
				break;
			case 1:		//f7
			case 15: 	//f5
				hX = 0.0616962f;		hY = 0.2565903f;
				break;
			case 2:		//f8
			case 14: 	//f4
				hX = 0.09396105f;		hY = 0.2443682f;
				break;
			case 3:		//f9
			case 13: 	//f3
				hX = 0.1373385f;		hY = 0.2368893f;
				break;
			case 4:		//f10
			case 12: 	//f2
				hX = 0.1689162f;		hY = 0.2185883f;
				break;
			case 5:		//f11
			case 11: 	//f1
				hX = 0.2124899f;		hY = 0.1882187f;
				break;
			case 6:		//f12
			case 10: 	//f0
				hX = 0.2748843f;		hY = 0.1876844f;
				break;
			case 7:		//f13
			case 9: 	//f15
				hX = 0.3439134f;		hY = 0.1814801f;
				break;
			case 8:		//f14
				hX = 0.4312093f;		hY = 0.1688478f;
				break;
			}
		}
		
		// Legs get a fixed pose while stopped and a short settle table during the explode end
		// clip. Frames 3 and up use the default case. Only the run branch below also moves the
		// small head; otherwise it stays at zero.
		if(legsAnimator.CurrentClip.name.Contains("stopped")) {
				lX = -0.5560548f;		lY = -0.3377762f;
		} else if(legsAnimator.CurrentClip.name.Contains("explode_legs_end")) {
			switch(bodyAnimator.CurrentFrame) {
			case 0:
				lX = -0.5064339f;		lY = -0.3127984f;
				break;
			case 1:
				lX = -0.5064339f;		lY = -0.3377406f;
				break;
			case 2:
				lX = -0.5064339f;		lY = -0.3497982f;
				break;
			default:
				lX = -0.5064339f;		lY = -0.3676721f;
				break;
			}
		} else { 
			// Same mirrored frame pairing as the head table, applied to both the small head and
			// the legs.
			switch(bodyAnimator.CurrentFrame) {
			case 0:
				sX = -0.2188632f;		sY = 0.093613f;
				lX = -0.2688012f;		lY = -0.2810815f;
				break;
			case 1: 
			case 15: 				
				sX = -0.187592f;		sY = 0.08153096f;
				lX = -0.2688012f;		lY = -0.2810815f;
				break;
			case 2:
			case 14:
				sX = -0.1688583f;		sY = 0.07450581f;
				lX = -0.256312f;		lY = -0.2810815f;
				break;
			case 3:
			case 13:
				sX = -0.1186506f;		sY = 0.06884891f;
				lX = -0.2439114f;		lY = -0.2934821f;
				break;
			case 4:
			case 12:
				sX = -0.09380352f;		sY = 0.06879294f;
				lX = -0.2374307f;		lY = -0.2934972f;
				break;
			case 5:
			case 11:
				sX = -0.03133976f;		sY = 0.05617273f;
				lX = -0.2253212f;		lY = -0.2878461f;
				break;
			case 6:
			case 10:
				sX = 0.0003548251f;		sY = 0.03139642f;
				lX = -0.2000012f;		lY = -0.2875445f;
				break;
			case 7:
			case 9:
				sX = 0.08766114f;		sY = 0.01881257f;
				lX = -0.1559418f;		lY = -0.2870786f;
				break;
			case 8:
				sX = 0.1310154f;		sY = 0f;
				lX = -0.1563752f;		lY = -0.2810104f;
				break;
			}
		}

		// Only x and y come from the tables; each part keeps its z, so draw order is unchanged.
		head.localPosition = new Vector3(hX, hY, head.localPosition.z);
		smallHead.localPosition = new Vector3(sX, sY, smallHead.localPosition.z);
		legs.localPosition = new Vector3(lX, lY, legs.localPosition.z);
	}

	private void UpdateFPS(float desiredFPS = 20) {
	}

	public void PlayRunningAnimation(bool overrideCheck = false, float framerateFactor = 1) {
		
		// Restarts only when the head is not already on a run clip, unless overrideCheck forces
		// it. This keeps repeated calls from resetting the cycle.
		if(headAnimator.CurrentClip == null || (headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("run") || overrideCheck)) {
			// Reuses the body's run time so all parts stay in step. For example, with the body
			// 0.35 s into run_body, every part restarts at 0.35 s; from any other clip they start
			// at 0.
			float currentTime = (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run")) ? bodyAnimator.ClipTimeSeconds : 0;

			float fps = 20;

			bodyMesh.enabled = true;
			headMesh.enabled = true;
			smallHeadMesh.enabled = true;
			legsMesh.enabled = true;
			buttMesh.enabled = true;
			acidChargeMesh.enabled = false;

			bodyAnimator.PlayFrom("run_body", currentTime);
			headAnimator.PlayFrom("run_head", currentTime);
			smallHeadAnimator.PlayFrom("run_small_head", currentTime);
			legsAnimator.PlayFrom("run_legs", currentTime);
			buttAnimator.PlayFrom("run_butt", currentTime);

			bodyBlink.enabled = false;
			headBlink.enabled = false;
			smallHeadBlink.enabled = false;
			legsBlink.enabled = false;
			buttBlink.enabled = false;

			// CurrentClip is now the run clip just played, so the rate is written to it. For
			// example, framerateFactor 0.5 gives 20 * 0.5 = 10 fps. The clips are then played
			// again from the same time.
			bodyAnimator.CurrentClip.fps = fps * framerateFactor;
			headAnimator.CurrentClip.fps = fps * framerateFactor;
			smallHeadAnimator.CurrentClip.fps = fps * framerateFactor;
			legsAnimator.CurrentClip.fps = fps * framerateFactor;

			bodyAnimator.PlayFrom("run_body", currentTime);
			headAnimator.PlayFrom("run_head", currentTime);
			smallHeadAnimator.PlayFrom("run_small_head", currentTime);
			legsAnimator.PlayFrom("run_legs", currentTime);
		}

		UpdateFPS();
	}


	public void PlayChargingAcidAnimation() {
		// Freezes the head on the first run frame while the acid charge plays over it.
		headAnimator.PlayFromFrame("run_head", 0);
		headAnimator.Stop();

		acidChargeMesh.enabled = true;
		acidChargeAnimator.PlayFromFrame("acid_charge", 0);
	}
	
	public void PlayAcidFiringAnimation() {
		acidChargeMesh.enabled = false;
		// The head rejoins the run at the body's clip time, so it stays synced after the charge.
		headAnimator.PlayFrom("run_head", bodyAnimator.ClipTimeSeconds);
	}


	/// <summary>
	/// A small hit flashes red for timeToFlashRedOnSmallHit seconds without blinking, so it never
	/// reaches the blink-expiry path that advances the fight.
	/// </summary>
	public void PlaySmallHitAnimation() {
		PlayHitAnimation();

		currentRedTime = timeToFlashRedOnSmallHit;
		shouldBeRed = true;

		SetColor(Color.red);
	}
	
	/// <summary>
	/// A big hit starts both the red timer and the blink timer. When the blink expires, SoftUpdate
	/// advances the fight or destroys the small head.
	/// </summary>
	public void PlayBigHitAnimation() {
		PlayHitAnimation();

		currentRedTime = timeToFlashRedOnBigHit;
		shouldBeRed = true;

		SetBlinkEnabled(true);

		SetColor(Color.red);
	}

	void PlayHitAnimation() {

		// Skipped while a hit clip is already on the head, so the completion handler is not
		// subscribed a second time. Body and butt keep their current clips.
		if(headAnimator.CurrentClip == null || (headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("hit"))) {
				
			int frame = 0;

			bodyMesh.enabled = true;
			headMesh.enabled = true;
			smallHeadMesh.enabled = true;
			legsMesh.enabled = true;
			buttMesh.enabled = true;
			acidChargeMesh.enabled = false;

			headAnimator.PlayFromFrame("hit_head", frame);
			headAnimator.AnimationCompleted += OnHitAnimationComplete;
			smallHeadAnimator.PlayFromFrame("hit_small_head", frame);
			legsAnimator.PlayFromFrame("hit_legs", frame);
			
			bodyBlink.enabled = false;
			headBlink.enabled = false;
			smallHeadBlink.enabled = false;
			legsBlink.enabled = false;
			buttBlink.enabled = false;

		}
		UpdateFPS();
	}

	/// <summary>
	/// The handler removes itself whichever head clip finishes first; it returns to the run only if
	/// that clip was a hit clip.
	/// </summary>
	void OnHitAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		headAnimator.AnimationCompleted -= OnHitAnimationComplete;

		if(clip.name.Contains("hit")) {
			PlayRunningAnimation();
		}
	}

	public void PlayDestroySmallHeadAnimation() {

		if(!smallHeadDestroyed) {

			smallHeadDestroyed = true;

			// The small head is hidden with alpha 0 rather than by disabling its mesh, so
			// SoftUpdate keeps positioning it and the explosion can follow it.
			smallHeadSprite.color = new Color(1, 1, 1, 0);

			// The explosion comes from a pool. It is shifted -3 on z in its own space and told to
			// follow the small head while it plays.
			GameObject explosion = PrefabManager.instance.ObjectPool("baronNasherSmallHeadExplosion").Spawn(smallHead.position, Quaternion.identity);
			explosion.transform.Translate(new Vector3(0, 0, -3));

			FollowTargetScript follow = explosion.GetComponent<FollowTargetScript>();
			follow.target = smallHead;
			follow.enabled = true;

			UnspawnAfterAnimationCompleteBehavior unspawn = explosion.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
			// The fight advances only once this explosion unspawns, via
			// OnSmallHeadExplosionComplete.
			unspawn.OnUnspawn += OnSmallHeadExplosionComplete;
			unspawn.enabled = true;

			PowerupManager.instance.enabled = true;

		}
	}

	void OnSmallHeadExplosionComplete(GameObject l_hit) {
		// Unsubscribes from the pooled object so a later reuse of it does not call back into this
		// controller.
		l_hit.GetComponent<UnspawnAfterAnimationCompleteBehavior>().OnUnspawn -= OnSmallHeadExplosionComplete;

		AdvanceFight();
	}

	public void PlayEatingChampionAnimation() {
		// Skipped if an eat clip is already on the head, which avoids stacking the two completion
		// handlers.
		if(headAnimator.CurrentClip == null || (headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("eat"))) {
				
			float currentTime = 0;
			
			bodyMesh.enabled = true;
			headMesh.enabled = true;
			smallHeadMesh.enabled = true;
			legsMesh.enabled = true;
			buttMesh.enabled = true;
			acidChargeMesh.enabled = false;
		
			bodyAnimator.PlayFrom("eat_body", currentTime);
			bodyAnimator.AnimationCompleted += OnEatBodyAnimationComplete;
			smallHeadAnimator.PlayFrom("run_small_head", currentTime);
			legsAnimator.PlayFrom("run_legs", currentTime);
			headAnimator.PlayFrom("eat_head_start", currentTime);
			headAnimator.AnimationCompleted += OnEatHeadStartAnimationComplete;
			
			bodyBlink.enabled = false;
			headBlink.enabled = false;
			smallHeadBlink.enabled = false;
			legsBlink.enabled = false;
			buttBlink.enabled = false;

		}
		UpdateFPS();
	}
	
	void OnEatHeadStartAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		headAnimator.AnimationCompleted -= OnEatHeadStartAnimationComplete;
		// The clip name is built from the player object's name, so for a player object named X a
		// clip called "eat_head_X" must exist.
		headAnimator.PlayFrom("eat_head_" + ChampionManager.instance.player.name, 0);
		
		PlayerAnimationController.instance.SetVisible(false);
		
		GameObject nautilusHole = GameObject.FindGameObjectWithTag("nautilusGameOverHole");
		if(nautilusHole != null) {
			// The pool is chosen by the object's name with "(Clone)" removed.
			PrefabManager.instance.ObjectPool(nautilusHole.name.Replace("(Clone)", string.Empty)).Unspawn(nautilusHole);
		}
	}

	void OnEatBodyAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnEatBodyAnimationComplete;

		// When the body's eat clip ends, the legs go back to 20 fps, continuing from their current
		// time.
		legsAnimator.CurrentClip.fps = 20;
		legsAnimator.PlayFrom("run_legs", legsAnimator.ClipTimeSeconds);
	}

	public void PlayInternalPunchAnimation() {
			
			bodyMesh.enabled = true;
			headMesh.enabled = true;
			smallHeadMesh.enabled = true;
			legsMesh.enabled = true;
			buttMesh.enabled = true;
			acidChargeMesh.enabled = false;
			
			bodyAnimator.PlayFrom("internal_punch_body", 0);
			headAnimator.PlayFrom("internal_punch_head", 0);
			// This method has no guard on the current clip. The handler removes itself on
			// completion, then lets the player's break-out behavior accept taps.
			headAnimator.AnimationCompleted += OnInternalPunchAnimationComplete;
			
			bodyBlink.enabled = false;
			headBlink.enabled = false;
			smallHeadBlink.enabled = false;
			legsBlink.enabled = false;
			buttBlink.enabled = false;

		UpdateFPS();
	}

	void OnInternalPunchAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		headAnimator.AnimationCompleted -= OnInternalPunchAnimationComplete;

		ChampionManager.instance.player.GetComponent<BreakOutOfNasherBehavior>().isReadyForTaps = true;
	}


	public void PlayExplosionAnimation() {
			
		bodyMesh.enabled = true;
		headMesh.enabled = true;
		smallHeadMesh.enabled = true;
		legsMesh.enabled = true;
		buttMesh.enabled = true;
		acidChargeMesh.enabled = false;
		
		bodyAnimator.PlayFrom("explode_body", 0);
		bodyAnimator.AnimationCompleted += OnBodyExplosionAnimationComplete;
		headAnimator.PlayFrom("explode_head", 0);
		headAnimator.AnimationCompleted += OnHeadExplosionAnimationComplete;
		// With the legs on "stopped_legs", SoftUpdate uses the fixed leg pose. With the head on
		// "explode_head", it keeps the head offset at zero.
		legsAnimator.Play("stopped_legs");

		bodyBlink.enabled = false;
		headBlink.enabled = false;
		smallHeadBlink.enabled = false;
		legsBlink.enabled = false;
		buttBlink.enabled = false;

		UpdateFPS();
	}

	void OnHeadExplosionAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		headAnimator.AnimationCompleted -= OnHeadExplosionAnimationComplete;
	}

	/// <summary>
	/// The end clips start only when the body's explosion clip finishes. The head is then hidden
	/// and the explosion sequence may spawn its bits.
	/// </summary>
	void OnBodyExplosionAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnBodyExplosionAnimationComplete;

		bodyAnimator.Play("explode_body_end");
		
		legsAnimator.Play("explode_legs_end");
		buttAnimator.Play("explode_butt_end");
		headMesh.enabled = false;

		GetComponent<BaronNasherExplosionSequenceBehavior>().canMakeExplosionBits = true;
	}

	/// <summary>
	/// Each sprite keeps its own alpha, so a hidden small head stays hidden through red and white
	/// flashes.
	/// </summary>
	void SetColor(Color color) {
		bodySprite.color = new Color (color.r, color.g, color.b, bodySprite.color.a);
		headSprite.color = new Color (color.r, color.g, color.b, headSprite.color.a);
		smallHeadSprite.color = new Color (color.r, color.g, color.b, smallHeadSprite.color.a);
		legsSprite.color = new Color (color.r, color.g, color.b, legsSprite.color.a);
		buttSprite.color = new Color (color.r, color.g, color.b, buttSprite.color.a);
		acidChargeSprite.color = new Color (color.r, color.g, color.b, acidChargeSprite.color.a);
	}
	
	/// <summary>
	/// A time of 0 means timeToBlinkOnBigHit; e.g. SetBlinkEnabled(true, 1.5f) blinks for 1.5 s.
	/// Disabling leaves the remaining time untouched.
	/// </summary>
	public void SetBlinkEnabled(bool enabled, float time = 0) {
		bodyBlink.enabled = enabled;
		headBlink.enabled = enabled;
		smallHeadBlink.enabled = enabled;
		legsBlink.enabled = enabled;
		buttBlink.enabled = enabled;

		isBlinking = enabled;

		if(isBlinking) {
			currentBlinkTime = (time == 0) ? timeToBlinkOnBigHit : time;
		}
	}

	/// <summary>
	/// Only the body, head, small head and legs animators are paused; the butt and acid-charge
	/// animators keep playing.
	/// </summary>
	public void PauseAllAnimations() {
		bodyAnimator.Pause();
		headAnimator.Pause();
		smallHeadAnimator.Pause();
		legsAnimator.Pause();

		isPaused = true;
	}
	
	public void ResumeAllAnimations() {
		bodyAnimator.Resume();
		headAnimator.Resume();
		smallHeadAnimator.Resume();
		legsAnimator.Resume();
		
		isPaused = false;
	}

	/// <summary>
	/// With health left, the boss picks a new action and is no longer marked as being hit. At zero
	/// or below, the boss manager is turned off and the eat-player behavior takes over.
	/// </summary>
	private void AdvanceFight() {
		if(BaronNasherBossManager.instance.currentHealth > 0) {
			BaronNasherBossManager.instance.SetNewAction();
			BaronNasherBossManager.instance.isBeingHit = false;
		} else {
			BaronNasherBossManager.instance.enabled = false;
			GetComponent<BaronNasherEatPlayerBehavior>().enabled = true;
		}
	}
}
