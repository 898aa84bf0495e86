using UnityEngine;

//	The setup screen's gold label: shows the player's total gold.
public class SetTotalGoldTextBehavior : MonoBehaviour
{
	private UILabel label;

	public void UpdateText()
	{
		if (label == null)
		{
			label = GetComponent<UILabel>();
		}
		label.text = NumberFormatTool.FormattedNumber(CurrencyManager.instance.totalGold);
	}
}
