/*
 * Switches a leaderboard window between a global view and a friends view. OnEnable looks up the
 * child buttons, panels and scroll bar and stores them in static fields, then shows the global
 * view. The showFriends setter keeps the two buttons and the two panels in opposite states. The
 * click handlers flip the view and return the scroll bar to its start.
 */
using UnityEngine;

public class LeaderboardScreenWindowManager : MonoBehaviour 
{
	private static bool _showFriends;
	
	private static UIImageButton globalButton;
	private static UIImageButton friendsButton;
	
	private static GameObject globalPanel;
	private static GameObject friendsPanel;
	
	private static UIScrollBar scrollBar;

	public static bool showFriends
	{
		get
		{
			return _showFriends;
		}
		
		set
		{
			_showFriends = value;
			
			// The button for the view being shown is disabled and the other is enabled, so only
			// the hidden view can be clicked. The setter dereferences the static references, so
			// PopulateFields must have run first.
			globalButton.isEnabled = _showFriends;
			friendsButton.isEnabled = !_showFriends;
			
			globalPanel.SetActive(!_showFriends);
			friendsPanel.SetActive(_showFriends);
		}
	}

	void OnEnable()
	{
		PopulateFields();
		showFriends = false;
	}
	
	// Finds the buttons, panels and scroll bar of this window
	void PopulateFields()
	{
		Transform thisTransform = transform;
		
		Transform buttonPanel = thisTransform.FindChild("type buttons");
		globalButton = buttonPanel.FindChild("global button").GetComponent<UIImageButton>();
		friendsButton = buttonPanel.FindChild("friends button").GetComponent<UIImageButton>();
		
		globalPanel = thisTransform.FindChild("global panel").gameObject;
		friendsPanel = thisTransform.FindChild("friends panel").gameObject;
		
		scrollBar = thisTransform.FindChild("scroll bar area").FindChild("scroll bar").GetComponent<UIScrollBar>();
	}

	// Called when the global button is clicked
	public void ClickGlobal()
	{
		showFriends = false;
		scrollBar.value = 0;
	}
	
	// Called when the friends button is clicked
	public void ClickFriends()
	{
		showFriends = true;
		scrollBar.value = 0;
	}
}
