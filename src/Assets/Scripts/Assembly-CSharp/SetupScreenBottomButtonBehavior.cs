/*
 * Drives the setup screen's advance button, which first moves from champion selection to the map
 * and then starts a run. SetButtonEnabled picks the label key and the enabled state from whether
 * the map is showing. OnClick reads SetupScreenWindowManager.showMap and either sets it to true or
 * writes the starting settings into StartingGameInfoManager and changes screen. The stored key
 * lets ResetText relabel the button when the language changes while the component is enabled.
 */
using UnityEngine;

public class SetupScreenBottomButtonBehavior : MonoBehaviour
{
	/// <summary>
	/// Serves both as the starting background and, cast to a boss type, as the next boss: unchanged
	/// in infinite mode, plus one in normal mode.
	/// </summary>
	public Enums.BackgroundAreas selectedArea = Enums.BackgroundAreas.SummonersRift;
	
	private bool hasSelectedArea = false;
	
	private UIButton button;
	private UILabel text;
	private string currentKey;
	
	private void Awake()
	{
		// SetButtonEnabled may already have called Init before Awake runs, so it is repeated only
		// while the button is still unset.
		if(this.button == null)
			Init();
	}
	
	private void Init()
	{
		this.button = this.GetComponent<UIButton>();
		this.text = this.transform.Find("text").GetComponent<UILabel>();
	}
	
	private void OnEnable()
	{
		SelectLanguageButtonBehavior.OnLanguageChange += ResetText;
	}
	
	private void OnDisable()
	{
		SelectLanguageButtonBehavior.OnLanguageChange -= ResetText;
	}
	
	/// <summary>
	/// The bool parameter selectedArea hides the enum field of the same name. With the map hidden
	/// the button is always enabled; with the map shown it is enabled only once an area has been
	/// picked.
	/// </summary>
	public void SetButtonEnabled(bool showMap, bool selectedArea = false)
	{
		if(this.button == null)
			Init();
		
		if (!showMap)
		{
			this.button.isEnabled = true;
			this.currentKey = StartingGameInfoManager.isInfiniteMode ? "setupscreen go" : "setupscreen next";
		}
		else
		{
			this.hasSelectedArea = selectedArea;
			this.button.isEnabled = this.hasSelectedArea;
			this.currentKey = "setupscreen go";
		}
			
		text.text = Localization.Get(this.currentKey);
	}
	
	private void OnPress(bool down)
	{
		if(down)
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
	}
	
	private void OnClick()
	{
		if(!SetupScreenWindowManager.showMap)
		{
			if(!StartingGameInfoManager.isInfiniteMode)
                SetupScreenWindowManager.showMap = true;
            else
            {
                StartingGameInfoManager.startingSummonBoss = false;
                StartingGameInfoManager.startingBackground = Enums.BackgroundAreas.SummonersRift;
                StartingGameInfoManager.startingNextBoss = (Enums.BossType)this.selectedArea;
                StartingGameInfoManager.isInfiniteMode = true;
                ScreenManager.instance.ChangeScreen(Constants.instance.GAME_SCREEN_INDEX, true, true);
            }
        }
        else
        {
			// Works out to: summon the boss only when the champion is not Urf and either
			// SkipToBoss is set, or the same area is picked again while startingSummonBoss is
			// already true.
			if(!DebugData.SkipToBoss && (StartingGameInfoManager.startingBackground != this.selectedArea || StartingGameInfoManager.startingSummonBoss == false) || ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Urf)
				StartingGameInfoManager.startingSummonBoss = false;
			else
				StartingGameInfoManager.startingSummonBoss = true;
			
			
			StartingGameInfoManager.startingBackground = this.selectedArea;
			// The boss is the area's underlying value plus one; for example, an area with value 2
			// gives boss type 3.
			StartingGameInfoManager.startingNextBoss = (Enums.BossType)(int)this.selectedArea + 1;
			StartingGameInfoManager.isInfiniteMode = false;
			
			// The intro comic plays the first time the player uses Thresh, Nautilus or Urf; Blitz
			// never triggers it.
			bool showIntro = (ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Thresh && !ChampionManager.instance.hasPlayedAsThresh) ||
							 (ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Nautilus && !ChampionManager.instance.hasPlayedAsNautilus) ||
							 (ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Urf && !ChampionManager.instance.hasPlayedAsUrf);
			if(showIntro)
			{
				IntroComicBehavior.championToShow = ChampionManager.instance.currentBaseChampion;
				ScreenManager.instance.ChangeScreen(Constants.instance.INTRO_COMIC_SCREEN_INDEX, true, true);
			}
			else
			{
                ScreenManager.instance.ChangeScreen(Constants.instance.GAME_SCREEN_INDEX, true, true);
			}
        }
	}
	
	/// <summary>
	/// Reuses the key last stored by SetButtonEnabled, so the label keeps the same meaning in the
	/// new language.
	/// </summary>
	private void ResetText()
	{
		text.text = Localization.Get(this.currentKey);
	}
}
