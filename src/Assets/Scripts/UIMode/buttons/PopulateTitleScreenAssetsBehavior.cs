using UnityEngine;

//	The title screen's panel: after the save data is reset, sets again the buttons that rest on it (the leaderboards button; the reset sets the others).
public class PopulateTitleScreenAssetsBehavior : MonoBehaviour
{
	public void SetButtons()
	{
		LeaderboardsButtonBehavior[] leaderboardsButtons = GetComponentsInChildren<LeaderboardsButtonBehavior>();
		for (int i = 0; i < leaderboardsButtons.Length; i++)
		{
			leaderboardsButtons[i].Init();
		}
	}
}
