/*
 * Runs the in-game tutorial as a timed chain of stages: movement, bumping, grabbing, a closing
 * message, then a ready and go countdown, after which the intro character is enabled. Awake
 * disables the script, so it only runs once it is enabled again. OnEnable resets the progress
 * flags and counters and hooks SoftUpdate into SoftPauseScript. SoftUpdate then advances one stage
 * at a time, using currentTime, the hasShown flags and the public hasMoved, numBumps and numGrabs
 * fields. Two tween callbacks report when the middle panel has faded in and when the end panel has
 * faded out.
 */
using UnityEngine;
using Enums;

public class TutorialSequenceBehavior : MonoBehaviour
{
	private static TutorialSequenceBehavior mInstance;
	
	public float minimumTutorialTime;
	public float timeAfterTutorialToStart;
	private bool _hasSeenTutorial;
	
	private Transform leftTutorialTransform;
	private TweenAlpha leftTutorial;
	private UILabel leftTutorialLabel;
	private TweenAlpha leftKeys;
	
	private Transform middleTutorialTransform;
	private TweenAlpha middleTutorial;
	private UILabel middleTutorialLabel;
	
	private TweenAlpha rightKeys;
	private Transform rightTutorialTransform;
	private TweenAlpha rightTutorial;
	private UILabel rightTutorialLabel;

	private TweenAlpha endTutorial;
	
	private float currentTime;
	
	[HideInInspector]
	public bool hasMoved;
	[HideInInspector]
	public bool hasMovedBack;
	[HideInInspector]
	public int numBumps;
	[HideInInspector]
	public int numGrabs;
	public float timeToDisplayEnd;
	
	[HideInInspector]
	public bool hasShownLeft;
	[HideInInspector]
	public bool hasShownLeft2;
	[HideInInspector]
	public bool hasShownMiddle;
	[HideInInspector]
	public bool hasShownRight;
	[HideInInspector]
	public bool hasShownEnd;
	
	private bool hasFadedEndOut;
	
	private bool hasStartedReady;
	private bool hasDisplayedReady;
	
	private UILabel readyLabel;
	private TweenScale readyLabelScale;
	private TweenAlpha readyLabelAlpha;
	private BlinkBehavior readyLabelBlink;
	
	public float timeToDisplayReady;
	public float timeToDisplayGo;
	
	private TutorialMarkerBehavior marker1;
	private TutorialMarkerBehavior marker2;
	
	public static TutorialSequenceBehavior instance
	{
		get
		{
			return mInstance;
		}
	}

	public bool hasSeenTutorial
	{
		get
		{
			return _hasSeenTutorial;
		}
		
		set
		{
			_hasSeenTutorial = value;
			// Every assignment is also stored through SaveDataManager under HAS_SEEN_TUTORIAL_KEY,
			// not just kept in the field.
			SaveDataManager.instance.SetBool(Constants.instance.HAS_SEEN_TUTORIAL_KEY, _hasSeenTutorial);
		}
	}

	// Called when this script is created
	void Awake ()
	{
		mInstance = this;

		// With every stage marked as shown and hasFadedEndOut false, SoftUpdate finds no stage to
		// run until OnEnable clears these flags.
		hasShownLeft = true;
		hasShownLeft2 = true;
		hasShownRight = true;
		hasShownMiddle = true;
		hasShownEnd = true;

		// This script only activates in the tutorial levels
		enabled = false;
	}
	
	void OnLevelWasLoaded(int level)
	{
		// The panels and labels belong to the loaded scene, so the references are fetched again
		// whenever the game screen loads.
		if (level == Constants.instance.GAME_SCREEN_INDEX)
		{
			Init ();
		}
	}

	// Finds references to all of the transforms and tweens we'll need to avoid doing repeated calls to GetComponent or Find
	void Init()
	{
		mInstance = this;
		
		Transform touchControlPanel = GameObject.Find("Touch Control Panel").transform;
		
		Transform leftPanel = touchControlPanel.Find("control scheme pressing hemispheres: left panel");
		leftTutorialTransform = leftPanel.Find ("tutorial label");
		leftTutorial = leftTutorialTransform.GetComponent<TweenAlpha>();
		leftTutorialLabel = leftTutorialTransform.Find("text").GetComponent<UILabel>();
		
		leftKeys = leftPanel.Find("keys").GetComponent<TweenAlpha>();
		
		middleTutorialTransform = touchControlPanel.Find ("middle tutorial panel");
		Transform middleLabel = middleTutorialTransform.Find("tutorial label");
		middleTutorial = middleLabel.GetComponent<TweenAlpha>();
		middleTutorialLabel = middleLabel.Find("text").GetComponent<UILabel>();
		
		
		Transform rightPanel = touchControlPanel.Find ("right panel");
		rightKeys = rightPanel.Find("space bar").GetComponent<TweenAlpha>();
		rightTutorialTransform = rightPanel.Find("tutorial label");
		rightTutorial = rightTutorialTransform.GetComponent<TweenAlpha>();
		rightTutorialLabel = rightTutorialTransform.Find("text").GetComponent<UILabel>();

		endTutorial = touchControlPanel.Find("end tutorial panel/tutorial label").GetComponent<TweenAlpha>();

		GameObject readyLabelObject = GameObject.Find("ready go label");
		readyLabel = readyLabelObject.GetComponent<UILabel>();
		readyLabelScale = readyLabelObject.GetComponent<TweenScale>();
		readyLabelAlpha = readyLabelObject.GetComponent<TweenAlpha>();
		readyLabelBlink = readyLabelObject.GetComponent<BlinkBehavior>();

		leftTutorialLabel.text = Localization.Get("tutorial movement web");
		rightTutorialLabel.text = Localization.Get("tutorial grab web");
		
		leftTutorialTransform.localPosition = new Vector3(0,100,0);
		rightTutorialTransform.localPosition = new Vector3(0,125,0);
		
		middleTutorialLabel.text = Localization.Get("tutorial bump");
		// NGUI fires onFinished when a tween ends in either direction, so each handler checks a
		// stage flag to react to only one of those endings.
		middleTutorial.onFinished.Add(new EventDelegate(this, "OnMiddleFadeIn"));
		
		endTutorial.onFinished.Add(new EventDelegate(this, "OnEndFadeOut"));
	}
	
	// Called when this script becomes enabled
	void OnEnable()
	{
		// A null middleTutorial means Init has not yet run for this object.
		if (middleTutorial == null)
		{
			Init();
		}
		
		currentTime = 0;
		
		hasMoved = false;
		numBumps = 0;
		numGrabs = 0;
		
		hasShownLeft = false;
		hasShownLeft2 = false;
		hasShownRight = false;
		hasShownMiddle = false;
		hasShownEnd = false;
		
		leftKeys.ResetToBeginning();
		leftKeys.PlayForward ();
		leftTutorial.ResetToBeginning();
		leftTutorial.PlayForward ();
		
		hasFadedEndOut = false;
		
		hasStartedReady = false;
		hasDisplayedReady = false;
		
		// Grabbing stays locked until the bump stage is completed.
		ControlsManager.canGrab = false;
		
		ControlArrowManager.instance.FadeArrowsIn(true);
		
		SoftPauseScript.instance.AddToHandler(UpdateType.SoftUpdate, SoftUpdate);
	}
	
	// Called when this script stops being enabled
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(UpdateType.SoftUpdate, SoftUpdate);
	}
	
	// Called from the event handler in SoftPauseScript for SoftUpdates, this is the main game loop for this script
	void SoftUpdate (GameObject dispatcher)
	{
		// currentTime is reset to zero at each stage change, so it measures time spent in the
		// current stage.
		currentTime += Time.deltaTime;
		
		// If we haven't shown the left tutorial
		if (!hasShownLeft)
		{
			// if the minimum tutorial time has passed and we've moved (at one point)
			if (currentTime >= minimumTutorialTime && hasMoved)
			{
				// Both conditions must hold in the same frame. With minimumTutorialTime 3, moving
				// at 1 s ends the stage at 3 s, while moving at 5 s ends it on that frame.
				hasShownLeft = true;
				currentTime = 0;
				
				leftKeys.PlayReverse();
				leftTutorial.PlayReverse();
				hasShownLeft2 = true;
				
				middleTutorial.ResetToBeginning();
				middleTutorial.PlayForward();
			}
		}
		else if (!hasShownMiddle)
		{
			// Two bumps are required, counted from the zero set in OnEnable.
			if (currentTime >= minimumTutorialTime && numBumps >= 2)
			{
				hasShownMiddle = true;
				currentTime = 0;
				
				middleTutorial.PlayReverse ();

				rightKeys.ResetToBeginning();
				rightKeys.PlayForward();
				rightTutorial.ResetToBeginning();
				rightTutorial.PlayForward();
				
				// Grabbing is unlocked only now, together with the grab instructions.
				ControlsManager.canGrab = true;
			}
		}
		else if (!hasShownRight)
		{
			if (currentTime >= minimumTutorialTime && numGrabs >= 2)
			{
				hasShownRight = true;
				currentTime = 0;
				
				rightKeys.PlayReverse ();
				rightTutorial.PlayReverse ();
				
				endTutorial.ResetToBeginning();
				endTutorial.PlayForward();
			}
		}
		else if (!hasShownEnd)
		{
			// The closing message stays up for timeToDisplayEnd seconds, and only then starts
			// fading out.
			if (currentTime >= timeToDisplayEnd)
			{
				hasShownEnd = true;
				currentTime = 0;
				
				endTutorial.PlayReverse();
			}
		}
		else if (hasFadedEndOut)
		{
			// Between the end panel starting its fade-out and OnEndFadeOut setting hasFadedEndOut,
			// no branch matches and the tutorial simply waits.
			if (!hasStartedReady)
			{
				hasStartedReady = true;
				readyLabel.text = Localization.Get("ready text");
				// Both font sizes are set explicitly because the same label shows the ready text
				// at 96 and the go text at 128.
				readyLabel.fontSize = 96;
				
				readyLabelScale.ResetToBeginning();
				readyLabelScale.PlayForward();
				
				readyLabelAlpha.ResetToBeginning();
				readyLabelAlpha.PlayForward();
				
				readyLabelBlink.enabled = true;
				
				// Resetting here makes the check below measure from the ready text's appearance.
				// That check also runs on this same frame, so a timeToDisplayReady of 0 switches
				// to the go text immediately.
				currentTime = 0;
			}
			
			if (!hasDisplayedReady)
			{
				if (currentTime >= timeToDisplayReady)
				{
					hasDisplayedReady = true;
					currentTime = 0;
					
					readyLabelBlink.enabled = false;
					readyLabel.text = Localization.Get("go text");
					readyLabel.fontSize = 128;
				}
			}
			else
			{
				if (currentTime >= timeToDisplayGo)
				{
					readyLabelScale.PlayReverse();
					readyLabelAlpha.PlayReverse();
					
					// Disabling triggers OnDisable, which unhooks SoftUpdate, so this branch runs
					// once. StartGame is then called through Invoke after timeAfterTutorialToStart
					// seconds.
					enabled = false;
					hasSeenTutorial = true;
					Invoke("StartGame", timeAfterTutorialToStart);
				}
			}
		}
	}
	
	// Called when the middle tutorial is done fading in
	void OnMiddleFadeIn()
	{
		// We want to make the porobutt get to the shooter panel a little quicker
		if (!hasShownMiddle)
		{
			// This runs only while hasShownMiddle is false, that is, after the fade-in, not after
			// the later reverse play that also fires onFinished.
			IntroSequencePoroBehavior.instance.MakePorosMoveNormally(4);
		}
	}
	
	// Called when the end tutorial is done fading out
	void OnEndFadeOut()
	{
		if (hasShownEnd)
		{
			// hasShownEnd is still false while the end panel fades in, so only the fade-out that
			// SoftUpdate starts sets this flag.
			hasFadedEndOut = true;
		}
	}
	
	// Called after some time to make the porobutt start moving
	void StartGame()
	{
		// The null check lets the delayed call do nothing when no IntroSequencePoroBehavior
		// instance is registered.
		if (IntroSequencePoroBehavior.instance != null)
		{
			IntroSequencePoroBehavior.instance.enabled = true;
		}
	}
}
