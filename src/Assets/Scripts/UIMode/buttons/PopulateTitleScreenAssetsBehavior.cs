using UnityEngine;

//	The title screen's panel: sets the buttons that rest on the save data, at start and again after the save data is reset
//	(the leaderboards button, and the way into a run: play, the first time through the intro comic and the tutorial, then the champions button).
public class PopulateTitleScreenAssetsBehavior : MonoBehaviour
{
	void Start()
	{
		SetButtons();
	}

	public void SetButtons()
	{
		bool seenTutorial = TutorialSequenceBehavior.instance.hasSeenTutorial;
		transform.Find("play button").gameObject.SetActive(!seenTutorial);
		transform.Find("champions button").gameObject.SetActive(seenTutorial);

		LeaderboardsButtonBehavior[] leaderboardsButtons = GetComponentsInChildren<LeaderboardsButtonBehavior>();
		for (int i = 0; i < leaderboardsButtons.Length; i++)
		{
			leaderboardsButtons[i].Init();
		}
	}
}
