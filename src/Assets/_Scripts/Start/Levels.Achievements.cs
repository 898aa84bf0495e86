using UnityEngine;

//	The achievements window, a popup over the title screen and the pause popup.
public static partial class Levels
{
	static void BuildAchievementsPopup(PopupCollection popups, Transform camera)
	{
	}
}
