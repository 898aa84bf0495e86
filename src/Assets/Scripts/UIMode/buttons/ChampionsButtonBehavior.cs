using UnityEngine;

public class ChampionsButtonBehavior : MonoBehaviour {
	
	void OnPress(bool down)
	{
		if(down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		}
	}

	//	A story run, once the first one (play, the intro comic and the tutorial) is behind: the champion, items and map are chosen on the setup screen.
	void OnClick()
	{
		// A story run always starts on Summoner's Rift, with Singed as the next boss and no
		// summoned boss.
		StartingGameInfoManager.startingBackground = Enums.BackgroundAreas.SummonersRift;
		StartingGameInfoManager.startingNextBoss = Enums.BossType.Singed;
		StartingGameInfoManager.startingSummonBoss = false;
		StartingGameInfoManager.isInfiniteMode = false;
		ScreenManager.instance.ChangeScreen(Constants.instance.SETUP_SCREEN_INDEX, true, true);
	}
}
