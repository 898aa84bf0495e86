/*
 * Plays the ending comic. OnEnable picks the panel sprite and the circle placement for the current
 * base champion, clears the phase flags and registers SoftUpdate with the soft-pause handler;
 * OnDisable removes it. SoftUpdate then steps through five timed phases in order, with one timer
 * that restarts at each phase change: wait, shrink the circle from a large scale to its target,
 * hold, shrink it to nearly zero, and hold on black. At the end it disables itself and raises the
 * game-over popup.
 */
using UnityEngine;

public class OutroComicBehavior : MonoBehaviour
{
	public float preCircleTime;
	public float initialCircleScaleTime;
	public float winkTime;
	public float finalCircleScaleTime;
	public float blackScreenTime;
	
	private Transform circle;
	private TweenScale circleTween;
	private UISprite panel;
	
	private float currentTime;
	private bool preCircleDone;
	private bool initialCircleScaleDone;
	private bool winkDone;
	private bool finalCircleScaleDone;
	
	
	public OutroComicBehavior ()
	{
	}
	
	
	void Awake ()
	{
		circle = transform.Find("circle");
		circleTween = circle.GetComponent <TweenScale> ();
		panel = transform.Find("panel").GetComponent <UISprite> ();
	}
	
	
	void OnEnable ()
	{
		string championName = ChampionManager.instance.currentBaseChampion.ToString().ToLower();
		// For example, the Blitz champion gives the sprite name "comic-end-blitz".
		panel.spriteName = "comic-end-" + championName;
		
		// Each case sets where the circle sits and the scale it first shrinks to; any other
		// champion value leaves both as they were. Setting the target here also restores the value
		// that the final phase overwrote on an earlier run.
		switch (ChampionManager.instance.currentBaseChampion)
		{
		case Enums.BasePlayableChampions.Blitz:
			circle.localPosition = new Vector3(12f, 170f, circle.localPosition.z);
			circleTween.to = new Vector3(200f, 200f, 0.00001f);
			break;
			
		case Enums.BasePlayableChampions.Thresh:
			circle.localPosition = new Vector3(60f, 135f, circle.localPosition.z);
			circleTween.to = new Vector3(200f, 200f, 0.00001f);
			break;
			
		case Enums.BasePlayableChampions.Nautilus:
			circle.localPosition = new Vector3(-87f, 84f, circle.localPosition.z);
			circleTween.to = new Vector3(300f, 300f, 0.00001f);
			break;
		}
		
		currentTime = 0f;
		preCircleDone = false;
		initialCircleScaleDone = false;
		winkDone = false;
		finalCircleScaleDone = false;
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftPause, SoftUpdate);
	}
	
	
	void OnDisable ()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftPause, SoftUpdate);
	}
	
	
	void SoftUpdate (GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		
		if (!preCircleDone)
		{
			if (currentTime >= preCircleTime)
			{
				currentTime = 0f;
				preCircleDone = true;
				// The circle starts at scale 2000 and tweens down to the champion's target over
				// initialCircleScaleTime.
				circleTween.from = new Vector3(2000f, 2000f, 0.00001f);
				circleTween.duration = initialCircleScaleTime;
				circleTween.ResetToBeginning();
				circleTween.PlayForward();
			}
		}
		
		else if (!initialCircleScaleDone)
		{
			if (currentTime >= initialCircleScaleTime)
			{
				currentTime = 0f;
				initialCircleScaleDone = true;
			}
		}
		
		else if (!winkDone)
		{
			if (currentTime >= winkTime)
			{
				currentTime = 0f;
				winkDone = true;
				// Starting from the current target makes the second tween continue from where the
				// first one ended.
				circleTween.from = circleTween.to;
				circleTween.to = new Vector3(0.001f, 0.001f, 0.00001f);
				circleTween.duration = finalCircleScaleTime;
				circleTween.ResetToBeginning();
				circleTween.PlayForward();
			}
		}
		
		else if (!finalCircleScaleDone)
		{
			if (currentTime >= finalCircleScaleTime)
			{
				currentTime = 0f;
				finalCircleScaleDone = true;
			}
		}
		
		else
		{
			if (currentTime >= blackScreenTime)
			{
				enabled = false;
				PopupManager.instance.currentPopup = Enums.PopupType.GameOver;
				
				// The results-screen callout is shown at most once, and only when total gold
				// covers the cheapest upgrade.
				if (!UpgradeManager.instance.hasShownResultsScreenCallout && 
					CurrencyManager.instance.totalGold >= UpgradeManager.instance.CheapestUpgradePrice ())
				{
					UpgradeManager.instance.hasShownResultsScreenCallout = true;
					PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ResultsScreenCallout;
				}
			}
		}
	}
}
