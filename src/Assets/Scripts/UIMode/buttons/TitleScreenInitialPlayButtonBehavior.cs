/*
 * Starts the first story run with the same start data as ChampionsButtonBehavior, Singed next on
 * Summoners Rift, but goes to the intro comic for Blitz instead of the setup screen.
 */
using UnityEngine;

public class TitleScreenInitialPlayButtonBehavior : MonoBehaviour 
{

	void OnPress(bool down)
	{
		if(down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		}
	}

    void OnClick()
    {
		
        StartingGameInfoManager.startingSummonBoss = false;
        StartingGameInfoManager.startingBackground = Enums.BackgroundAreas.SummonersRift;
        StartingGameInfoManager.startingNextBoss = Enums.BossType.Singed;

		StartingGameInfoManager.isInfiniteMode = false;

		IntroComicBehavior.championToShow = Enums.BasePlayableChampions.Blitz;
        ScreenManager.instance.ChangeScreen(Constants.instance.INTRO_COMIC_SCREEN_INDEX, true, true);
		
    }
}
