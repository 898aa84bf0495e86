/*
 * Counts the gold label up toward CurrencyManager's current gold on each soft update. The step per
 * second grows with the gap between the goal and the last shown value. Downward changes jump
 * straight to the new total, because the step is clamped to the current gold.
 */
using UnityEngine;

public class GoldTextManager : MonoBehaviour 
{
	UILabel label;
	int lastGold;

	void Awake()
	{
		label = GetComponent<UILabel>();
	}
	
	void OnEnable()
	{
		// Set this high so that the first update almost always sees a difference and redraws the
		// label.
		lastGold = 9999999;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, HandleSoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, HandleSoftUpdate);
	}

	void HandleSoftUpdate (GameObject e)
	{
		int gold = CurrencyManager.instance.currentGold;
		if (lastGold != gold)
		{
			// These reciprocals give about 270, 2700, 1300 and 600 per second. A gap of 3000
			// selects 1300, which adds 26 at a deltaTime of 0.02.
			float updateValue = (1f/0.0037037037037037f);
			if(gold - lastGold > 5400)
			{
				updateValue = (1f/0.00037037037037037f);
			}
			else if(gold - lastGold > 2700)
			{
				updateValue = (1f/0.00076923076923077f);
			}
			else if(gold - lastGold > 1300)
			{
				updateValue = (1f/0.0016666666666667f);
			}
			// The next value is read back from the label text rather than from a stored number.
			int value = NumberFormatTool.ParseInt(label.text) + Mathf.RoundToInt(updateValue * Time.deltaTime);
			if(value > gold)
				value = gold;
			label.text = NumberFormatTool.FormattedNumber(value);
			lastGold = value;
		}
		else
		{
			lastGold = gold;
		}
	}
}
