/*
 * Runs the preloader logo sequence as a numbered state machine driven by SoftUpdate, which is
 * registered only while the component is enabled. Each state waits on currentTime, then advances
 * and restarts the timer. Fades are handed to the logo child's FadeInOrOutSpriteBehavior by
 * setting its alpha range and duration and then enabling it. The last state changes to the title
 * screen and disables this component.
 */
using UnityEngine;

public class PreloaderLogoAnimationsBehavior : MonoBehaviour
{
	public float timeToDelayRiotFadeIn;
	public float timeToFadeRiotIn;
	public float timeToStayOnRiot;
	public float timeToFadeRiotOut;
	public float timeToWaitToChangeScreens;
	
	private FadeInOrOutSpriteBehavior riotLogo;
	
	private int currentState;
	private float currentTime;
	
	public bool isComplete;
	
	
	public PreloaderLogoAnimationsBehavior ()
	{
	}
	
	
	void Awake ()
	{
		riotLogo = transform.FindChild("riot logo").GetComponent <FadeInOrOutSpriteBehavior> ();
	}
	
	
	void OnEnable ()
	{
		// Starting at 2 skips the delay and fade-in states, so the sequence opens with the hold on
		// the logo.
		currentState = 2;
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	
	void OnDisable ()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	
	void SoftUpdate (GameObject dispatcher)
	{
		Debug.Log ("prefabs loaded = " + PrefabManager.instance.PercentageLoaded());
		
		currentTime += Time.deltaTime;
		
		switch (currentState)
		{
		case 0:
			if (currentTime >= timeToDelayRiotFadeIn)
			{
				currentState ++;
				currentTime = 0f;
			}
			break;
			
		case 1:
			if (!riotLogo.enabled)
			{
				riotLogo.startAlpha = 0f;
				riotLogo.endAlpha = 1f;
				riotLogo.timeToReachEndAlpha = timeToFadeRiotIn;
				riotLogo.enabled = true;
			}
			
			if (currentTime >= timeToFadeRiotIn)
			{
				currentState++;
				currentTime = 0f;
			}
			break;
			
		case 2:
			if (currentTime >= timeToStayOnRiot)
			{
				currentState++;
				currentTime = 0f;
			}
			break;
			
		case 3:
			// The fade is configured only while the fade component is not enabled, so a running
			// fade is not restarted every frame.
			if (!riotLogo.enabled)
			{
				riotLogo.startAlpha = 1f;
				riotLogo.endAlpha = 0f;
				riotLogo.timeToReachEndAlpha = timeToFadeRiotOut;
				riotLogo.enabled = true;
			}
			
			if (currentTime >= timeToFadeRiotOut)
			{
				currentState++;
				currentTime = 0f;
			}
			break;
			
		case 4:
			// States 4 to 7 each advance after a single SoftUpdate, with no wait.
			currentState ++;
			currentTime = 0f;
			break;
			
		case 5:
			currentState ++;
			currentTime = 0f;
			break;
			
		case 6:
			currentState ++;
			currentTime = 0f;
			break;
			
		case 7:
			currentState ++;
			currentTime = 0f;
			break;
			
		case 8:
			if (currentTime >= timeToWaitToChangeScreens)
			{
				enabled = false;
				ScreenManager.instance.ChangeScreen (Constants.instance.TITLE_SCREEN_INDEX, false, true);
			}
			break;
		}
	}
}
