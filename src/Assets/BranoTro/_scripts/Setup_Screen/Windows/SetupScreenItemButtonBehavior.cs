/*
 * Represents one item button, whose GameObject name both identifies its upgrade and builds its
 * sprite names. Awake removes the spaces from the name and parses it case-insensitively into an
 * UpgradeNames value; for example, "void staff" becomes "voidstaff", and Enum.Parse throws if
 * nothing matches. Init chooses the locked or unlocked icon, shows the highlight while the item is
 * equipped, and shows the coin when the item is unpurchased and affordable. A click passes the
 * upgrade, name and purchase state to the window's popup.
 */
using System;
using UnityEngine;

public class SetupScreenItemButtonBehavior : MonoBehaviour
{
	private Transform myTransform;

	private string myName;
	private Enums.UpgradeNames upgrade;
	private string iconName;
	
	private UISprite icon,
					 highlight,
					 coin;

	private bool purchased;

	void Awake ()
	{
		myTransform = transform;

		myName = myTransform.name;
		upgrade = (Enums.UpgradeNames) Enum.Parse (typeof(Enums.UpgradeNames), myName.Replace (" ", string.Empty), true);
		
		icon = myTransform.Find ("icon").GetComponent<UISprite> ();
		highlight = myTransform.Find ("highlight").GetComponent<UISprite> ();
		coin = myTransform.Find ("coin").GetComponent<UISprite> ();

		Init ();
	}

	public void Init ()
	{
		// When the debug flag is set, every item counts as purchased, which hides the coin and
		// uses the unlocked icon.
		if (DebugData.AreItemsUnlocked)
			purchased = true;
		else
			purchased = UpgradeManager.instance.hasPurchasedUpgrade [(int)upgrade];

		icon.spriteName = string.Format( "{0}_large{1}" ,myName.Replace(" ", "_"), purchased ? string.Empty : "_locked");
		highlight.enabled = UpgradeManager.instance.UpgradesContain (upgrade);
		// For example, with 500 gold and a price of 400, an unpurchased item shows the coin, while
		// a price of 600 hides it.
		coin.enabled = !purchased && (CurrencyManager.instance.totalGold >= UpgradeManager.instance.upgradePrices[(int)upgrade]);
	}

	private void OnPress (bool down)
	{
		if (down)
			BPRSoundManager.instance.PlaySound (Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
	}

	private void OnClick ()
	{
		SetupScreenSetUpItemButtonsBehavior.instance.DisplayPopup(upgrade, myName, purchased);
	}
}
