/*
 * Registered for soft updates and soft pauses both, so it keeps blinking while the game is
 * soft-paused, and its timer starts again on each enable. It works on whichever of a Renderer and
 * a UIWidget the object has, or on both.
 */
using UnityEngine;

//	While enabled, shows and hides its sprite (or NGUI widget) every timeBetweenBlinks seconds; shows it again when disabled.
public class BlinkBehavior : MonoBehaviour
{
	public float timeBetweenBlinks;

	private Renderer myRenderer;

	private UIWidget widget;

	private float currentTime;

	private bool visible;

	private void Awake()
	{
		myRenderer = GetComponent<Renderer>();
		widget = GetComponent<UIWidget>();
	}

	private void OnEnable()
	{
		currentTime = 0f;
		SetVisible(true);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
		// Shows the object again, so stopping the blink does not leave it hidden.
		SetVisible(true);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		if (currentTime >= timeBetweenBlinks)
		{
			currentTime = 0f;
			// Each switch takes timeBetweenBlinks, so a full cycle takes twice that: at 0.25 s it
			// hides at 0.25 s and shows at 0.5 s.
			SetVisible(!visible);
		}
	}

	private void SetVisible(bool show)
	{
		visible = show;
		if (myRenderer != null)
		{
			myRenderer.enabled = show;
		}
		if (widget != null)
		{
			widget.enabled = show;
		}
	}
}
