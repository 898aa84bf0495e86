/*
 * Replays the intro comic for Blitz; the button is enabled only once the comic has been seen,
 * which is rechecked on Awake, on scene loads and on save resets.
 */
using UnityEngine;

public class TitleScreenIntroComicButtonBehavior : MonoBehaviour 
{
	void Awake()
	{
		Init();
	}
	
	void OnLevelWasLoaded(int index)
	{
		Init();
	}
	
	
	public void Init()
	{
		GetComponent<UIButton>().isEnabled = SaveDataManager.instance.hasSeenIntroComic;
	}
	
	void OnPress(bool down)
	{
		if(down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		}
	}
	
    void OnClick()
    {
		IntroComicBehavior.championToShow = Enums.BasePlayableChampions.Blitz;
        ScreenManager.instance.ChangeScreen(Constants.instance.INTRO_COMIC_SCREEN_INDEX, true, true);

    }
}
