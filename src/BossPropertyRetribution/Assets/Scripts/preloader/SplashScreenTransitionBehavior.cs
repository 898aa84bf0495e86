/*
 * Shows splash panels one at a time. Each panel stays for delay seconds, then fades out over
 * transitionDuration while the next panel is already enabled beneath it. Panels after the first
 * are used only when the language is Chinese; otherwise isComplete becomes true after the first
 * panel's delay.
 */
using UnityEngine;

public class SplashScreenTransitionBehavior : MonoBehaviour
{
	public UIPanel[] splashScreenPanels;
	public float delay = 1f;
	public float transitionDuration = 0.5f;
	
	private bool _isComplete;
	private float _displayTime;
	private bool _isDisplaying;
	private float _transitionTime;
	private bool _isTransitioning;
	private int _currentPanelIndex;
	private int _nextPanelIndex;
	
	public bool isComplete
	{
		get {return _isComplete;}
	}
	
	
	void Start ()
	{
		_isComplete = false;
		_displayTime = 0;
		_isDisplaying = false;
		_transitionTime = 0;
		_isTransitioning = false;
		
		_currentPanelIndex = 0;
		_nextPanelIndex = -1;
		
		// Every panel starts disabled so that only the first one is visible.
		for (int i = splashScreenPanels.Length - 1; i >= 0; i--)
		{
			splashScreenPanels[i].enabled = false;
		}

		splashScreenPanels[_currentPanelIndex].enabled = true;
	}
	
	void Update ()
	{
		if (_isTransitioning)
		{
			_transitionTime += Time.deltaTime;
			
			if (_transitionTime >= transitionDuration)
			{
				_transitionTime = 0;
				_isTransitioning = false;
				_displayTime = 0;
				splashScreenPanels[_currentPanelIndex].enabled = false;
				_currentPanelIndex = _nextPanelIndex;
				_nextPanelIndex = -1;
			}
			else
			{
				// Alpha falls linearly: with a transitionDuration of 0.5, it is 0.5 at 0.25
				// seconds.
				splashScreenPanels[_currentPanelIndex].alpha = Mathf.Lerp (1,0, _transitionTime / transitionDuration);
			}
		}
		else
		{
			_displayTime += Time.deltaTime;
			if (_displayTime >= delay)
			{
				if (_currentPanelIndex < splashScreenPanels.Length - 1 && OptionsManager.IsLanguageChinese)
				{
					TransitionToPanel(_currentPanelIndex + 1);
				}
				else
				{
					// Nothing after Start clears this flag, so it stays true.
					_isComplete = true;
				}
			}
		}
	}
	
	private void TransitionToPanel(int panelIndex)
	{
		_nextPanelIndex = panelIndex;
		splashScreenPanels[_nextPanelIndex].enabled = true;
		_isTransitioning = true;
		_transitionTime = 0;
	}
}
