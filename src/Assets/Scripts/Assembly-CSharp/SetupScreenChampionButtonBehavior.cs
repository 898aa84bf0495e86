/*
 * Backs each champion portrait on the setup screen, taking its champion from the GameObject's
 * name. Init works out availability and purchase state, picks a locked or unlocked sprite, and
 * shows the highlight and perfect-run banner. Clicking an unlocked portrait makes it the current
 * champion and asks SetupScreenSetUpChampionButtonsBehavior to refresh every button; a locked one
 * hands off to that class's popup instead.
 */
using UnityEngine;

public class SetupScreenChampionButtonBehavior : MonoBehaviour
{
	private Transform myTransform;
	private string myName;
	private Enums.PlayableChampions champion;
	private string iconName;
	
	private UISprite icon;
    private UISprite highlight;
	
	private UISprite perfectBanner;
	
	private bool available;
	private bool purchased;
	
	private void Awake()
	{
		this.myTransform = this.transform;
		this.myName = this.myTransform.name;
		// The object name must match a PlayableChampions member, ignoring case, or Enum.Parse
		// throws.
		this.champion = (Enums.PlayableChampions)System.Enum.Parse(typeof(Enums.PlayableChampions), this.myName, true);
		// For example, "blitzcrank" becomes "blitz" and "piltoverblitz" becomes "PB".
		iconName = this.name.Replace("crank", string.Empty).Replace("piltoverblitz", "PB");
		this.icon = this.GetComponent<UISprite>();
		this.highlight = this.myTransform.Find("highlight").GetComponent<UISprite>();
		this.perfectBanner = this.myTransform.Find("perfect banner").GetComponent<UISprite>();
		Init();
	}
	
	public void Init()
	{
		// The debug flag treats every champion as both available and purchased.
		if(DebugData.AreChampsUnlocked)
		{
			available = purchased = true;
		}
		else
		{
			available = ChampionManager.instance.CanBePurchased(champion);
			purchased = ChampionManager.instance.hasPurchasedChampion[(int)champion];
		}
		
		// Gives, for example, "portrait-blitz-unlocked" when available and purchased, and
		// "portrait-blitz-locked" otherwise.
		this.icon.spriteName = string.Format("portrait-{0}-{1}locked", iconName, available && purchased ? "un" : string.Empty);
		this.highlight.enabled = ChampionManager.instance.currentChampion == this.champion;
		this.perfectBanner.enabled = ChampionManager.instance.hasHadPerfectRunWithChampion[(int)champion];
	}
	
	private void OnClick()
	{
		BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		if(available && purchased)
		{
			ChampionManager.instance.currentChampion = this.champion;
			SetupScreenSetUpChampionButtonsBehavior.instance.Init();
		}
		else
		{
			SetupScreenSetUpChampionButtonsBehavior.instance.DisplayPopup(champion, available, purchased);
		}
	}
}
