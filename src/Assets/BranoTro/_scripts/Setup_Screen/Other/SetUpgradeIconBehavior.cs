using System.Text;
using UnityEngine;

//	An item window ("item 1 window" or "item 2 window"): its icon shows the upgrade equipped in that slot,
//	locked once a guardian angel in it has been used up.
public class SetUpgradeIconBehavior : MonoBehaviour
{
	private UISprite icon;
	private bool isUpgradeOne;

	public void UpdateIcon(bool guardianAngelUsed)
	{
		if (icon == null)
		{
			icon = transform.Find("icon").GetComponent<UISprite>();
			isUpgradeOne = !name.Contains("2");
		}
		Enums.UpgradeNames upgrade = isUpgradeOne ? UpgradeManager.instance.upgradeOne : UpgradeManager.instance.upgradeTwo;
		bool locked = guardianAngelUsed && upgrade == Enums.UpgradeNames.GuardianAngel;
		icon.spriteName = string.Format("{0}_large{1}", SpriteName(upgrade), locked ? "_locked" : string.Empty);
	}

	//	BootsOfMobility -> boots_of_mobility, as the item buttons name their sprites.
	private string SpriteName(Enums.UpgradeNames upgrade)
	{
		string id = upgrade.ToString();
		StringBuilder spriteName = new StringBuilder();
		for (int i = 0; i < id.Length; i++)
		{
			if (i > 0 && char.IsUpper(id[i]))
			{
				spriteName.Append('_');
			}
			spriteName.Append(char.ToLower(id[i]));
		}
		return spriteName.ToString();
	}
}
