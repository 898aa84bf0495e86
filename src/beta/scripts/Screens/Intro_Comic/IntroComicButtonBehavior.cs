using UnityEngine;

public class IntroComicButtonBehavior : MonoBehaviour 
{
	private IntroComicBehavior comic;

	void Awake()
	{
		// The button must be a direct child of the comic object.
		comic = transform.parent.GetComponent<IntroComicBehavior>();
	}
	
	// Called when the skip button is pressed or let go
	void OnPress(bool down)
	{
		// The sound plays on press down; clicking is what advances the comic.
		if (down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		}
	}
	
	// Called when the skip button is clicked
	public void OnClick()
	{
		comic.AdvanceComic();
	}
}
