/*
 * Keeps a companion body sprite posed against Annie's current animation frame while it is small,
 * sizes its shadow while it grows or shrinks, and counts down a blink timer. The public Play
 * methods switch the body animator to a named clip only when that clip is not already playing.
 * Multi-stage big clips chain through AnimationCompleted handlers, and each handler unsubscribes
 * itself before starting the next stage or signalling a movement or charge behaviour. SoftUpdate
 * is registered with SoftPauseScript in OnEnable and removed in OnDisable, so all per-tick work
 * stops while the object is disabled. The isGrown flag is shared state: it ends position following
 * and gates the big charge clips.
 */
using UnityEngine;

public class TibbersAnimationController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the most recently awakened instance is the one the static accessor returns.
	/// </summary>
	private static TibbersAnimationController mInstance;

	/// <summary>
	/// Set to true only by OnGrowingComplete in this class. While it is false and no growing clip
	/// plays, SoftUpdate overwrites localPosition every tick. Once it is true, PlayGrowingAnimation
	/// does nothing and the charge clips are allowed to start.
	/// </summary>
	public bool isGrown;
	/// <summary>
	/// Written by OnEnable, PauseAllAnimations and ResumeAllAnimations; this class never reads it.
	/// </summary>
	public bool isPaused;
	/// <summary>
	/// Cleared by every Play method that actually switches clip; nothing in this class sets it to
	/// true.
	/// </summary>
	public bool isJumping;

	/// <summary>
	/// When true, SoftUpdate counts currentBlinkTime down and calls SetBlinkEnabled(false) once it
	/// reaches zero or below.
	/// </summary>
	public bool isBlinking;
	
	Transform myTransform;
	
	Transform annieTransform;
	Transform playerTransform;

	MeshRenderer bodyMesh;
	MeshRenderer shadowMesh;

	tk2dSprite bodySprite;
	tk2dSprite shadowSprite;
	
	public tk2dSpriteAnimator bodyAnimator;
	tk2dSpriteAnimator annieAnimator;

	BlinkBehavior bodyBlink;
	
	/// <summary>
	/// Game speed seen on the previous tick. It starts at 0, so the first tick with a nonzero speed
	/// counts as a change.
	/// </summary>
	float lastGameSpeed;
	
	float currentBlinkTime;
	
	TibbersGrowingMovementBehavior growMovement;

	TibbersCollisionBehavior box;

	TibbersTossedBodyMovementBehavior tossedMovement;
	TibbersPunchedBodyMovementBehavior punchedMovement;

	ShadowBehavior shadow;
	/// <summary>
	/// Local Y of the shadow in the pooled prefab rather than in this instance, so it stays
	/// unchanged after growing has moved the live shadow. ResetShadow restores this value.
	/// </summary>
	float originalShadowY;

	/// <summary>
	/// Shadow sprite scale captured from this instance in Awake. SoftUpdate uses it as the default
	/// each tick unless a growing or shrinking clip overrides it.
	/// </summary>
	float fullShadowSizeX;
	float fullShadowSizeY;

	TibbersChargeAttackBehavior chargeBehavior;
	
	public static TibbersAnimationController instance {
		get {
			return mInstance;
		}
	}

	/// <summary>
	/// Caches components and scene references once. ChampionManager.instance and
	/// PrefabManager.instance must already exist when this runs, and the hierarchy must contain the
	/// children "sprites/body" and a "shadow" somewhere below.
	/// </summary>
	void Awake()
	{
		mInstance = this;

		myTransform = transform;

		playerTransform = ChampionManager.instance.playerTransform;

		
		Transform tempTransform = transform.FindChild("sprites");
		
		Transform tempBodyTransform = tempTransform.FindChild("body");
		bodyMesh = tempBodyTransform.GetComponent<MeshRenderer>();
		bodySprite = tempBodyTransform.GetComponent<tk2dSprite>();
		bodyAnimator = tempBodyTransform.GetComponent<tk2dSpriteAnimator>();
		bodyBlink = tempBodyTransform.GetComponent<BlinkBehavior>();

		
		// Annie is looked up by one of two clone names. If neither object exists, annieObject
		// stays null and the next line throws.
		GameObject annieObject = GameObject.Find("annie(Clone)");
		if(annieObject == null) {
			annieObject = GameObject.Find("annieNasher(Clone)");
		}
		
		annieTransform = annieObject.transform;

		lastGameSpeed = 0;

		growMovement = GetComponent<TibbersGrowingMovementBehavior>();
		
		box = GetComponent<TibbersCollisionBehavior>();

		tossedMovement = GetComponent<TibbersTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<TibbersPunchedBodyMovementBehavior>();

		//Get the ShadowBehavior script
		Transform tempShadowTransform = PrefabManager.instance.ObjectPool("tibbers").GetPrefab().transform.FindChildRecursive("shadow");
		// Read from the pool's prefab so the baseline is the authored height, not a height this
		// instance's shadow may have moved to.
		originalShadowY = tempShadowTransform.transform.localPosition.y;

		// The same configuration ResetShadow applies later, so the shadow tracks this body at the
		// prefab's base height.
		shadow = GetComponent<ShadowBehavior>();
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;
		
		// A second lookup, this time on this instance, because the live sprite's scale is the one
		// SoftUpdate rewrites.
		tempShadowTransform = transform.FindChildRecursive("shadow");
		shadowMesh = tempShadowTransform.GetComponent<MeshRenderer>();
		shadowSprite = tempShadowTransform.GetComponent<tk2dSprite>();
		fullShadowSizeX = shadowSprite.scale.x;
		fullShadowSizeY = shadowSprite.scale.y;

		chargeBehavior = GetComponent<TibbersChargeAttackBehavior>();
	}

	/// <summary>
	/// Fetches Annie's body animator on every enable rather than once in Awake, so it uses whatever
	/// AnnieAnimationController.instance holds at that moment.
	/// </summary>
	void OnEnable()
	{
		isPaused = false;

		annieAnimator = AnnieAnimationController.instance.bodyAnimator;
		
		SetVisible(true);
		
		PlayRunningSmallAnimation();

		// A new delegate is built here and again in OnDisable. Removal still works because .NET
		// delegates compare equal when they share the same target and method.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
	}
	
	/// <summary>
	/// Runs once per FinalSoftUpdate tick. It has three steps: place the small body against Annie's
	/// pose, size the shadow, and count down any blink.
	/// </summary>
	void SoftUpdate(GameObject dispatcher)
	{
		//Current running speed of the game to prevent animation updates every frame
		if(SpeedManager.instance.currentSpeed != lastGameSpeed) {
			UpdateFPS();
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;
		
		
		float posX = 0;
		float posY = 0;
		
		// Position following applies only while small and not growing. Once the growing clip
		// starts, growMovement drives the position instead.
		if(!isGrown && !bodyAnimator.CurrentClip.name.Contains("growing")) {
			
			// Annie's body clip name selects a table of offsets and her current frame selects the
			// entry. A frame with no matching case leaves posX and posY at 0, which places the
			// body at (0, -0.205).
			string animName = annieAnimator.CurrentClip.name;
			
			// The branches are tested in order, so any clip name containing "run" takes this table
			// even if a later test would also match. "jump_body" is compared exactly, so
			// "jump_body_prep" and "jump_body_end" fall through to their own branches.
			if(animName.Contains("run") || animName == "jump_body") {
				
				string armAnimName = AnnieAnimationController.instance.backArmAnimator.CurrentClip.name;
				// While the back arm plays "incinerate_arm", the offset follows the arm's own
				// frame and local position instead of the body frame.
				if(armAnimName != "incinerate_arm") {
					switch(annieAnimator.CurrentFrame) {
					
					case 0:
						posX = 0.1561325f;
						posY = 0.1126422f;
						break;
					case 1:
						posX = 0.1064776f;
						posY = 0.1873803f;
						break;
					case 2:
						posX = 0.1561764f;
						posY = 0.08745961f;
						break;
					case 3:
						posX = 0.1128253f;
						posY = 0.0f;
						break;
					case 4:
						posX = 0.06889987f;
						posY = -0.03167469f;
						break;
					case 5:
						posX = 0.01244706f;
						posY = -0.02525516f;
						break;
					case 6:
						posX = -0.05001777f;
						posY = 0.01239489f;
						break;
					case 7:
						posX = -0.08103919f;
						posY = 0.06205307f;
						break;
					case 8:
						posX = -0.04976666f;
						posY = 0.01262988f;
						break;
					case 9:
						posX = 0.06263775f;
						posY = -0.01895969f;
						break;
					case 10:
						posX = 0.1127299f;
						posY = -0.01259203f;
						break;

					}
				}
				else {
					Transform annieBackArmTransform = AnnieAnimationController.instance.backArm;
					switch(AnnieAnimationController.instance.backArmAnimator.CurrentFrame) {

					case 0:
						posX = annieBackArmTransform.localPosition.x + (0.02838701f);
						posY = annieBackArmTransform.localPosition.y + (-0.3143156f) + (0.205f);
						break;
					case 1:
						posX = annieBackArmTransform.localPosition.x + (0.07787424f);
						posY = annieBackArmTransform.localPosition.y + (-0.2581409f) + (0.205f);
						break;
					case 2:
						posX = annieBackArmTransform.localPosition.x + (0.07787424f);
						posY = annieBackArmTransform.localPosition.y + (-0.1712038f) + (0.205f);
						break;
					case 3:
						posX = annieBackArmTransform.localPosition.x + (0.04042441f);
						posY = annieBackArmTransform.localPosition.y + (-0.05885421f) + (0.205f);
						break;
					case 4:
						posX = annieBackArmTransform.localPosition.x + (0.04711193f);
						posY = annieBackArmTransform.localPosition.y + (-0.04815426f) + (0.205f);
						break;
					case 5:
						posX = annieBackArmTransform.localPosition.x + (0.07787436f);
						posY = annieBackArmTransform.localPosition.y + (-0.08426661f) + (0.205f);
						break;
					case 6:
						posX = annieBackArmTransform.localPosition.x + (0.06717449f);
						posY = annieBackArmTransform.localPosition.y + (-0.3263531f) + (0.205f);
						break;					}
				}
			}
			else if(animName.Contains("grabbed")) {

				posX = 0.1179919f;
				posY = -0.03423601f;
				
			}
			else if(animName.Contains("pulled")) {
				
				posX = 0.162605f;
				posY = 0.03446824f;
				
			}
			else if(animName.Contains("tossed")) {
				
				// Several frames share an entry, so frames 0 to 2 and 5 to 6 hold the same pose.
				switch(annieAnimator.CurrentFrame)
				{
					
				case 0:
				case 1:
				case 2:
					posX = 0.1217932f;
					posY = 0.1057161f;
					break;
					
				case 3:
					posX = 0.01553553f;
					posY = 0.01901288f;
					break;
					
				case 4:
					posX = 0.1218989f;
					posY = 0.1121663f;
					break;
					
				case 5:
				case 6:
					posX = 0.01503259f;
					posY = 0.2682375f;
					break;
					
				}			
				
			}
			else if(animName=="punched_body") {
				
				posX = -0.04705012f;
				posY = 0.06524245f;
				
			}
			else if(animName=="punched_body_end") {
				
				switch(annieAnimator.CurrentFrame)
				{
					
				case 0:
				case 1:
					posX = 0.1218438f;
					posY = 0.1059353f;
					break;
					
				case 2:
				case 3:
					posX = 0.084508f;
					posY = 0.02203109f;
					break;
					
				case 4:
				case 5:
					posX = -0.009083629f;
					posY = -0.01869351f;
					break;

				case 6:
					posX = -0.0467149f;
					posY = 0.1874566f;
					break;
					
				case 7:
					posX = -0.01852608f;
					posY = 0.1787559f;
					break;
					
				}			
				
			}
			else if(animName=="jump_body_prep") {
				
				switch(annieAnimator.CurrentFrame)
				{
					
				case 0:
					posX = 0.07172298f;
					posY = 0.01861963f;
					break;
					
				case 1:
					posX = 0.07794452f;
					posY = 0.002792319f;
					break;
					
				case 2:
					posX = 0.1096802f;
					posY = 0.01583442f;
					break;
					
				case 3:
					posX = 0.1062022f;
					posY = 0.009313368f;
					break;
					
				}
				
			}
			else if(animName=="jump_body_end") {
				
				posX = 0.05403012f;
				posY = 0.002290193f;
				
			}
			else if(animName=="pre_charge_body") {
				
				switch(annieAnimator.CurrentFrame)
				{
					
				case 0:
					posX = 0.1312004f;
					posY = 0.010363191f;
					break;
					
				case 1:
					posX = 0.08728871f;
					posY = -0.022293001f;
					break;
					
				case 2:
					posX = -0.008403556f;
					posY = 0.0620133f;
					break;
					
				}				
				
			}
			else if(animName=="charge_body") {
				
				switch(annieAnimator.CurrentFrame)
				{
					
				case 0:
					posX = -0.1747623f;
					posY = 0.065927595f;
					break;
					
				case 1:
					posX = -0.128769f;
					posY = -0.019208908f;
					break;
					
				case 2:
					posX = -0.09584277f;
					posY = -0.003355503f;
					break;
					
				case 3:
					posX = 0.01635027f;
					posY = 0.05274099f;
					break;
					
				case 4:
					posX = -0.04706318f;
					posY = -0.03994021f;
					break;
					
				case 5:
					posX = 0.02384631f;
					posY = 0.027654797f;
					break;
					
				case 6:
					posX = 0.002243884f;
					posY = 0.023025692f;
					break;
					
				case 7:
					posX = 0.003348974f;
					posY = 0.0281934f;
					break;

				case 8:
					posX = -0.1411712f;
					posY = 0.11001738f;
					break;
					
				}				
				
			}
			else if(animName=="crash_body") {
				
				switch(annieAnimator.CurrentFrame)
				{
					
				case 0:
					posX = 0.1149271f;
					posY = -0.008999303f;
					break;
					
				case 1:
					posX = -0.003654584f;
					posY = 0.057522103f;
					break;
					
				case 2:
					posX = -0.01956188f;
					posY = 0.099459596f;
					break;
					
				case 3:
					posX = 0.0108066f;
					posY = 0.22527182f;
					break;
					
				case 4:
					posX = 0.01948331f;
					posY = 0.0980135f;
					break;
					
				case 5:
					posX = 0.01225907f;
					posY = -0.031417295f;
					break;
					
				case 6:
					posX = 0.01293424f;
					posY = -0.037367f;
					break;
					
				case 7:
					posX = -0.006473064f;
					posY = -0.006342709f;
					break;
					
				case 8:
					posX = 0.02461624f;
					posY = -0.037671596f;
					break;
					
				case 9:
					posX = 0.01312876f;
					posY = -0.037671596f;
					break;

				case 10:
					posX = 0.000293076f;
					posY = -0.044348106f;
					break;
					
				case 11:
					posX = 0.01281208f;
					posY = -0.037585303f;
					break;

				case 12:
					posX = 0.01281208f;
					posY = -0.037585303f;
					break;
					
				}				
				
			}
			else if(animName.Contains("defeat")) {
				switch(annieAnimator.CurrentFrame)
				{
					
				case 0:
				case 1:
				case 2:
					posX = 0.02494651f;
					posY = 0.02515522f;
					break;
					
				case 3:
					posX = 0.01279974f;
					posY = 0.0188389f;
					break;
					
				case 4:
					posX = 0.08695781f;
					posY = 0.1124135f;
					break;

				case 5:
				case 6:
				case 7:
					posX = 0.01250404f;
					posY = 0.2677257f;
					break;
					
				case 8:
					posX = 0.006099403f;
					posY = 0.2373037f;
					break;
					
				case 9:
					posX = 0.006099403f;
					posY = 0.1500407f;
					break;
					
				case 10:
					posX = 0.006291449f;
					posY = 0.128233f;
					break;
					
				case 11:
					posX = 0.003019631f;
					posY = 0.09991316f;
					break;
					
				}
			}

			// Applies the shared -0.205 vertical shift to every table and keeps the current z. For
			// example, run frame 3 gives (0.1128253, -0.205).
			myTransform.localPosition = new Vector3(posX, posY-0.205f, myTransform.localPosition.z);
		}

		// Unless one of the two clips below is playing, the shadow snaps back to its full captured
		// size on each tick.
		float shadowSizeX = fullShadowSizeX;
		float shadowSizeY = fullShadowSizeY;

		// The growing clip widens the shadow frame by frame, from 0.5 on frame 0 to 1.5 by 1.0 on
		// frame 5, and frame 6 returns to the full size.
		if(bodyAnimator.CurrentClip.name.Contains("growing")) {
			switch(bodyAnimator.CurrentFrame) {
				
			case 0:
				shadowSizeX = 0.5f;
				shadowSizeY = 0.5f;
				break;
				
			case 1:
				shadowSizeX = 0.7f;
				shadowSizeY = 0.7f;
				break;
				
			case 2:
				shadowSizeX = 0.9f;
				shadowSizeY = 0.9f;
				break;
				
			case 3:
				shadowSizeX = 1.1f;
				shadowSizeY = 1.0f;
				break;
				
			case 4:
				shadowSizeX = 1.3f;
				shadowSizeY = 1.0f;
				break;
				
			case 5:
				shadowSizeX = 1.5f;
				shadowSizeY = 1.0f;
				break;
				
			case 6:
				shadowSizeX = fullShadowSizeX;
				shadowSizeY = fullShadowSizeY;
				break;
				
			}
		}
		else if(bodyAnimator.CurrentClip.name.Contains("punched_body_end_big")) {
			switch(bodyAnimator.CurrentFrame) {
				
			case 0:
				shadowSizeX = fullShadowSizeX;
				shadowSizeY = fullShadowSizeY;
				break;
				
			case 1:
				shadowSizeX = 1.5f;
				shadowSizeY = 1.0f;
				break;
				
			case 2:
				shadowSizeX = 1.3f;
				shadowSizeY = 1.0f;
				break;
				
			case 3:
				shadowSizeX = 1.1f;
				shadowSizeY = 1.0f;
				break;
				
			case 4:
				shadowSizeX = 0.9f;
				shadowSizeY = 0.9f;
				break;
				
			case 5:
				shadowSizeX = 0.7f;
				shadowSizeY = 0.7f;
				break;
				
			case 6:
				shadowSizeX = 0.5f;
				shadowSizeY = 0.5f;
				break;				
			}
		}
		// Written every tick, so any scale another script sets on this sprite is overwritten on
		// the next tick.
		shadowSprite.scale = new Vector3(shadowSizeX, shadowSizeY, 1);

		if(isBlinking) {
			// Counts down with Time.deltaTime, not SpeedManager's game speed.
			currentBlinkTime -= Time.deltaTime;

			if(currentBlinkTime <= 0) {
				SetBlinkEnabled(false);
			}
		}
	}

	void UpdateFPS(float desiredFPS = 20.0f)
	{
	}

	//Small animations
	public void PlayRunningSmallAnimation(bool useAnnieTime = false)
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("run_body_small"))) {
			
			// With useAnnieTime, the clip starts at Annie's current clip time in seconds so both
			// run cycles stay in step. Otherwise it starts at 0.
			float animTime = useAnnieTime ? annieAnimator.ClipTimeSeconds : 0;
			
			bodyMesh.enabled = true;
			// Small clips hide the shadow mesh and big clips show it. The Play methods below
			// follow the same pattern.
			shadowMesh.enabled = false;

			// PlayFrom takes a time in seconds, while most of the other Play methods use
			// PlayFromFrame with frame index 0.
			bodyAnimator.PlayFrom("run_body_small", animTime);

			isJumping = false;
		}

		UpdateFPS();
	}

	/// <summary>
	/// Besides switching clip, this resets localScale to one, which undoes the horizontal mirroring
	/// that PlayChargingPrepBigAnimation may have applied.
	/// </summary>
	public void PlayRunningBigAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("run_body_big"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = true;

			bodyAnimator.PlayFromFrame("run_body_big", animTime);
			
			isJumping = false;

			myTransform.localScale = Vector3.one;
		}

		UpdateFPS();
	}

	public void PlayIncinerateSmallAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("incinerate_body_small"))) {
			
			float animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = false;
			
			bodyAnimator.PlayFrom("incinerate_body_small", animTime);
			
			isJumping = false;
		}
		
		UpdateFPS();
	}

	public void PlayGrabbedSmallAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed_body_small"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = false;

			bodyAnimator.PlayFromFrame("grabbed_body_small", animTime);
			
			isJumping = false;
		}

		UpdateFPS();
	}

	/// <summary>
	/// The big grab also turns off RunAlongTrackBehavior and FollowTargetScript, so neither moves
	/// the body during the grab. Nothing in this class turns them back on.
	/// </summary>
	public void PlayGrabbedBigAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed_body_big"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = true;

			// The clip variant depends on what is playing now. If the current clip is
			// "charge_body_launch_big", this plays "grabbed_body_big_charge"; after "run_body_big"
			// it plays "grabbed_body_big_run".
			bodyAnimator.PlayFromFrame("grabbed_body_big_" + (bodyAnimator.CurrentClip.name.Contains("charge") ? "charge" : "run"), animTime);

			GetComponent<RunAlongTrackBehavior>().enabled = false;
			GetComponent<FollowTargetScript>().enabled = false;
			
			isJumping = false;
		}

		UpdateFPS();
	}

	public void PlayPulledSmallAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled_body_small"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame("pulled_body_small", animTime);
			
			isJumping = false;
		}
		
		UpdateFPS();
	}

	public void PlayPulledBigAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled_body_big"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = true;
			
			
			// Uses the same charge-or-run suffix rule as the grabbed and tossed big clips.
			bodyAnimator.PlayFromFrame("pulled_body_big_" + (bodyAnimator.CurrentClip.name.Contains("charge") ? "charge" : "run"), animTime);
			
			isJumping = false;
		}
		
		UpdateFPS();
	}

	public void PlayTossedSmallAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed_body_small"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame("tossed_body_small", animTime);
			
			isJumping = false;
		}
		
		UpdateFPS();
	}

	public void PlayTossedBigAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed_body_big"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = true;
			
			bodyAnimator.PlayFromFrame("tossed_body_big_" + (bodyAnimator.CurrentClip.name.Contains("charge") ? "charge" : "run"), animTime);
			
			isJumping = false;

			// The vertical toss lasts exactly as long as the clip, computed as frame count times
			// 1/fps. For example, 12 frames at 20 fps give 12 × 0.05 = 0.6 seconds.
			tossedMovement.verticalMovementDuration = (float)bodyAnimator.CurrentClip.frames.Length * (1.0f/(float)bodyAnimator.CurrentClip.fps);

			tossedMovement.enabled = true;
		}
		
		UpdateFPS();
	}

	public void PlayPunchedSmallAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched_body_small"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame("punched_body_small", animTime);
			
			isJumping = false;
		}
		
		UpdateFPS();
	}

	public void PlayPunchedEndSmallAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched_body_end_small"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame("punched_body_end_small", animTime);
			
			isJumping = false;
		}
		
		UpdateFPS();
	}

	public void PlayPunchedBigAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched_body_big"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = true;
			
			// The suffix chosen here is carried forward, because OnPunchedBigAnimationComplete
			// reads it back from the finished clip's name.
			bodyAnimator.PlayFromFrame("punched_body_big_" + (bodyAnimator.CurrentClip.name.Contains("charge") ? "charge" : "run"), animTime);

			// First link of a two-clip chain: punched, then punched-end. Each handler removes
			// itself, so a clip that completes again does not start the chain twice.
			bodyAnimator.AnimationCompleted += OnPunchedBigAnimationComplete;

			isJumping = false;

			// Turns off any toss that is still in progress, so tossedMovement and punchedMovement
			// never move the body at the same time.
			tossedMovement.enabled = false;
		}
		
		UpdateFPS();
	}

	/// <summary>
	/// Unsubscribes before starting the next clip, keeps the charge or run variant of the finished
	/// clip, and only then enables punchedMovement, so the knockback movement starts with the end
	/// clip.
	/// </summary>
	void OnPunchedBigAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedBigAnimationComplete;

		bool isCharged = clip.name.Contains("charge");

		bodyAnimator.PlayFromFrame("punched_body_end_big_" + (isCharged ? "charge" : "run"), 0);

		bodyAnimator.AnimationCompleted += OnPunchedEndBigAnimationComplete;

		punchedMovement.enabled = true;
	}

	/// <summary>
	/// Final link of the punched chain; it hides the shadow once the shrink ramp in SoftUpdate has
	/// run.
	/// </summary>
	void OnPunchedEndBigAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedEndBigAnimationComplete;

		shadowMesh.enabled = false;
	}

	public void PlayJumpPrepSmallAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump_body_prep_small"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame("jump_body_prep_small", animTime);
			
			isJumping = false;
		}
		
		UpdateFPS();
	}

	public void PlayJumpEndSmallAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump_body_end_small"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame("jump_body_end_small", animTime);
			
			isJumping = false;
		}
		
		UpdateFPS();
	}

	public void PlayPrepChargeSmallAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pre_charge_body_small"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame("pre_charge_body_small", animTime);
			
			isJumping = false;
		}
		
		UpdateFPS();
	}

	/// <summary>
	/// Uses exact equality where the other methods use Contains. "pre_charge_body_small" contains
	/// "charge_body_small", so a substring test would refuse to switch from the prep clip to this
	/// one.
	/// </summary>
	public void PlayChargeSmallAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != "charge_body_small")) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame("charge_body_small", animTime);
			
			isJumping = false;
		}
		
		UpdateFPS();
	}

	public void PlayCrashSmallAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("crash_body_small"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame("crash_body_small", animTime);
			
			isJumping = false;
		}
		
		UpdateFPS();
	}

	public void PlayDefeatedSmallAnimation()
	{
		//Only change animation if there is no current animation or the animation is not this one
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("defeated_body_small"))) {
			
			int animTime = 0;
			
			bodyMesh.enabled = true;
			shadowMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame("defeated_body_small", animTime);

			// Once the defeat clip finishes, OnDefeatedBodySmallEnd hides the body mesh.
			bodyAnimator.AnimationCompleted += OnDefeatedBodySmallEnd;

			isJumping = false;
		}
		
		UpdateFPS();
	}

	void OnDefeatedBodySmallEnd(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// Removes itself so a replayed clip does not leave a stale subscription. Only the body
		// mesh is hidden; the shadow keeps its current state.
		bodyAnimator.AnimationCompleted -= OnDefeatedBodySmallEnd;
		SetVisible(false);
	}

	//Big animations
	public void PlayGrowingAnimation(float l_x)
	{
		//If big is already played, skip the growing animation
		if(!isGrown) {
			
			//Only change animation if there is no current animation or the animation is not this one
			if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("growing_body"))) {
				
				int animTime = 0;
				
				bodyMesh.enabled = true;
				shadowMesh.enabled = true;
				
				// Both the position-following step and the shadow ramp in SoftUpdate key on the
				// substring "growing", so they respond from the first frame of this clip.
				bodyAnimator.PlayFromFrame("growing_body", animTime);

				bodyAnimator.AnimationCompleted += OnGrowingComplete;

				// l_x is passed to growMovement as its target X relative to the player;
				// growMovement moves the body while the clip plays.
				growMovement.destinationXRelativeToPlayer = l_x;
				growMovement.enabled = true;

				// The shadow stops tracking the body and is pinned at the world height of Annie's
				// shadow. ResetShadow undoes this.
				shadow.followParent = false;
				shadow.followBlitz = false;
				shadow.baseY = annieTransform.FindChildRecursive("shadow").position.y;
				
				isJumping = false;

				// Sets a flag on Annie's AnnieTibbersBehavior as the growth starts; this class
				// never reads it.
				annieTransform.GetComponent<AnnieTibbersBehavior>().readyToMoveCamera = true;
			}
			
			UpdateFPS();
		}
	}

	/// <summary>
	/// Marks the body as grown, which stops SoftUpdate from overwriting its position and unlocks
	/// the big charge clips. It then re-enables the collision box through TibbersCollisionBehavior.
	/// </summary>
	void OnGrowingComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnGrowingComplete;
		isGrown = true;
		box.ReenableBox();

	}

	public void PlayChargingPrepBigAnimation()
	{
		if(isGrown) {
			//Only change animation if there is no current animation or the animation is not this one
			if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("charge_body_prep"))) {
				
				int animTime = 0;
			
				bodyMesh.enabled = true;
				shadowMesh.enabled = true;

				// The clip side comes from world X relative to the player. For example, with the
				// body at x 5 and the player at 3 this plays "charge_body_prep_front_big" with
				// scale x 1; with the body at x 1 it plays the "back" clip and mirrors with scale
				// x -1.
				bodyAnimator.PlayFromFrame("charge_body_prep_" + (myTransform.position.x > playerTransform.position.x ? "front" : "back") + "_big", animTime);
				bodyAnimator.AnimationCompleted += OnChargingPrepAnimationComplete;

				myTransform.localScale = new Vector3(myTransform.position.x > playerTransform.position.x ? 1 : -1, 1, 1);

				isJumping = false;
			}
			
			UpdateFPS();
		}
	}

	void OnChargingPrepAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnChargingPrepAnimationComplete;
		// Plays the launch clip with no completion handler and then tells the charge behaviour it
		// may start moving.
		bodyAnimator.PlayFromFrame("charge_body_launch_big", 0);

		chargeBehavior.isReadyToCharge = true;
	}

	public void PlayChargingSwipeBigAnimation()
	{
		if(isGrown) {
			//Only change animation if there is no current animation or the animation is not this one
			if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("charge_body_swipe"))) {
				
				int animTime = 0;
				
				bodyMesh.enabled = true;
				shadowMesh.enabled = true;
				
				// When this clip completes, OnChargingSwipeAnimationComplete starts the return
				// clip.
				bodyAnimator.PlayFromFrame("charge_body_swipe_big", animTime);
				bodyAnimator.AnimationCompleted += OnChargingSwipeAnimationComplete;
				
				isJumping = false;
			}
			
			UpdateFPS();
		}
	}

	void OnChargingSwipeAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnChargingSwipeAnimationComplete;
		// The return side is taken again from the current positions, which may have changed during
		// the charge, so it can differ from the side used for the prep clip.
		bodyAnimator.PlayFromFrame("charge_body_return_" + (myTransform.position.x > playerTransform.position.x ? "front" : "back") + "_big", 0);
		bodyAnimator.AnimationCompleted += OnChargingReturnAnimationComplete;

		// Clears the mirroring set by the prep step before the return clip plays.
		myTransform.localScale = Vector3.one;

		// Signals the charge behaviour that the swipe has landed.
		chargeBehavior.hasAttacked = true;
	}

	void OnChargingReturnAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnChargingReturnAnimationComplete;
		// Goes back to the big running clip only when the completed clip is a return clip; for any
		// other clip it just unsubscribes.
		if(clip.name.Contains("return")) {
			PlayRunningBigAnimation();
		}
	}


	/// <summary>
	/// Restores the shadow setup from Awake: follow the parent at the prefab's original height.
	/// This reverses the world-height pinning done by PlayGrowingAnimation.
	/// </summary>
	public void ResetShadow()
	{
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;
	}

	public void SetColor(Color color)
	{
		bodySprite.color = color;
	}

	/// <summary>
	/// The duration is stored only when enabling. For example, SetBlinkEnabled(true, 1.5f) stops
	/// blinking after SoftUpdate has counted down 1.5 seconds of deltaTime. A time of 0 stops it on
	/// the next tick.
	/// </summary>
	public void SetBlinkEnabled(bool enabled, float time = 0)
	{
		bodyBlink.enabled = enabled;
		isBlinking = enabled;

		if(isBlinking) {
			currentBlinkTime = time;
		}

	}

	public void SetVisible(bool visible)
	{
		// Toggles only the body mesh; the shadow mesh is left unchanged.
		bodyMesh.enabled = visible;
	}

	public void PauseAllAnimations()
	{
		// Only the body animator is paused; Annie's animators are not touched. SoftUpdate keeps
		// running and still reads the paused frame.
		bodyAnimator.Pause();

		isPaused = true;
	}

	public void ResumeAllAnimations()
	{
		bodyAnimator.Resume();
		
		isPaused = false;
	}
}
