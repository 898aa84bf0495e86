/*
 * Builds one background chunk from two halves, each showing an area, with transition art when the
 * two areas differ. SetBackground or Awake first runs Init, which caches child transforms and
 * picks random fence variants. SetBackground then swaps those variants and calls SetHalf for the
 * left half and then the right. SetHalf chooses sprites, colours, animations, signs and weather
 * from names built from the area. While enabled, SoftUpdate is registered with SoftPauseScript:
 * once a transition chunk nears the camera, it re-places the scrolling 'extra top' sprite on every
 * chunk. SetTopExtraInfoForHalf lines these sprites up with BackgroundManager's
 * parallaxSourceChunk.
 */
using UnityEngine;
using System;

public class SetBackgroundChunkBehavior : MonoBehaviour {
	
	/// <summary>
	/// When set in the inspector, Awake enables the component. The first SoftUpdate then builds the
	/// chunk from leftHalf and rightHalf and clears the flag.
	/// </summary>
	public bool DEBUG_TEST = false;
	/// <summary>
	/// When true, SetHalf skips all weather setup, so the weather objects stay as they were.
	/// </summary>
	public bool DEBUG_DISABLE_WEATHER = false;
	
	/// <summary>
	/// Equal values give a plain chunk; different values make both halves use transition sprites.
	/// </summary>
	public Enums.BackgroundAreas leftHalf;
	public Enums.BackgroundAreas rightHalf;
	
	/// <summary>
	/// SetHalf writes this for each half in turn, so after SetBackground it holds the right half's
	/// mid colour, which is white for Glade.
	/// </summary>
	public Color midColor;
	
	//Random Ints between 1 and 2 to determine what type of fence (with/without teeth) is on the top of ground/bottom
	public int topFence;
	/// <summary>
	/// Always the opposite of topFence. SetBackground swaps both on each call unless
	/// overrideFenceSwitch is set, so consecutive builds alternate the fence styles.
	/// </summary>
	public int bottomFence;
	
	private Transform myTransform;
	private Transform cameraTransform;
	private Transform leftBackground;
	private Transform rightBackground;
	
	private Transform leftFence;
	private Transform rightFence;
	
	private MeshRenderer iceMesh;
	private tk2dSpriteAnimator iceAnimator;
	
	/// <summary>
	/// Guards Init, so the lookups and the random fence pick happen once, whether Awake or
	/// SetBackground runs first.
	/// </summary>
	private bool initialized;
	
	/// <summary>
	/// When true, the next SoftUpdate re-places the extra top sprites even for a plain chunk;
	/// OnEnable clears it.
	/// </summary>
	[HideInInspector] public bool shouldSetTopExtraPosition = false;
	
	//Useful for underConstruction sign(s)
	private bool hasBeenSetThisGame = false;
	
	/// <summary>
	/// weatherDivisor divides every weather emission rate; 2 halves each rate. With
	/// overrideFenceSwitch false, top 1 and bottom 2 become top 2 and bottom 1.
	/// </summary>
	public void SetBackground(Enums.BackgroundAreas left, Enums.BackgroundAreas right, 
		int weatherDivisor = 1, bool prewarmWeather = true, bool overrideFenceSwitch = false) {
		
		// Init runs here as well as in Awake, so the cached transforms exist whichever of the two
		// runs first.
		Init();
		
		
		this.leftHalf = left;
		this.rightHalf = right;
		
		if(!overrideFenceSwitch) {
			this.topFence = this.topFence == 1 ? 2 : 1;
			this.bottomFence = this.bottomFence == 1 ? 2 : 1;
		}
		
		SetHalf(true, weatherDivisor, prewarmWeather, overrideFenceSwitch);
		SetHalf(false, weatherDivisor, prewarmWeather, overrideFenceSwitch);
		
		// Only Init clears this, and only once. After the first build it stays true, so SetHalf
		// places under-construction signs only during the first SetBackground.
		hasBeenSetThisGame = true;
	}
	
	private void Awake() {
		Init();
		if(DEBUG_TEST) enabled = true;
	}
	
	private void Init() {
		if(!initialized) {
			
			//Set Transforms
			myTransform = transform;
			// Camera.main must exist when Init first runs.
			cameraTransform = Camera.main.transform;
			leftBackground = myTransform.Find("background/left");
			rightBackground = myTransform.Find("background/right");
			leftFence = myTransform.Find("fence/left");
			rightFence = myTransform.Find("fence/right");
			
			//Find ice stuff
			Transform ice = myTransform.Find("background/ice");
			iceMesh = ice.GetComponent<MeshRenderer>();
			iceAnimator = ice.GetComponent<tk2dSpriteAnimator>();
			
			initialized = true;
			
			// Range with int arguments excludes the upper bound, so topFence is 1 or 2 and
			// bottomFence gets the other value.
			this.topFence = UnityEngine.Random.Range(1, 3);
			this.bottomFence = this.topFence == 1 ? 2 : 1;
			
			hasBeenSetThisGame = false;
		}
	}
	
	private void OnEnable() {
		shouldSetTopExtraPosition = false;
		// SoftUpdate is driven by SoftPauseScript's soft update handler, not Unity's Update, and
		// only while this component is enabled.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	/// <summary>
	/// Runs until the extra top sprites have been placed, then disables itself, and OnDisable
	/// unregisters it.
	/// </summary>
	private void SoftUpdate(GameObject e) {
		if(DEBUG_TEST) {
			SetBackground(leftHalf, rightHalf);
			DEBUG_TEST = false;
			enabled = false;
		}
		
		// A transition chunk triggers once its local x is at or left of the camera x plus 1.55
		// plus the aspect ratio extra. With the camera at 10 and distanceToAdd 0.45, that is x ≤
		// 12.
		if(shouldSetTopExtraPosition || (leftHalf != rightHalf
			&& myTransform.localPosition.x <= cameraTransform.position.x + 1.55f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd) ) {
			
			SetTopExtraPosition();
			// When only the right half has parallax, this chunk becomes the source whose extra top
			// x every chunk copies.
			if(BackgroundManager.instance.InfoForArea(leftHalf).topExtraParallaxFactor == 0 && BackgroundManager.instance.InfoForArea(rightHalf).topExtraParallaxFactor != 0) {
				BackgroundManager.instance.parallaxSourceChunk = this;
			}
			
			// Every chunk in BackgroundManager's list is re-placed, this one included, so all
			// extra top sprites follow the possibly new source.
			foreach(SetBackgroundChunkBehavior b in BackgroundManager.instance.backgroundChunks) {
				b.SetTopExtraPosition();
			}
			
			enabled = false;
		}
	}
	
	/// <summary>
	/// Builds one half: ground, top, flair, colours, the shared transition piece, fences, signs and
	/// weather. Names use the lower-case area, 'transition' when the halves differ, and the side.
	/// For example, a plain left Freljord half uses 'background-freljord-bottom-left'.
	/// </summary>
	private void SetHalf(bool left, int weatherDivisor, bool prewarmWeather, bool overrideFenceSwitch = false) {
		
		//Set Variables
		Enums.BackgroundAreas area = left ? leftHalf : rightHalf;
		Enums.BackgroundAreas otherArea = left ? rightHalf : leftHalf;
		Transform background = left ? leftBackground : rightBackground;
		Transform fence = left ? leftFence : rightFence;
		
		// Both halves of a chunk get the same value, because the comparison is symmetric.
		bool isTransition = area != otherArea;
		string areaName = "background-" + area.ToString().ToLower();
		string sign = left ? "left" : "right";
		string transitionString = isTransition ? "transition-" : string.Empty;
		
		//grass bottom
		Transform t = background.Find("bottom");
		// Only the top sprite uses this choice. The Glade collection is used just for the left
		// half of a Glade transition. Bottom and extra bottom keep their sprite's current
		// collection.
		tk2dSpriteCollectionData dataToUse = isTransition && left && area == Enums.BackgroundAreas.Glade ? BackgroundManager.instance.backgroundGladeCollection : BackgroundManager.instance.backgroundCollection;
		t.GetComponent<tk2dSprite>().SetSprite(areaName + "-" + transitionString + "bottom-" + sign);
		
		//grass extra bottom
		t = background.Find("extra bottom");
		t.GetComponent<tk2dSprite>().SetSprite(areaName + "-" + transitionString + "bottom-extra-" + sign);
		
		//grass top
		t = background.Find("top");
		t.GetComponent<tk2dSprite>().SetSprite(dataToUse, areaName + "-" + transitionString + "top-" + sign);
		
		//grass flair
		t = background.Find("mid/flair");
		t.GetComponent<tk2dSprite>().SetSprite(areaName + "-markings-" + sign);
		
		//grass extra bottom animation
		t = background.Find("extra bottom/animation");
		string clipName = area.ToString().ToLower() + "_" + (isTransition ? "transition_" : string.Empty) + "bottom_extra_" + sign;
		tk2dSpriteAnimationClip animClip = BackgroundManager.instance.backgroundAnims.GetClipByName(clipName);
		// Each animation starts at a random time within the clip length, frames divided by fps. An
		// 8-frame clip at 4 fps starts anywhere in 0–2 seconds, so neighbouring chunks are out of
		// step.
		t.GetComponent<tk2dSpriteAnimator>().PlayFrom(animClip, UnityEngine.Random.Range(0f, (1f / animClip.fps) * animClip.frames.Length));
		
		//Background Color
		BackgroundInfo info = BackgroundManager.instance.InfoForArea(area);
		
		// Non-Glade areas tint a plain white square stretched 15×20. Glade uses its own gradient
		// sprite at about 2×.
		tk2dSpriteCollectionData dataToUse2 = BackgroundManager.instance.debugCollection;
		string gradient = "WhiteSquare";
		float scaleX = 15f;
		float scaleY = 20f;
		
		if(area == Enums.BackgroundAreas.Glade) {
			dataToUse2 = BackgroundManager.instance.backgroundGladeCollection;
			gradient = "background-glade-gradient-half";
			scaleX = 2.1f;
			scaleY = 2f;
		}
		
		Color topColor = info.topColor;
		// A white tint leaves the Glade gradient's own colours unchanged.
		midColor = area == Enums.BackgroundAreas.Glade ? Color.white : info.midColor;
		Color botColor = info.bottomColor;
		
		background.Find("top color").GetComponent<tk2dSprite>().color = topColor;
		background.Find("bottom color").GetComponent<tk2dSprite>().color = botColor;
		
		tk2dSprite spr = background.Find("mid").GetComponent<tk2dSprite>();
		spr.SetSprite(dataToUse2, gradient);
		spr.color = midColor;
		spr.scale = new Vector3(scaleX, scaleY, 1f);
		
		//grass top extra
		SetTopExtraInfoForHalf(left);
		
		//transition middle
		tk2dSpriteCollectionData dataToUse1 = area == Enums.BackgroundAreas.Glade ? BackgroundManager.instance.backgroundGladeCollection : BackgroundManager.instance.backgroundCollection;
		// Both halves share this parent's transition sprite, so the right half, set second,
		// decides which area's middle piece it shows.
		background.parent.Find("transition").GetComponent<MeshRenderer>().enabled = isTransition;
		background.parent.Find("transition").GetComponent<tk2dSprite>().SetSprite(dataToUse1, areaName + "-transition-middle");
		
		//Fence
		string fencePrefix = !isTransition
			? areaName + "-fence"
			: areaName + "-transition-fence";
		
		//Fence Top
		string suffix = isTransition
			? string.Empty
			: topFence + "-";
	
		t = fence.Find("top");
		t.GetComponent<tk2dSprite>().SetSprite(fencePrefix + "-top-" + suffix + sign);
		
		// Plain clips carry the fence number: Freljord, top fence 2, right gives
		// 'freljord_fence_top_2_right'. Transition clips drop the number.
		string clipName1 = area.ToString().ToLower() + "_" + (isTransition ? "transition_" : string.Empty) + "fence_top" + (isTransition ? string.Empty : "_" + topFence) + "_" + sign;
		tk2dSpriteAnimationClip t2 = BackgroundManager.instance.backgroundAnims.GetClipByName(clipName1);
		t = fence.Find("top/animation");
		t.GetComponent<tk2dSpriteAnimator>().PlayFrom(t2, UnityEngine.Random.Range(0f, (1f / t2.fps) * t2.frames.Length));
		
		//Fence Bottom
		suffix = isTransition
			? string.Empty
			: bottomFence + "-";
		t = fence.Find("bottom");
		t.GetComponent<tk2dSprite>().SetSprite(fencePrefix + "-bottom-" + suffix + sign);
		
		string clipName2 = area.ToString().ToLower() + "_" + (isTransition ? "transition_" : string.Empty) + "fence_bottom" + (isTransition ? string.Empty : "_" + bottomFence) + "_" + sign;
		tk2dSpriteAnimationClip t3 = BackgroundManager.instance.backgroundAnims.GetClipByName(clipName2);
		t = fence.Find("bottom/animation");
		t.GetComponent<tk2dSpriteAnimator>().PlayFrom(t3, UnityEngine.Random.Range(0f, (1f / t3.fps) * t3.frames.Length));
		
		//signs N poles
		if(!hasBeenSetThisGame && !GameManager.instance.isInfiniteMode) {
			// The chunk number is the last character of the GameObject name, so the name must end
			// in one digit, as in 'chunk3'; otherwise int.Parse throws.
			int chunkNumber = int.Parse(myTransform.name.Substring(myTransform.name.Length - 1));
			int freljordConstructionIndex = 3;
			// Chunk 3 gets a transition-style sign on its right half only. Higher chunks get a
			// plain sign on both halves, and lower chunks get none. The helper still decides by
			// area whether the sign shows.
			if(chunkNumber == freljordConstructionIndex) {
				if(!left) {
					//underConstruction sign 1
					UnderConstructionSignHelper(left, area, background, true);
				}
			}
			else if(chunkNumber > freljordConstructionIndex) {
				//underConstruction sign for ANY chunk number greater than freljordConstructionIndex
				UnderConstructionSignHelper(left, area, background, false);
			}
		}
		
		//Weather
		if(!DEBUG_DISABLE_WEATHER) {
			
			GameObject rain = background.Find("rain").gameObject;
			GameObject snow = background.Find("snow").gameObject;
			GameObject fog = background.Find("fog").gameObject;
			GameObject ash = background.Find("ash").gameObject;
			GameObject glitter = background.Find("glitter").gameObject;
			GameObject sand = background.Find("sandstorm").gameObject;
			GameObject motes = background.Find("motes").gameObject;
			GameObject fumes = background.Find("fumes").gameObject;
			
			// Every effect is switched off first, so after a rebuild only the area's listed
			// effects stay active.
			rain.SetActive(false);
			snow.SetActive(false);
			fog.SetActive(false);
			ash.SetActive(false);
			glitter.SetActive(false);
			sand.SetActive(false);
			motes.SetActive(false);
			fumes.SetActive(false);
			
			Enums.WeatherEffects[] effects = info.weatherEffects;
			// A first entry of None means no weather. Otherwise weatherColors and
			// weatherParticleCounts are read at the same index as each effect.
			if(effects[0] != Enums.WeatherEffects.None) {
				for(int i = 0; i < effects.Length; i++) {
					Enums.WeatherEffects effect = effects[i];
					Color c = info.weatherColors[i];
					switch(effect) {
						case Enums.WeatherEffects.Rain :
							rain.SetActive(true);
							ParticleSystem r = rain.transform.Find("drops").GetComponent<ParticleSystem>();
							r.startColor = c;
							r.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
							ParticleSystem r2 = rain.transform.Find("patter").GetComponent<ParticleSystem>();
							r2.startColor = c;
							// Rain's patter rate comes from the next count slot, i + 1, so the
							// count array needs an entry after Rain's index.
							r2.emissionRate = info.weatherParticleCounts[i+1] / weatherDivisor;
							// Simulating for one start lifetime before Play fills the half with
							// particles at once, instead of letting them build up on screen.
							r.Simulate(r.startLifetime);
							r.Play();
							r2.Simulate(r2.startLifetime);
							r2.Play();
						break;
						case Enums.WeatherEffects.Snow :
							snow.SetActive(true);
							ParticleSystem s = snow.transform.Find("flakes").GetComponent<ParticleSystem>();
							s.startColor = c;
							s.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
							s.Simulate(s.startLifetime);
							s.Play();
						break;
						case Enums.WeatherEffects.Fog :
							fog.SetActive(true);
							ParticleSystem f = fog.transform.Find("particles").GetComponent<ParticleSystem>();
							f.startColor = c;
							f.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
							f.Simulate(f.startLifetime);
							f.Play();
							
							tk2dSprite fogSprite = fog.transform.Find("overlay").GetComponent<tk2dSprite>();
							float dim = .4f;
							// The overlay alpha is 40% of the weather colour's alpha, so alpha 0.5
							// gives 0.2.
							float fogAlpha = c.a * dim;
							fogSprite.color = new Color(c.r, c.g, c.b, fogAlpha);
							
							// On a transition, the overlay is a fading square at x scale -2 on the
							// left half and 2 on the right. A plain half gets a full square at
							// 15×20.
							if(isTransition) {
								fogSprite.SetSprite("WhiteSquareFade");
								fogSprite.scale = new Vector3(2 * (left ? -1 : 1), 2, fogSprite.scale.z);
							}
							else {
								fogSprite.SetSprite("WhiteSquare");
								fogSprite.scale = new Vector3(15, 20, fogSprite.scale.z);
							}
							
						break;
						case Enums.WeatherEffects.Ash :
							ash.SetActive(true);
							ParticleSystem a = ash.transform.Find("particles").GetComponent<ParticleSystem>();
							a.startColor = c;
							a.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
							a.Simulate(a.startLifetime);
							a.Play();
						break;
						case Enums.WeatherEffects.Glitter :
							glitter.SetActive(true);
							ParticleSystem g = glitter.transform.Find("particles").GetComponent<ParticleSystem>();
							g.startColor = c;
							g.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
							g.Simulate(g.startLifetime);
							g.Play();
						break;
						case Enums.WeatherEffects.Sandstorm :
							sand.SetActive(true);
							ParticleSystem p1 = sand.transform.Find("fog").GetComponent<ParticleSystem>();
							p1.startColor = c;
							p1.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
							// The sand fog turns emission on explicitly; the other effects leave
							// that setting alone.
							p1.enableEmission = true;
							
							tk2dSprite fogSprite2 = sand.transform.Find("overlay").GetComponent<tk2dSprite>();
							float dim2 = .4f;
							float fogAlpha2 = c.a * dim2;
							fogSprite2.color = new Color(c.r, c.g, c.b, fogAlpha2);
							
							if(isTransition) {
								fogSprite2.SetSprite("WhiteSquareFade");
								fogSprite2.scale = new Vector3(2 * (left ? -1 : 1), 2, fogSprite2.scale.z);
							}
							else {
								fogSprite2.SetSprite("WhiteSquare");
								fogSprite2.scale = new Vector3(15, 20, fogSprite2.scale.z);
							}
							
							ParticleSystem p = sand.transform.Find("grit").GetComponent<ParticleSystem>();
							// Grit takes both its colour and its rate from the slot after
							// Sandstorm's, so both arrays need that extra entry.
							p.startColor = info.weatherColors[i + 1];
							p.emissionRate = info.weatherParticleCounts[i + 1] / weatherDivisor;
							p1.Simulate(p1.startLifetime);
							p1.Play();
							p.Simulate(p.startLifetime);
							p.Play();
						break;
						case Enums.WeatherEffects.Motes :
							motes.SetActive(true);
							ParticleSystem m1 = motes.transform.Find("particles").GetComponent<ParticleSystem>();
							m1.startColor = c;
							m1.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
							m1.Simulate(m1.startLifetime);
							m1.Play();
							
							break;
						case Enums.WeatherEffects.Fumes :
							fumes.SetActive(true);
							ParticleSystem f1 = fumes.transform.Find("particles").GetComponent<ParticleSystem>();
							f1.startColor = c;
							f1.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
							f1.Simulate(f1.startLifetime);
							f1.Play();
							
							tk2dSprite fog2 = fumes.transform.Find("overlay").GetComponent<tk2dSprite>();
							// The fumes overlay is dimmer: 20% of the colour's alpha.
							float dim3 = .2f;
							float fog2Alpha = c.a * dim3;
							fog2.color = new Color(c.r, c.g, c.b, fog2Alpha);
							
							if(isTransition) {
								fog2.SetSprite("WhiteSquareFade");
								fog2.scale = new Vector3(2 * (left ? -1 : 1), 2, fog2.scale.z);
							}
							else {
								fog2.SetSprite("WhiteSquare");
								fog2.scale = new Vector3(15, 20, fog2.scale.z);
							}
							
							break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Showing turns the mesh on and plays the appear clip from frame 0. Hiding plays the disappear
	/// clip and turns the mesh off only when that clip completes.
	/// </summary>
	public void SetIceEnabled(bool enabled) {
		if(enabled) {
			iceMesh.enabled = enabled;
			iceAnimator.PlayFromFrame("ice_appear", 0);
		}
		else {
			iceAnimator.PlayFromFrame("ice_disappear", 0);
			iceAnimator.AnimationCompleted += OnIceDisappearComplete;
		}
	}
	
	private void OnIceDisappearComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		// Unsubscribing first stops later clips on this animator from hiding the mesh again.
		animator.AnimationCompleted -= OnIceDisappearComplete;
		iceMesh.enabled = false;
	}
	
	//Sets the position of the ExtraTop sprite for both left and right background
	public void SetTopExtraPosition(float offset = 0f) {
		SetTopExtraInfoForHalf(true, offset);
		SetTopExtraInfoForHalf(false, offset);
	}
	
	private void SoftSetTopExtraPosition() {
		Transform s = leftBackground.Find("extra top");
		s.transform.localPosition = new Vector3(0, s.transform.localPosition.y, s.transform.localPosition.z);
			
		Transform t = rightBackground.Find("extra top");
		t.transform.localPosition = new Vector3(0, t.transform.localPosition.y, t.transform.localPosition.z);
	}
	
	/// <summary>
	/// Sets one half's extra top sprite and its x position. It then enables RunAlongTrackBehavior
	/// with the area's parallax factor when that factor is nonzero, and disables it otherwise.
	/// </summary>
	private void SetTopExtraInfoForHalf(bool left, float offset = 0f) {
		Enums.BackgroundAreas area = left ? leftHalf : rightHalf;
		Transform background = left ? leftBackground : rightBackground;
		
		//So the reason for this check it so that the parallax factor of the topExtra always matches (when topExtra has parallax)
		//	We aren't always guaranteed (in fact mostly never) to have a 'left' half that will have parallax and a 'right' half that won't
		//	We are guaranteed to have a chunk where the left and the right half both have parallax, and chunks in between where right half
		//	has parallax, left doesn't. Whenever chunk split occurs, make sure that the half with topExtraParallax is the one that matches the 
		//	other half's distance from the previous chunk
		if(!left && leftHalf != rightHalf && BackgroundManager.instance.InfoForArea(leftHalf).topExtraParallaxFactor != 0
			&& BackgroundManager.instance.InfoForArea(rightHalf).topExtraParallaxFactor == 0) {
			area = leftHalf;
		}

		BackgroundInfo info = BackgroundManager.instance.InfoForArea(area);
		
		string areaName = "background-" + area.ToString().ToLower();
		
		// The extra top sprite is named after the area, with no transition or side part:
		// 'background-freljord-top-extra'.
		Transform t = background.Find("extra top");
		t.GetComponent<tk2dSprite>().SetSprite(areaName + "-top-extra");
		
		//We want this temporarily to be the position of the previous half
		float prevPos = 0;
		
		// Zero parallax puts a fixed sprite at x 0.
		if(info.topExtraParallaxFactor == 0){
			prevPos = 0;
		}
		else {
			//offset here so we place the new topExtra -3 away from the position, the RunOnTrack will then move it to the right place
			prevPos = t.localPosition.x - 3; 
		}
		
		
		// If the candidate x falls below this limit, the sprite keeps its current x instead. The
		// limit is -6, or -3 when only the left half has parallax. For example, a current x of -4
		// gives a candidate of -7, which is below -6, so x stays -4.
		float rectificationFactor = -6;
		
		if(BackgroundManager.instance.InfoForArea(leftHalf).topExtraParallaxFactor != 0 && BackgroundManager.instance.InfoForArea(rightHalf).topExtraParallaxFactor == 0) {
			rectificationFactor = -3;
		}
		
		if(prevPos < rectificationFactor) {
			prevPos = t.localPosition.x;
		}
		
		// Once a source chunk exists, its x overrides every choice above, even for zero parallax.
		// The source's right extra top is used if that half has parallax, else its left one.
		if(BackgroundManager.instance.parallaxSourceChunk != null) {
			Transform source = BackgroundManager.instance.parallaxSourceChunk.leftBackground;
			if(BackgroundManager.instance.InfoForArea(BackgroundManager.instance.parallaxSourceChunk.rightHalf).topExtraParallaxFactor != 0) source = BackgroundManager.instance.parallaxSourceChunk.rightBackground;
			prevPos = source.Find("extra top").localPosition.x;
		}
		
		// offset is added after every choice above; SetTopExtraPosition passes 0 unless a value is
		// given.
		t.localPosition = new Vector3(prevPos + offset, t.localPosition.y, t.localPosition.z);
		
		RunAlongTrackBehavior behaviorComponent = t.GetComponent<RunAlongTrackBehavior>();
		
		if(info.topExtraParallaxFactor != 0) {
			behaviorComponent.individualFactor = info.topExtraParallaxFactor;
			behaviorComponent.enabled = true;
		}
		else {
			behaviorComponent.enabled = false;
		}
	}
	
	/// <summary>
	/// Public entry to the sign helper for one half; the chunk counts as a transition when its two
	/// areas differ.
	/// </summary>
	public void SetUnderConstructionSign(bool left) {
		Enums.BackgroundAreas area = left ? leftHalf : rightHalf;
		Transform background = left ? leftBackground : rightBackground;
		bool isTransition = leftHalf == rightHalf ? false : true;
		
		UnderConstructionSignHelper(left, area, background, isTransition);
	}
	
	/// <summary>
	/// Shows the sign only for SummonersRift outside infinite mode and hides it in every other
	/// case.
	/// </summary>
	private void UnderConstructionSignHelper(bool left, Enums.BackgroundAreas area, Transform background, bool isTransition) {
		
		Transform under = background.Find("underConstructionSign");
		
		if(area == Enums.BackgroundAreas.SummonersRift && !GameManager.instance.isInfiniteMode) {
			// Plain halves use the 'mid' sprite; in a transition, the left half uses 'back' and
			// the right half uses 'front'.
			string mid = !isTransition ? "mid" : left ? "back" : "front";
			under.GetComponent<tk2dSprite>().SetSprite("summonersrift-secondfence-" + mid);
			under.GetComponent<MeshRenderer>().enabled = true;
		}
		else {
			//Hide the under construction sign, should not need it here
			under.GetComponent<MeshRenderer>().enabled = false;
		}
	}

}
