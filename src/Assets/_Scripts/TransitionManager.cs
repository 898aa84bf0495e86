using UnityEngine;

//	The transition panel: fades in over the screen, and out again, telling who listens when it is done.
public class TransitionManager : MonoBehaviour
{
	public delegate void TransitionHandler();

	public event TransitionHandler OnTransitionInFinished;
	public event TransitionHandler OnTransitionOutFinished;

	public float transitionTime = 0.25f;

	private UIPanel panel;
	private float currentTime;
	private int direction;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		panel = GetComponent<UIPanel>();
		panel.alpha = 0f;
	}

	public void StartTransitionIn()
	{
		currentTime = 0f;
		direction = 1;
	}

	public void StartTransitionOut()
	{
		currentTime = 0f;
		direction = -1;
	}

	//	Unscaled time: screens change while the game is paused too.
	void Update()
	{
		if (direction == 0)
		{
			return;
		}
		currentTime += Time.unscaledDeltaTime;
		float t = Mathf.Clamp01(currentTime / transitionTime);
		panel.alpha = direction > 0 ? t : 1f - t;
		if (t < 1f)
		{
			return;
		}
		bool wasIn = direction > 0;
		direction = 0;
		TransitionHandler finished = wasIn ? OnTransitionInFinished : OnTransitionOutFinished;
		if (finished != null)
		{
			finished();
		}
	}
}
