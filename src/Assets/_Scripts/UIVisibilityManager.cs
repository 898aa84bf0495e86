using UnityEngine;

//	Shows and hides the game screen's interface: its panels at once, and its bar by tweening it in or out.
public class UIVisibilityManager : MonoBehaviour
{
	private static UIVisibilityManager mInstance;
	public static UIVisibilityManager instance { get { return mInstance; } }

	public UIPanel[] panels;

	public UITweener uiBarTween;

	private void Awake()
	{
		mInstance = this;
	}

	public void SetVisible(bool visible)
	{
		foreach (UIPanel panel in panels)
		{
			panel.alpha = visible ? 1f : 0f;
		}
	}

	public void TweenUIBar(bool tweenIn)
	{
		if (tweenIn)
		{
			uiBarTween.PlayForward();
		}
		else
		{
			uiBarTween.PlayReverse();
		}
	}
}
