/*
 * Fills a UIGrid with one window per achievement from AchievementsManager.sortedAchievements each
 * time it is enabled, then sets the parent UIScrollView's vertical bar to 0. Windows are named
 * "achievement 1", "achievement 2" and so on; a child with that name is reused and restyled,
 * otherwise the prefab is instantiated under the grid. UnpopulateGrid destroys every child of the
 * grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopulateAchievementWindowGridBehavior : MonoBehaviour
{
	public GameObject achievementWindowPrefab;
    public Color completeColor;

    private UIGrid grid;
    private Transform gridTransform;
    private UIWidget gridWidget;

    void OnEnable()
    {
        grid = GetComponent<UIGrid>();
        gridTransform = transform;
        gridWidget = GetComponent<UIWidget>();

        PopulateGrid();
        gridTransform.parent.GetComponent<UIScrollView>().verticalScrollBar.value = 0f;
    }
    void OnDisable()
    {
    }

    private void PopulateGrid()
    {
        List<BPRAchievement> achievements = AchievementsManager.sortedAchievements;

        for (int i = 0; i < achievements.Count; i++)
        {
            // Names are 1-based, so index 0 maps to "achievement 1"; the string array binds to
            // Format's params object[], so {0} receives the number.
            string name = string.Format("achievement {0}", new string[] { (i + 1).ToString() });
            GameObject window = null;
            Transform windowTransform = gridTransform.Find(name);
            if (windowTransform == null)
            {
                // create a new achievement window
                window = Instantiate(achievementWindowPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                windowTransform = window.transform;
                window.name = name;

                // setup the new transform
                windowTransform.parent = gridTransform;
                windowTransform.localScale = Vector3.one;
            }
            else
            {
                window = windowTransform.gameObject;
            }

            BPRAchievement achievement = achievements[i];

            UILabel title = windowTransform.FindChild("title").GetComponent<UILabel>();
            title.text = achievement.title;
			title.color = achievement.completed ? completeColor : Color.white;

			string progressString = achievement.getProgressString();
			UILabel description = windowTransform.FindChild("description").GetComponent<UILabel>();
			// A non-empty progress string goes on its own line after the text, e.g. text "Win 5
			// games" with progress "3/5" gives "Win 5 games\n3/5"; an empty one adds nothing.
			description.text = string.Format("{0}{1}", new string[] { achievement.text, progressString != string.Empty ? string.Format("\n{0}", progressString) : string.Empty });
			description.color = achievement.completed ? completeColor : Color.white;

			// Titles up to 36 units tall get a top anchor offset of -5; taller titles, with
			// vericalPosition set to 3, get 5.
			if (title.height <= 36)
			{
				title.topAnchor.absolute = -5;
			}
			else
			{
                int vericalPosition = 3;
                int newAnchor = 20;
			    switch (vericalPosition)
                {
                    case 1:
                        newAnchor = -15;
                        break;
                    case 2:
                        newAnchor = -5;
                        break;
                    case 3:
                        newAnchor = 5;
                        break;
                    case 4:
                        newAnchor = 20;
                        break;
                }
                title.topAnchor.absolute = newAnchor;
			}

            UISprite icon = windowTransform.FindChild("icon").GetComponent<UISprite>();
			icon.spriteName = achievement.iconName(achievement.completed);

			// The alert marker shows only for achievements flagged newlyComplete.
			windowTransform.Find("shop alert").gameObject.SetActive(achievement.newlyComplete);

			UIWidget widget = window.GetComponent<UIWidget>();
			// Anchoring both sides to the grid makes each window span the grid's width.
			widget.leftAnchor.target = widget.rightAnchor.target = gridTransform;
        }

		// Height covers every row, rounded up: e.g. cellHeight 110.4 with 12 achievements gives
		// 1324.8, so 1325.
		gridWidget.height = Mathf.CeilToInt(grid.cellHeight * achievements.Count);
    }

    public void UnpopulateGrid()
    {
    	// Walks children from last to first; PopulateGrid leaves any child beyond the achievement
    	// count in place, so this is what removes them.
    	for (int i = gridTransform.childCount - 1; i >= 0; i--)
		{
			Destroy(gridTransform.GetChild(i).gameObject);
		}
    }
}
