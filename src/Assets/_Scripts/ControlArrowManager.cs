using UnityEngine;

//	The up and down arrows that show a new player how to move: they fade in when the player gets control, light up
//	while held, and fade out a while after the player last moved. Lives in the game screen's scene, disabled until
//	the intro sequence enables it.
public class ControlArrowManager : MonoBehaviour
{
	private static ControlArrowManager mInstance;
	public static ControlArrowManager instance { get { return mInstance; } }

	public UISprite upArrow;
	public UISprite downArrow;
	public string upSpriteName = "arrow-up";
	public string downSpriteName = "arrow-down";
	public float timeToFade = 0.25f;
	public float timeBeforeFadeout = 2f;

	private float targetAlpha;
	private float fadeoutCountdown;
	private bool isCountingDown;

	void Awake()
	{
		mInstance = this;
		SetAlpha(0f);
	}

	void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	//	fade: over timeToFade, else at once.
	public void FadeArrowsIn(bool fade)
	{
		targetAlpha = 1f;
		isCountingDown = false;
		if (!fade)
		{
			SetAlpha(1f);
		}
	}

	//	fade: over timeToFade, else at once; stopCountdown: forget a fadeout counting down.
	public void FadeArrowsOut(bool fade, bool stopCountdown)
	{
		targetAlpha = 0f;
		if (stopCountdown)
		{
			isCountingDown = false;
		}
		if (!fade)
		{
			SetAlpha(0f);
		}
	}

	//	Shows the arrow pressed (held) or not.
	public void SetSprite(bool isUp, bool pressed)
	{
		UISprite arrow = isUp ? upArrow : downArrow;
		arrow.spriteName = (isUp ? upSpriteName : downSpriteName) + (pressed ? "-pressed" : string.Empty);
	}

	//	The arrows fade out once timeBeforeFadeout has passed without this being called again.
	public void StartFadeoutCountdown()
	{
		fadeoutCountdown = timeBeforeFadeout;
		isCountingDown = true;
	}

	void SoftUpdate(GameObject dispatcher)
	{
		if (isCountingDown)
		{
			fadeoutCountdown -= Time.deltaTime;
			if (fadeoutCountdown <= 0f)
			{
				FadeArrowsOut(true, true);
			}
		}
		float step = timeToFade > 0f ? Time.deltaTime / timeToFade : 1f;
		SetAlpha(Mathf.MoveTowards(upArrow.alpha, targetAlpha, step));
	}

	void SetAlpha(float alpha)
	{
		upArrow.alpha = alpha;
		downArrow.alpha = alpha;
	}
}
