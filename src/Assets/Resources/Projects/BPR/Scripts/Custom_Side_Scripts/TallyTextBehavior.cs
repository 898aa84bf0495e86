/*
 * Each enable starts again from startValue. The same handler runs on soft updates and on soft
 * pauses, so the count goes on while the game is soft-paused. Each call adds a step and raises
 * OnTally until endValue is reached. The call after that shows endValue, disables the component,
 * which removes both handlers, and raises OnEnd.
 */
using UnityEngine;

//	Counts its label up from startValue to endValue over timeToArriveAtEndValue (between minTicksPerFrame and
//	maxTicksPerFrame a frame), showing prefix + number + suffix and ticking at tallyVolume.
//	OnTally gets the amount added each frame, OnEnd the end value (the frame after the last OnTally).
public class TallyTextBehavior : MonoBehaviour
{
	public delegate void TallyHandler(int num);

	public event TallyHandler OnTally;

	public event TallyHandler OnEnd;

	public int startValue;

	public int endValue;

	public float timeToArriveAtEndValue;

	public int minTicksPerFrame;

	public int maxTicksPerFrame;

	public string prefix = string.Empty;

	public string suffix = string.Empty;

	public float tallyVolume;

	private UILabel label;

	private int currentValue;

	private void Awake()
	{
		label = GetComponent<UILabel>();
	}

	private void OnEnable()
	{
		currentValue = startValue;
		SetText();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (currentValue < endValue)
		{
			// The step spreads the whole range over the time: 0 to 1000 over 2 s at a deltaTime of
			// 1/60 gives ceil(8.33) = 9. With no time set, all that is left is added at once.
			int ticks = timeToArriveAtEndValue > 0f ? Mathf.CeilToInt((endValue - startValue) * Time.deltaTime / timeToArriveAtEndValue) : endValue - currentValue;
			// At least minTicksPerFrame, and never under 1, so the count moves on each call.
			ticks = Mathf.Max(ticks, Mathf.Max(minTicksPerFrame, 1));
			if (maxTicksPerFrame > 0)
			{
				ticks = Mathf.Min(ticks, maxTicksPerFrame);
			}
			// Capped at what is left, so currentValue does not pass endValue.
			ticks = Mathf.Min(ticks, endValue - currentValue);
			currentValue += ticks;
			SetText();
			// The sound starts only when it is not already playing, so ticks do not stack up.
			if (tallyVolume > 0f && !BPRSoundManager.instance.SoundIsPlaying(Constants.instance.TALLY_SOUND))
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.TALLY_SOUND, tallyVolume);
			}
			if (this.OnTally != null)
			{
				this.OnTally(ticks);
			}
		}
		else
		{
			// When startValue is not below endValue, the first call lands here, so the label shows
			// endValue and OnEnd is raised with no OnTally.
			currentValue = endValue;
			SetText();
			base.enabled = false;
			if (this.OnEnd != null)
			{
				this.OnEnd(endValue);
			}
		}
	}

	private void SetText()
	{
		label.text = prefix + NumberFormatTool.FormattedNumber(currentValue) + suffix;
	}
}
