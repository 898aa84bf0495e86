using UnityEngine;

//	The items (upgrades): which are bought, the two equipped (chosen on the setup screen), their prices, and what the
//	equipped ones do to the player. Lives on the universal managers; what it knows is kept in the save data.
public class UpgradeManager : MonoBehaviour
{
	private static UpgradeManager mInstance;
	public static UpgradeManager instance { get { return mInstance; } }

	public SavedFlags hasPurchasedUpgrade;

	//	A grab catches one thing at a time, and cannot hold a poro that is on fire.
	public int grabStrength = 1;
	public bool canGrabFire = false;

	public Enums.UpgradeNames upgradeOne
	{
		get { return SaveDataManager.instance.GetEnumType(Constants.instance.UPGRADE_ONE_KEY, Enums.UpgradeNames.None); }
		set { SaveDataManager.instance.SetEnumType(Constants.instance.UPGRADE_ONE_KEY, value); }
	}

	public Enums.UpgradeNames upgradeTwo
	{
		get { return SaveDataManager.instance.GetEnumType(Constants.instance.UPGRADE_TWO_KEY, Enums.UpgradeNames.None); }
		set { SaveDataManager.instance.SetEnumType(Constants.instance.UPGRADE_TWO_KEY, value); }
	}

	public int[] upgradePrices
	{
		get { return Constants.instance.UPGRADE_PRICES; }
	}

	public bool hasShownResultsScreenCallout
	{
		get { return SaveDataManager.instance.GetBool(Constants.instance.HAS_SHOWN_RESULTS_SCREEN_CALLOUT_KEY, false); }
		set { SaveDataManager.instance.SetBool(Constants.instance.HAS_SHOWN_RESULTS_SCREEN_CALLOUT_KEY, value, true); }
	}

	//	Boots of Mobility: run faster.
	public float movementSpeed
	{
		get { return Constants.instance.PLAYER_MOVEMENT_SPEED * Bonus(Enums.UpgradeNames.BootsOfMobility, Constants.instance.BOOTS_OF_MOBILITY_BONUS); }
	}

	//	Needlessly Long Reach: grab farther (the grab keeps its speed).
	public float grabLength
	{
		get { return Bonus(Enums.UpgradeNames.NeedlesslyLongReach, Constants.instance.NEEDLESSLY_LONG_REACH_BONUS); }
	}

	public float grabSpeedFactor
	{
		get { return 1f; }
	}

	//	Void Staff: grab through the magic barriers.
	public bool canGrabMagic
	{
		get { return UpgradesContain(Enums.UpgradeNames.VoidStaff); }
	}

	public Vector3 poroHitboxCenter
	{
		get { return Constants.instance.PORO_HIT_BOX_CENTER; }
	}

	public Vector3 poroHitboxSize
	{
		get { return Constants.instance.PORO_HIT_BOX_SIZE; }
	}

	void Awake()
	{
		mInstance = this;
		hasPurchasedUpgrade = new SavedFlags(Constants.instance.HAS_PURCHASED_UPGRADE_KEY, new bool[Constants.instance.UPGRADE_PRICES.Length]);
	}

	public bool UpgradesContain(Enums.UpgradeNames upgrade)
	{
		return upgradeOne == upgrade || upgradeTwo == upgrade;
	}

	//	The price of the cheapest item not bought yet (none left: more than anyone can have).
	public int CheapestUpgradePrice()
	{
		int cheapest = int.MaxValue;
		for (int i = 1; i < upgradePrices.Length; i++)
		{
			if (!hasPurchasedUpgrade[i] && upgradePrices[i] < cheapest)
			{
				cheapest = upgradePrices[i];
			}
		}
		return cheapest;
	}

	//	No item changes the gold a poro is worth, grabbed or not.
	public int DetermineFinalGold(int gold, bool wasGrabbed)
	{
		return gold;
	}

	public void SaveHasPurchasedVariables()
	{
		SaveDataManager.instance.Save();
	}

	//	1, or 1 plus the bonus (percent) when the item is equipped.
	private float Bonus(Enums.UpgradeNames upgrade, int percent)
	{
		return UpgradesContain(upgrade) ? 1f + percent / 100f : 1f;
	}
}
