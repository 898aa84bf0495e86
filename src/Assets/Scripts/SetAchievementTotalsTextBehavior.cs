/*
 * Shows the completed and total counts of AchievementsManager.achievements as "completed/total"
 * each time it is enabled, using completeColor only when the counts match: e.g. 12 of 40 uses
 * incompleteColor, while an empty list counts 0 of 0 and uses completeColor.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetAchievementTotalsTextBehavior : MonoBehaviour
{
	public Color incompleteColor;
	public Color completeColor;
	
    private UILabel label;

    void Awake()
	{
		label = GetComponent<UILabel>();
	}

    void OnEnable()
    {
		List<BPRAchievement> achievements = AchievementsManager.achievements;
		int completedCount = 0;
		for (int i = 0; i < achievements.Count; i++)
		{
			if (achievements[i].completed)
			{
				completedCount++;
			}
		}

        label.text = string.Format("{0}/{1}", new string[] { NumberFormatTool.FormattedNumber(completedCount), NumberFormatTool.FormattedNumber(achievements.Count) });
		label.color = completedCount == achievements.Count ? completeColor : incompleteColor;
    }
}
