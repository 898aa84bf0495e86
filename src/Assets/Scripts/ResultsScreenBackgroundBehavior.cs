/*
 * Matches the results screen background colour and foreground sprites to the current game
 * background area. Awake caches the sprites. OnEnable handles SummonersRift and Freljord, then
 * disables the component, so the choice is made again on each enable.
 */
using UnityEngine;

public class ResultsScreenBackgroundBehavior : MonoBehaviour
{
	private UISprite background;
	private UISprite foregroundBack;
	private UISprite foregroundFront;
	
	private void Awake() {
		background = GetComponent<UISprite>();
		foregroundBack = transform.FindChild("foreground back").GetComponent<UISprite>();
		foregroundFront = transform.FindChild("foreground front").GetComponent<UISprite>();
	}

	private void OnEnable() {
		// Any other area leaves the colour and sprites as they were.
		switch(BackgroundManager.instance.currentBackground) {
			case Enums.BackgroundAreas.SummonersRift :
				background.color = new Color32(111, 142, 0, 255);
				foregroundBack.spriteName = "gameover-grass-back";
				foregroundFront.spriteName = "gameover-grass-front";
			break;
				
			case Enums.BackgroundAreas.Freljord :
				background.color = new Color32(40, 106, 128, 255);
				foregroundBack.spriteName = "gameover-grass-back";
				foregroundFront.spriteName = "gameover-grass-front";
			break;
		}
		
		enabled = false;
	}
}
