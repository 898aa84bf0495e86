using UnityEngine;
using Enums;

public class IntroComicBehavior : MonoBehaviour 
{
	// Can change this variable from any script (or directly in the inspector) to make the comic show the text that correpsonds to that champion
	public static BasePlayableChampions championToShow;

	// In seconds
	public float[] timeToPlayPanels;
	
	private UISprite panelSprite;
	
	private int currentPanel;
	
	private int numPanels;

	void Awake()
	{
		panelSprite = transform.FindChild("panel").GetComponent<UISprite>();
	}
	
	void OnEnable()
	{
		// Blitz has six panels named by number; every other champion has one panel named after the
		// champion.
		currentPanel = 1;
		
		if (championToShow == BasePlayableChampions.Blitz)
		{
			panelSprite.spriteName = "comic-intro-" + 1;
			numPanels = 6;
		}
		else 
		{
			panelSprite.spriteName = "comic-intro-" + championToShow.ToString().ToLower();
			numPanels = 1;
		}
	}

	// Called when the image is clicked
	public void AdvanceComic()
	{
		if (enabled)
		{
			currentPanel++;
			
			// Only Blitz reaches a second panel. With numPanels of 1, the first click ends the
			// comic.
			if (currentPanel <= numPanels)
			{
				panelSprite.spriteName = "comic-intro-" + currentPanel;
			}
			else
			{
				// Disabled before ending, so clicks during the screen change fail the enabled
				// check.
				enabled = false;
				EndIntroComic();
			}
		}
	}
	
	// Called when the intro comic is all finished
	void EndIntroComic ()
	{
		SaveDataManager.instance.hasSeenIntroComic = true;
		// Only Blitz with the tutorial already seen goes back to the setup or title screen.
		// Everyone else goes to the game screen.
		bool changeToTitle = TutorialSequenceBehavior.instance.hasSeenTutorial && championToShow == BasePlayableChampions.Blitz;
		
		if (changeToTitle)
		{
			ScreenManager.instance.popupToStartNextScreenOn = PopupType.Options;
		}
		else
		{
			switch (championToShow)
			{
			case BasePlayableChampions.Thresh:
				ChampionManager.instance.hasPlayedAsThresh = true;
				break;
				
			case BasePlayableChampions.Nautilus:
				ChampionManager.instance.hasPlayedAsNautilus = true;
				break;
				
			case BasePlayableChampions.Urf:
				ChampionManager.instance.hasPlayedAsUrf = true;
				break;
			}
		}
		
		ScreenManager.instance.ChangeScreen
		(
			changeToTitle 
			?
			(ScreenManager.instance.previousLevelIndex == Constants.instance.SETUP_SCREEN_INDEX
				?
				Constants.instance.SETUP_SCREEN_INDEX
				:
				Constants.instance.TITLE_SCREEN_INDEX
			)
			:
			Constants.instance.GAME_SCREEN_INDEX, true, true
		);
	}
}
