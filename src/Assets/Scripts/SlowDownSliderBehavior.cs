/*
 * Copies the slider value into the game time scale, floored at 0.01 so it is never zero.
 */
using UnityEngine;

public class SlowDownSliderBehavior : MonoBehaviour {
	
	private UISlider slider;
	
	private void Awake() {
		slider = GetComponent<UISlider>();
	}
	
	public void UpdateValue() {
		GameManager.instance.gameTimeScale = Mathf.Max(.01f, slider.value);
	}
}
