/*
 * Runs the item window: five item buttons, a popup for buying, equipping or unequipping, and the
 * two equip slots upgradeOne and upgradeTwo held by UpgradeManager. DisplayPopup records
 * currentUpgrade, which the equip, buy and overwrite methods then read. When both slots are full,
 * the overwrite popup opens, and isBuying records whether it came from a purchase, so that
 * FinishEquip knows whether to charge gold. A purchase runs through the shared warning dialogue's
 * yes and no events. After each change, Init refreshes the buttons, the gold label and the four
 * slot icons.
 */
using System;
using UnityEngine;

public class SetupScreenSetUpItemButtonsBehavior : MonoBehaviour
{
	// singleton
	private static SetupScreenSetUpItemButtonsBehavior mInstance;
	public static SetupScreenSetUpItemButtonsBehavior instance
	{
		get { return mInstance; }
	}

	// buttons
	private SetupScreenItemButtonBehavior bootsOfMobility;
	private SetupScreenItemButtonBehavior voidStaff;
	private SetupScreenItemButtonBehavior runeOfTenacity;
	private SetupScreenItemButtonBehavior guardianAngel;
	private SetupScreenItemButtonBehavior needlesslyLongReach;
	
	// popup
	private GameObject purchaseUnit;
	private GameObject equipUnit;
	private GameObject noneUnit;
	private UILabel popupNameLabel;
	private UISprite popupIcon;
	private UILabel popupDescription;
	private UILabel popupPrice;
	private UILabel popupEquipButtonText;
	private Enums.UpgradeNames currentUpgrade;
	/// <summary>
	/// This is true only while the slot overwrite popup is open for an unpaid purchase; FinishEquip
	/// reads it to decide whether to charge gold.
	/// </summary>
	private bool isBuying;

	private ProgressWarningPopupButtonsBehavior dialogueButtons;
	private UILabel confirmMessageText;
	
	// misc
	private SetTotalGoldTextBehavior gold;
	private SetUpgradeIconBehavior	upgradeOneIcon,
									upgradeTwoIcon,
									popupUpgradeOneIcon,
									popupUpgradeTwoIcon;

	/// <summary>
	/// All lookups happen in Awake, so the popups, the top bar and the bottom bar must exist and be
	/// findable by the time this object wakes.
	/// </summary>
	void Awake ()
	{
		mInstance = this;

		Transform setupItemButtonsRoot = transform;

		bootsOfMobility = setupItemButtonsRoot.Find ("boots of mobility").GetComponent<SetupScreenItemButtonBehavior> ();
        voidStaff = setupItemButtonsRoot.Find("void staff").GetComponent<SetupScreenItemButtonBehavior>();
        runeOfTenacity = setupItemButtonsRoot.Find ("rune of tenacity").GetComponent<SetupScreenItemButtonBehavior> ();
        guardianAngel = setupItemButtonsRoot.Find ("guardian angel").GetComponent<SetupScreenItemButtonBehavior> ();
        needlesslyLongReach = setupItemButtonsRoot.Find ("needlessly long reach").GetComponent<SetupScreenItemButtonBehavior> ();

		Transform popup = PopupCollection.instance.selectItemPopup.transform;
		purchaseUnit = popup.Find ("purchase unit").gameObject;
		equipUnit = popup.Find ("equip unit").gameObject;
		noneUnit = popup.Find ("none unit").gameObject;
		popupNameLabel = popup.Find ("name").GetComponent<UILabel> ();
		popupIcon = popup.Find ("icon").GetComponent<UISprite> ();
		popupDescription = popup.Find ("description").GetComponent<UILabel> ();
		popupPrice = purchaseUnit.transform.Find ("price/text").GetComponent<UILabel> ();
		popupEquipButtonText = equipUnit.transform.Find ("equip button/text").GetComponent<UILabel> ();
		
		confirmMessageText = PopupCollection.instance.confirmMessagePopup.transform.FindChild ("text").GetComponent<UILabel> ();
		dialogueButtons = PopupCollection.instance.progressWarningSecondaryPopup.GetComponent<ProgressWarningPopupButtonsBehavior> ();

		gold = GameObject.Find ("top bar").transform.Find( "current gold/label").GetComponent<SetTotalGoldTextBehavior>();

		Transform bottomBar = GameObject.Find ("bottom bar").transform;
		upgradeOneIcon = bottomBar.Find("item 1 window").GetComponent<SetUpgradeIconBehavior>();
		upgradeTwoIcon = bottomBar.Find("item 2 window").GetComponent<SetUpgradeIconBehavior>();
		
		Transform popupBottom = PopupCollection.instance.upgradeSelectionPopup.transform;
		popupUpgradeOneIcon = popupBottom.Find ("item 1 window").GetComponent<SetUpgradeIconBehavior>();
		popupUpgradeTwoIcon = popupBottom.Find ("item 2 window").GetComponent<SetUpgradeIconBehavior>();
	}

	public void Init ()
	{

        bootsOfMobility.Init ();
        voidStaff.Init();
        runeOfTenacity.Init();
        guardianAngel.Init();
        needlesslyLongReach.Init();

		gold.UpdateText ();

		upgradeOneIcon.UpdateIcon (false);
		upgradeTwoIcon.UpdateIcon (false);
		popupUpgradeOneIcon.UpdateIcon (false);
		popupUpgradeTwoIcon.UpdateIcon (false);
	}

    /// <summary>
    /// Exactly one unit is shown. With no upgrade, only the none unit appears; with an unpurchased
    /// upgrade, the purchase unit appears; with a purchased upgrade, the equip unit appears.
    /// </summary>
    public void DisplayPopup(Enums.UpgradeNames upgrade, string myName, bool purchased)
    {
        currentUpgrade = upgrade;

        PopupManager.instance.currentPopup = Enums.PopupType.SetupSelectItem;

        bool noUpgrade = upgrade == Enums.UpgradeNames.None;

        purchaseUnit.SetActive(!noUpgrade && !purchased);
        equipUnit.SetActive(!noUpgrade && purchased);
        noneUnit.SetActive(noUpgrade);

        // Localization keys use the name with spaces, and sprite names use underscores. For
        // example, "boots of mobility" gives the sprite "boots_of_mobility_large".
        string name = myName.Replace(" ", "_");

        popupNameLabel.text = Localization.Get(string.Format("{0} upgrade", myName));
        popupIcon.spriteName = string.Format("{0}_large", name);

        // The string array is passed as the whole argument array, so {0} in the localized
        // description receives values[0]. Items without a case leave it null, which formats as
        // empty text.
        string[] values = new string[3];
        switch (myName)
        {
            case ("boots of mobility"): values[0] = Constants.instance.BOOTS_OF_MOBILITY_BONUS.ToString(); break;
            case ("rune of tenacity"): values[0] = Constants.instance.RUNE_OF_TENACITY_BONUS.ToString(); break;
            case ("needlessly long reach"): values[0] = Constants.instance.NEEDLESSLY_LONG_REACH_BONUS.ToString(); break;
        }

        popupDescription.text = string.Format(Localization.Get(string.Format("{0} description", myName)), values);

        // A purchased item's button reads "unequip button" when the item is in a slot and "equip
        // button" otherwise.
        if (!purchased)
            popupPrice.text = NumberFormatTool.FormattedNumber(UpgradeManager.instance.upgradePrices[(int)upgrade]);
        else
            popupEquipButtonText.text = Localization.Get(string.Format("{0}equip button", UpgradeManager.instance.UpgradesContain(upgrade) ? "un" : string.Empty));
    }

    /// <summary>
    /// An item that is already equipped is removed from whichever slot holds it; the code assumes
    /// upgradeTwo when it is not in upgradeOne. Otherwise the item fills the first empty slot, and
    /// when both slots are full the overwrite popup opens with isBuying false.
    /// </summary>
    public void EquipButtonPressed()
	{
		if (UpgradeManager.instance.UpgradesContain (currentUpgrade))
		{
			// remove upgrade
			if (UpgradeManager.instance.upgradeOne == currentUpgrade)
				UpgradeManager.instance.upgradeOne = Enums.UpgradeNames.None;
			else
				UpgradeManager.instance.upgradeTwo = Enums.UpgradeNames.None;
			
			currentUpgrade = Enums.UpgradeNames.None;
			
			PopupManager.instance.currentPopup = Enums.PopupType.None;
			Init ();
		}
		else if (UpgradeManager.instance.upgradeOne == Enums.UpgradeNames.None)
		{
			// assign upgrade one
			UpgradeManager.instance.upgradeOne = currentUpgrade;
			
			currentUpgrade = Enums.UpgradeNames.None;
			PopupManager.instance.currentPopup = Enums.PopupType.None;
			Init ();
		}
		else if (UpgradeManager.instance.upgradeTwo == Enums.UpgradeNames.None)
		{
			// assign upgrade two
			UpgradeManager.instance.upgradeTwo = currentUpgrade;
			
			currentUpgrade = Enums.UpgradeNames.None;
			PopupManager.instance.currentPopup = Enums.PopupType.None;
			Init ();
		}
		else
		{
			// show overwrite popup
			isBuying = false;
			PopupManager.instance.currentPopup = Enums.PopupType.UpgradeSelection;
		}
	}

	public void BuyButtonPressed ()
	{
		int id = (int)currentUpgrade;

		// Gold exactly equal to the price is enough to proceed to the warning dialogue.
		if (CurrencyManager.instance.totalGold >= UpgradeManager.instance.upgradePrices [id])
		{
			dialogueButtons.OnYesButton += OnUpgradeYes;
			dialogueButtons.OnNoButton += OnUpgradeNo;
			
			PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.LoseProgressWarning;
		}
		else
			DisplayMessage ("notenoughcoins");
	}

	/// <summary>
	/// When a slot is free, the item is placed in it and OnPurchaseComplete charges at once. When
	/// both slots are full, the charge waits until the player picks a slot, and isBuying carries
	/// that choice into FinishEquip.
	/// </summary>
	private void OnUpgradeYes ()
	{
		dialogueButtons.OnYesButton -= OnUpgradeYes;
		dialogueButtons.OnNoButton -= OnUpgradeNo;
		
		if (UpgradeManager.instance.upgradeOne == Enums.UpgradeNames.None)
		{
			UpgradeManager.instance.upgradeOne = currentUpgrade;

			OnPurchaseComplete ();
		}
		else if (UpgradeManager.instance.upgradeTwo == Enums.UpgradeNames.None)
		{
			UpgradeManager.instance.upgradeTwo = currentUpgrade;

			OnPurchaseComplete ();
		}
		else
		{
			isBuying = true;
			PopupManager.instance.currentPopup = Enums.PopupType.UpgradeSelection;
			PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
		}
	}

	/// <summary>
	/// Declining closes only the warning, so the item popup stays open.
	/// </summary>
	private void OnUpgradeNo ()
	{
		dialogueButtons.OnYesButton -= OnUpgradeYes;
		dialogueButtons.OnNoButton -= OnUpgradeNo;

		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
	}

	private void DisplayMessage (string key)
	{
		confirmMessageText.text = Localization.Get(key);
		
		PopupManager.instance.currentPopup = Enums.PopupType.None;
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ConfirmMessage;
	}
	
	/// <summary>
	/// The item is marked purchased before Init runs, so its button redraws unlocked. Saving
	/// happens immediately, and two events are queued for every item purchase.
	/// </summary>
	private void OnPurchaseComplete ()
	{
		int id = (int)currentUpgrade;
		
		// The price is read again from the same table that BuyButtonPressed checked against.
		CurrencyManager.instance.totalGold -= UpgradeManager.instance.upgradePrices [id];
		
		UpgradeManager.instance.hasPurchasedUpgrade [id] = true;
		UpgradeManager.instance.SaveHasPurchasedVariables ();
		
		EventManager.instance.QueueEvent (new UpgradePurchasedEvent ());
		EventManager.instance.QueueEvent (new PurchasedEvent ());
		
		Init ();
		
		BPRSoundManager.instance.PlaySound (Constants.instance.SHOP_PURCHASE_SOUND, 1.0f);
		
		DisplayMessage ("purchaseconfirmation");
		
		SetupScreenWindowManager.SetItemCalloutVisible (false);
	}

	/// <summary>
	/// Replaces whatever item was in the first slot without clearing the other slot.
	/// </summary>
	public void OverwriteUpgradeOne ()
	{
		UpgradeManager.instance.upgradeOne = currentUpgrade;

		FinishEquip();
	}

	public void OverwriteUpgradeTwo ()
	{
		UpgradeManager.instance.upgradeTwo = currentUpgrade;

		FinishEquip();
	}

	/// <summary>
	/// In the buying case, OnPurchaseComplete charges gold and shows the confirmation; otherwise
	/// the selection is cleared and the window is refreshed.
	/// </summary>
	private void FinishEquip()
	{
		PopupManager.instance.currentPopup = Enums.PopupType.None;
		
		BPRSoundManager.instance.PlaySound (Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
		
		if (isBuying)
		{
			OnPurchaseComplete ();
		}
		else
		{
			currentUpgrade = Enums.UpgradeNames.None;
			PopupManager.instance.currentPopup = Enums.PopupType.None;
			Init ();
		}
	}
}
