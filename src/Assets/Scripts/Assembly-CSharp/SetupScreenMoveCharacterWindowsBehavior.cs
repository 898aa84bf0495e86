/*
 * Turns drag and scroll-wheel gestures on the parent UIScrollView into one-step moves between
 * champion setup windows, wrapping at both ends. A gesture's start records either the mouse
 * position or the parent's position. When the drag finishes, RecenterView compares that with the
 * end position to choose a direction. Setup finds the windows by tag, so it must run after they
 * are instantiated. CurrentChampion reads the champion back from the centred window's tag.
 */
using UnityEngine;

public class SetupScreenMoveCharacterWindowsBehavior : MonoBehaviour
{
	private Transform myTransform;
	
	private UIScrollView scroll;
	private UICenterOnChild center;

	private Transform blitzWindow;
	private Transform threshWindow;
	private Transform nautilusWindow;
	private Transform urfWindow;
	
	private bool hasSetStartPosition = false;
	private Vector3 startPosition;
	
	private bool hasSetStartWheelPosition = false;
	private Vector3 startWheelPosition;
	
	private void Awake()
	{
		myTransform = this.transform;
		scroll = myTransform.parent.GetComponent<UIScrollView>();
		center = this.GetComponent<UICenterOnChild>();
	}
	
	private void OnEnable()
	{
		// Clearing the flags on enable keeps a gesture start recorded before disabling from
		// deciding the next recenter.
		hasSetStartPosition = false;
		hasSetStartWheelPosition = false;
		scroll.onDragStarted += SetStartPos;
		scroll.onScrollWheelStarted += SetScrollWheelPos;
		scroll.onDragFinished += RecenterView;
	}
	
	private void OnDisable()
	{
		if(scroll != null)
		{
			scroll.onDragStarted -= SetStartPos;
			scroll.onScrollWheelStarted -= SetScrollWheelPos;
			scroll.onDragFinished -= RecenterView;
		}
	}
	
	private void SetStartPos()
	{
		hasSetStartPosition = true;
		startPosition = Input.mousePosition;
	}
	
	private void SetScrollWheelPos()
	{
		hasSetStartWheelPosition = true;
		startWheelPosition = myTransform.parent.position;
	}
	
	public void RecenterView()
	{
		if(hasSetStartPosition || hasSetStartWheelPosition)
		{
			// If both a drag and a wheel start were recorded, the drag wins.
			Vector3 startPos = hasSetStartPosition ? startPosition : startWheelPosition;
			Vector3 endPos = hasSetStartPosition ? Input.mousePosition : myTransform.parent.position;
			
			// An end left of the start moves right; for example, start x 400 and end x 300 gives
			// MoveToWindow(true). No horizontal change just snaps back to the nearest window.
			if(endPos.x != startPos.x)
				MoveToWindow(endPos.x < startPos.x);
			else
				center.Recenter();
			
			hasSetStartPosition = false;
			hasSetStartWheelPosition = false;
		}
		else
		{
			center.Recenter();
		}
	}
	
	public void Setup()
	{
		blitzWindow = GameObject.FindGameObjectWithTag("blitzSetupWindow").transform;
		threshWindow = GameObject.FindGameObjectWithTag("threshSetupWindow").transform;
		nautilusWindow = GameObject.FindGameObjectWithTag("nautilusSetupWindow").transform;
		
		// The Urf window is not built in every mode, and FindGameObjectWithTag returns null when
		// no object has the tag.
		GameObject urfWindowGo = GameObject.FindGameObjectWithTag("urfSetupWindow");
		if(urfWindowGo != null)
			urfWindow = urfWindowGo.transform;
	}
	
	public void MoveToWindow(bool moveRight)
	{
		Enums.BasePlayableChampions currentC = CurrentChampion();
		Enums.BasePlayableChampions finalC, lastC;
		
		// Mirrors the condition under which the resize behaviour skips building the Urf window,
		// making Nautilus the last window.
		if(StartingGameInfoManager.isInfiniteMode && ChampionManager.instance.CanBePurchased(Enums.PlayableChampions.Urf))
			lastC = Enums.BasePlayableChampions.Nautilus;
		else
			lastC = Enums.BasePlayableChampions.Urf;
		
		// Wraps around at both ends, and otherwise steps to the adjacent enum value; for example,
		// with Nautilus last, moving right from Nautilus lands on Blitz.
		if(currentC == 0 && !moveRight)//Blitz, move left
			finalC = lastC;//Last one
		else if (currentC == lastC && moveRight)//Last one, move right
			finalC = Enums.BasePlayableChampions.Blitz;
		else
			finalC = currentC + (moveRight ? 1 : -1);
		
		BPRSoundManager.instance.PlaySound(Constants.instance.MENU_SWIPE_SOUND, 0.5f);
		CenterOnWindow(finalC);
	}
	
	public void CenterOnWindow(Enums.BasePlayableChampions champion)
	{
		// Any champion not listed in the switch falls back to the Blitz window.
		Transform window = blitzWindow;
		switch(champion)
		{
		case Enums.BasePlayableChampions.Thresh:
			window = threshWindow;
			break;
		case Enums.BasePlayableChampions.Nautilus:
			window = nautilusWindow;
			break;
		case Enums.BasePlayableChampions.Urf:
			window = urfWindow;
			break;
		default:
			window = blitzWindow;
			break;
		}
		
		center.CenterOn(window);
	}
	
	public Enums.BasePlayableChampions CurrentChampion()
	{
		// For example, the tag "threshSetupWindow" becomes "thresh" and parses, ignoring case, to
		// Thresh.
		string currentWindow = center.centeredObject.tag.Replace("SetupWindow",string.Empty);
		return (Enums.BasePlayableChampions)System.Enum.Parse(typeof(Enums.BasePlayableChampions), currentWindow, true);
	}
}
