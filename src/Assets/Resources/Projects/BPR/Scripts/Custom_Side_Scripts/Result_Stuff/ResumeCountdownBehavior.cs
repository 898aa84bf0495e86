/*
 * Shows a number countdown on a label while game time is frozen, then a localized go message, then
 * resumes play. OnEnable sets Time.timeScale to 0 and turns soft pause on, so SoftUpdate measures
 * elapsed time with realtimeSinceStartup and scales it by timeFactor. Each time the rounded-up
 * remaining time changes, the label updates and the scale and alpha tweens restart. After the go
 * message has shown for timeToSayGo, the time scale and soft-pause state come back from
 * GameManager and the popup is cleared.
 */
using UnityEngine;

public class ResumeCountdownBehavior : MonoBehaviour
{
	public float timeToCountdown;
	public float timeToSayGo;
	public float timeFactor;

	public float countdownScaleStart;
	public float countdownScaleEnd;
	public float countdownAlphaStart;
	public float countdownAlphaEnd;
	public float goScaleStart;
	public float goScaleEnd;
	public float goAlphaStart;
	public float goAlphaEnd;

	private UILabel label;
	private TweenScale scaleTween;
	private TweenAlpha alphaTween;
	private float currentTime;
	private bool hasCountedDown;
	private float lastTime;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		label = GetComponent<UILabel>();
		scaleTween = GetComponent<TweenScale>();
		alphaTween = GetComponent<TweenAlpha>();
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		label.text = Mathf.CeilToInt(timeToCountdown).ToString();
		currentTime = timeToCountdown;
		hasCountedDown = false;
		scaleTween.from = new Vector3(countdownScaleStart, countdownScaleStart, 1);
		scaleTween.to = new Vector3(countdownScaleEnd, countdownScaleEnd, 1);
		// One tween cycle lasts exactly one countdown step: with timeFactor 2, each number shows
		// for half a real second.
		scaleTween.duration = 1 / timeFactor;
		scaleTween.ResetToBeginning();
		scaleTween.PlayForward();
		alphaTween.from = countdownAlphaStart;
		alphaTween.to = countdownAlphaEnd;
		alphaTween.duration = 1 / timeFactor;
		alphaTween.ResetToBeginning();
		alphaTween.PlayForward();
		Time.timeScale = 0;
		SoftPauseScript.softPaused = true;
		lastTime = Time.realtimeSinceStartup;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	/// <summary>
	/// Counts down while paused, then resumes the game.
	/// </summary>
	private void SoftUpdate(GameObject dispatcher)
	{
		// Real time is used because Time.deltaTime stays zero while timeScale is 0.
		float deltaTime = Time.realtimeSinceStartup - lastTime;
		currentTime -= deltaTime * timeFactor;
		
		if (!hasCountedDown)
		{
			int secondsLeft = Mathf.CeilToInt(currentTime);
			// The label only holds a number until hasCountedDown is set, so parsing it here is
			// limited to the numeric phase.
			int currentNum = int.Parse(label.text);
			if (secondsLeft != currentNum)
			{
				if (secondsLeft > 0)
				{
					label.text = secondsLeft.ToString();
					scaleTween.ResetToBeginning();
					alphaTween.ResetToBeginning();
					scaleTween.PlayForward();
					alphaTween.PlayForward();
				}
				else
				{
					label.text = Localization.Get("go text");
					// Reuses currentTime as the timer for how long the go message stays up.
					currentTime = timeToSayGo;
					hasCountedDown = true;
					scaleTween.from = new Vector3(goScaleStart, goScaleStart, 1);
					scaleTween.to = new Vector3(goScaleEnd, goScaleEnd, 1);
					scaleTween.ResetToBeginning();
					scaleTween.PlayForward();
					alphaTween.from = goAlphaStart;
					alphaTween.to = goAlphaEnd;
					alphaTween.ResetToBeginning();
					alphaTween.PlayForward();
				}
			}
		}
		else if (currentTime <= 0)
		{
			// Example: timeToCountdown 3 and timeFactor 1 show 3, 2 and 1 for a second each before
			// go.
			Time.timeScale = GameManager.instance.currentTimeScale * GameManager.instance.gameTimeScale;
			SoftPauseScript.softPaused = GameManager.instance.wasSoftPaused;
			PopupManager.instance.currentPopup = Enums.PopupType.None;
		}
		
		lastTime = Time.realtimeSinceStartup;
	}
}
