/*
 * Runs the champion selection window of the setup screen: it refreshes the champion buttons and
 * the name label of each base champion, shows a purchase or unlock popup, and handles buying. Init
 * runs Setup lazily the first time and then refreshes the buttons, labels, gold text and bottom
 * icon. DisplayPopup records currentChampion, and BuyButtonPressed and OnChampionYes later read
 * it. Buying goes through the shared warning dialogue's yes and no events, and each handler
 * removes both subscriptions before it acts. While the window is enabled, the labels are rewritten
 * whenever the language changes.
 */
using UnityEngine;

public class SetupScreenSetUpChampionButtonsBehavior : MonoBehaviour
{
	// singleton
	private static SetupScreenSetUpChampionButtonsBehavior mInstance;
	public static SetupScreenSetUpChampionButtonsBehavior instance
	{
		get { return mInstance; }
	}

	// buttons
	private SetupScreenChampionButtonBehavior blitz;
	private SetupScreenChampionButtonBehavior definitelyNotBlitz;
	private SetupScreenChampionButtonBehavior goalkeeperBlitz;
	private SetupScreenChampionButtonBehavior rustyBlitz;
	private SetupScreenChampionButtonBehavior piltoverBlitz;
	private SetupScreenChampionButtonBehavior arcadeBlitz;

	private SetupScreenChampionButtonBehavior thresh;
	private SetupScreenChampionButtonBehavior deepTerrorThresh;

	private SetupScreenChampionButtonBehavior nautilus;
	private SetupScreenChampionButtonBehavior astroNautilus;

	private SetupScreenChampionButtonBehavior urf;

	private UILabel blitzLabel;
	private UILabel threshLabel;
	private UILabel nautilusLabel;
	private UILabel urfLabel;

	// popup
	private GameObject purchaseUnit;
	private GameObject unlockUnit;
	private UILabel popupNameLabel;
	private UISprite popupIcon;
	private UILabel popupPrice;
	private UILabel popupCondition;
	private Enums.PlayableChampions currentChampion;

	private ProgressWarningPopupButtonsBehavior dialogueButtons;
	private UILabel confirmMessageText;

	// misc
	private SetTotalGoldTextBehavior gold;
	private SetChampionIconBehavior bottomIcon;

	void Awake ()
	{
		mInstance = this;
	}

	void OnEnable ()
	{
		// SetWindowText reads labels that Setup assigns, so Init must have run once before a
		// language change reaches this handler.
		SelectLanguageButtonBehavior.OnLanguageChange += SetWindowText;
	}

	void OnDisable ()
	{
		// Removing the handler here keeps the static event from calling this window while it is
		// disabled.
		SelectLanguageButtonBehavior.OnLanguageChange -= SetWindowText;
	}

	void Setup ()
	{
		Transform window = transform;

		// Every child is activated first because FindGameObjectWithTag returns only active
		// objects, and the tagged sub-windows below are found that way.
		for (int i = 0; i < window.childCount; i++)
		{
			window.GetChild (i).gameObject.SetActive (true);
		}

		Transform blitzWindow = GameObject.FindGameObjectWithTag ("blitzSetupWindow").transform;
		
		blitz = blitzWindow.Find ("blitzcrank").GetComponent<SetupScreenChampionButtonBehavior> ();
		definitelyNotBlitz = blitzWindow.Find ("definitelynotblitz").GetComponent<SetupScreenChampionButtonBehavior> ();
		goalkeeperBlitz = blitzWindow.Find ("goalkeeperblitz").GetComponent<SetupScreenChampionButtonBehavior> ();
		rustyBlitz = blitzWindow.Find ("rustyblitz").GetComponent<SetupScreenChampionButtonBehavior> ();
		piltoverBlitz = blitzWindow.Find ("piltoverblitz").GetComponent<SetupScreenChampionButtonBehavior> ();
		arcadeBlitz = blitzWindow.Find ("arcadeblitz").GetComponent<SetupScreenChampionButtonBehavior> ();
		blitzLabel = blitzWindow.Find ("name").GetComponent<UILabel> ();

			Transform threshWindow = GameObject.FindGameObjectWithTag ("threshSetupWindow").transform;
		
		thresh = threshWindow.Find ("thresh").GetComponent<SetupScreenChampionButtonBehavior> ();
		deepTerrorThresh = threshWindow.Find ("deepterrorthresh").GetComponent<SetupScreenChampionButtonBehavior> ();
		threshLabel = threshWindow.Find ("name").GetComponent<UILabel> ();

		Transform nautilusWindow = GameObject.FindGameObjectWithTag ("nautilusSetupWindow").transform;
		
		nautilus = nautilusWindow.Find ("nautilus").GetComponent<SetupScreenChampionButtonBehavior> ();
		astroNautilus = nautilusWindow.Find ("astronautilus").GetComponent<SetupScreenChampionButtonBehavior> ();
		nautilusLabel = nautilusWindow.Find ("name").GetComponent<UILabel> ();

		// The Urf window is optional. When no object carries this tag, urf and urfLabel stay null,
		// and Init and SetWindowText skip them.
		GameObject urfWindow = GameObject.FindGameObjectWithTag ("urfSetupWindow");

		if (urfWindow != null)
		{
			Transform urfWindowTransform = urfWindow.transform;

			urf = urfWindowTransform.Find ("urf").GetComponent<SetupScreenChampionButtonBehavior> ();
			urfLabel = urfWindowTransform.Find ("name").GetComponent<UILabel> ();
		}
		
		// These popup parts are shared by every champion, and DisplayPopup refills them each time.
		Transform popup = PopupCollection.instance.selectChampionPopup.transform;
		
		purchaseUnit = popup.Find ("purchase unit").gameObject;
		unlockUnit = popup.Find ("unlock unit").gameObject;
		popupNameLabel = popup.Find ("name").GetComponent<UILabel> ();
		popupIcon = popup.Find ("icon").GetComponent<UISprite> ();
		popupPrice = purchaseUnit.transform.Find ("price/text").GetComponent<UILabel> ();
		popupCondition = unlockUnit.transform.Find ("condition").GetComponent<UILabel> ();

		confirmMessageText = PopupCollection.instance.confirmMessagePopup.transform.FindChild ("text").GetComponent<UILabel> ();
		dialogueButtons = PopupCollection.instance.progressWarningSecondaryPopup.GetComponent<ProgressWarningPopupButtonsBehavior> ();

		gold = GameObject.Find ("top bar").transform.Find( "current gold/label").GetComponent<SetTotalGoldTextBehavior>();
		bottomIcon = GameObject.Find ("character window").GetComponent<SetChampionIconBehavior>();
	}

	public void Init ()
	{
		// A null blitz means Setup has not run yet, so the lookups happen only on the first Init.
		if (blitz == null)
			Setup ();
		
		blitz.Init ();
		definitelyNotBlitz.Init ();
		goalkeeperBlitz.Init ();
		rustyBlitz.Init ();
		piltoverBlitz.Init ();
		arcadeBlitz.Init ();
		
		thresh.Init ();
		deepTerrorThresh.Init ();
		
		nautilus.Init ();
		astroNautilus.Init ();

		if (urf != null)
			urf.Init ();

		// The labels, gold text and bottom icon are refreshed after the buttons, so one call
		// brings the whole window up to date after any change.
		SetWindowText ();
		gold.UpdateText ();
		bottomIcon.UpdateIcon ();
	}

	/// <summary>
	/// When available is true, only the purchase unit with its price is shown; otherwise only the
	/// unlock unit with its condition text is shown.
	/// </summary>
	public void DisplayPopup (Enums.PlayableChampions champion, bool available, bool purchased)
	{
		currentChampion = champion;

		PopupManager.instance.currentPopup = Enums.PopupType.SetupSelectChampion;

		purchaseUnit.SetActive (available);
		unlockUnit.SetActive (!available);
		
		// For example, Blitzcrank gives the id "blitzcrank" and the alias "blitz", so the sprite
		// is "portrait-blitz-unlocked". An id of "piltoverblitz" becomes the alias "PB".
		string id = champion.ToString().ToLower();
		string alias = id.Replace ("crank", string.Empty).Replace("piltoverblitz","PB");

		popupNameLabel.text = Localization.Get (string.Format("championstab {0}", id));
		popupIcon.spriteName = string.Format ("portrait-{0}-unlocked", alias);

		// The price table is indexed by the champion's enum value, so championPrices must follow
		// the enum order.
		if (available)
			popupPrice.text = NumberFormatTool.FormattedNumber (ChampionManager.instance.championPrices[(int)champion]);
		else
			popupCondition.text = Localization.Get (string.Format("championstab {0} description", id));
	}

	public void BuyButtonPressed ()
	{
		// Gold exactly equal to the price is enough. The handlers are attached before the warning
		// is shown so that either answer reaches this class.
		if (CurrencyManager.instance.totalGold >= ChampionManager.instance.championPrices [(int)currentChampion])
		{
			dialogueButtons.OnYesButton += OnChampionYes;
			dialogueButtons.OnNoButton += OnChampionNo;
			
			PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.LoseProgressWarning;
		}
		else
			DisplayMessage ("notenoughcoins");
	}

	/// <summary>
	/// The order matters here. Gold and ownership change first, then Init redraws the buttons and
	/// gold with the new state, and the flags are saved after that. DisplayMessage then closes the
	/// main popup and opens the confirmation, and the last line clears the main popup again.
	/// </summary>
	private void OnChampionYes ()
	{
		dialogueButtons.OnYesButton -= OnChampionYes;
		dialogueButtons.OnNoButton -= OnChampionNo;
		
		// The gold is not checked again here; this relies on the check in BuyButtonPressed made
		// before the dialogue opened.
		CurrencyManager.instance.totalGold -= ChampionManager.instance.championPrices [(int)currentChampion];

		ChampionManager.instance.hasPurchasedChampion [(int)currentChampion] = true;
		// Buying a champion also selects it as the current champion.
		ChampionManager.instance.currentChampion = currentChampion;

		EventManager.instance.QueueEvent (new PurchasedEvent ());

		Init ();

		ChampionManager.instance.SaveHasPurchasedVariables ();

		BPRSoundManager.instance.PlaySound (Constants.instance.SHOP_CHAMPION_PURCHASE_SOUND, 1.0f);

		DisplayMessage ("purchaseconfirmation");

		PopupManager.instance.currentPopup = Enums.PopupType.None;
	}

	/// <summary>
	/// Declining closes both the champion popup and the warning, and the gold and purchase state
	/// are left untouched.
	/// </summary>
	private void OnChampionNo ()
	{
		dialogueButtons.OnYesButton -= OnChampionYes;
		dialogueButtons.OnNoButton -= OnChampionNo;
		
		PopupManager.instance.currentPopup = Enums.PopupType.None;
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
	}

	/// <summary>
	/// Shows a localized message in the confirmation popup and closes the main popup, so only the
	/// message remains on screen.
	/// </summary>
	private void DisplayMessage (string key)
	{
		confirmMessageText.text = Localization.Get(key);
		
		PopupManager.instance.currentPopup = Enums.PopupType.None;
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ConfirmMessage;
	}

	private void SetWindowText ()
	{
		// Each window's label shows the current skin's name in yellow when its base champion is
		// selected, and the base champion's name in white otherwise. For example, with a Thresh
		// skin selected, the Thresh label shows that skin in yellow, while the Blitz and Nautilus
		// labels show their base names in white.
		bool isBlitzcrank = ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Blitz;
		
		blitzLabel.text = isBlitzcrank
			? ChampionManager.instance.ChampionName (ChampionManager.instance.currentChampion)
				: ChampionManager.instance.ChampionName (Enums.PlayableChampions.Blitzcrank);
		
		blitzLabel.color = isBlitzcrank ? Color.yellow : Color.white;


		bool isThresh = ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Thresh;
		
		threshLabel.text = isThresh
			? ChampionManager.instance.ChampionName (ChampionManager.instance.currentChampion)
				: ChampionManager.instance.ChampionName (Enums.PlayableChampions.Thresh);
		
		threshLabel.color = isThresh ? Color.yellow : Color.white;


		bool isNautilus = ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Nautilus;
		
		nautilusLabel.text = isNautilus
			? ChampionManager.instance.ChampionName (ChampionManager.instance.currentChampion)
				: ChampionManager.instance.ChampionName (Enums.PlayableChampions.Nautilus);
		
		nautilusLabel.color = isNautilus ? Color.yellow : Color.white;

		if (urfLabel != null)
		{
			bool isUrf = ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Urf;
			
			urfLabel.text = isUrf
				? ChampionManager.instance.ChampionName (ChampionManager.instance.currentChampion)
					: ChampionManager.instance.ChampionName (Enums.PlayableChampions.Urf);
			
			urfLabel.color = isUrf ? Color.yellow : Color.white;
		}
	}
}
