/*
 * Builds the champion setup windows at runtime and then sizes and lays them out over several ticks
 * of SoftPauseScript's FinalSoftUpdate handler. On the third tick it instantiates the windows,
 * sizes them to the gap between the arrow buttons and turns on the UIWrapContent with a matching
 * item size. On the fifth tick it spreads the Blitz skin icons evenly across the Blitz window. On
 * the seventh it refreshes the champion buttons, centres on the current champion and disables
 * itself, which removes the handler in OnDisable.
 */
using UnityEngine;

public class SetupScreenResizeChampionWindowsBehavior : MonoBehaviour
{
	private Transform myTransform;
	
	private Transform leftArrow;
	private Transform rightArrow;
	
	private UIWidget leftArrowWidget;
	private UIWidget rightArrowWidget;
	
	public GameObject blitzWindow;
	public GameObject threshWindow;
	public GameObject nautilusWindow;
	public GameObject urfWindow;
	
	private UIWidget blitzWindowWidget;
	private UIWidget threshWindowWidget;
	private UIWidget nautilusWindowWidget;
	private UIWidget urfWindowWidget;
	
	private UIWrapContent wrapper;
	private bool hasAdjustedSizes;
	
	/// <summary>
	/// Counts SoftUpdate calls; it is incremented at the end of every call, so the stages run at
	/// values 2, 4 and above 5.
	/// </summary>
	private int numUpdates;
	
	private void Awake()
	{
		myTransform = this.transform;
		
		leftArrow = GameObject.Find("left button").transform;
		rightArrow = GameObject.Find("right button").transform;
		
		leftArrowWidget = leftArrow.GetComponent<UIWidget>();
		rightArrowWidget = rightArrow.GetComponent<UIWidget>();
		
		wrapper = this.GetComponent<UIWrapContent>();
		hasAdjustedSizes = false;
		
		numUpdates = 0;
	}
	
	private void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject e)
	{
		if(numUpdates >= 2)
		{
			if(!hasAdjustedSizes)
			{
				MakeWindows();
				
				Vector3 leftPos = leftArrow.transform.localPosition;
				// The right side also subtracts half the width, so distance runs between the
				// arrows' left edges. For example, arrows at -500 and 500, each 60 wide, give -530
				// and 470, a distance of 1000 and a window width of 910.
				float leftSide = leftPos.x - leftArrowWidget.width / 2;
				
				Vector3 rightPos = rightArrow.transform.localPosition;
				float rightSide = rightPos.x - rightArrowWidget.width / 2;
				
				int distance = Mathf.CeilToInt(rightSide - leftSide);
				// Fixed margins totalling 90 are taken off the distance between the arrows.
				blitzWindowWidget.width = nautilusWindowWidget.width = threshWindowWidget.width = distance - 18 - 22 - 50;
				
				if(urfWindowWidget != null)
					urfWindowWidget.width = blitzWindowWidget.width;
				
				// The wrap spacing is the window width plus a 124 gap, for example 1034 for a
				// 910-wide window; the wrapper is turned on only once that size is known.
				wrapper.itemSize = blitzWindowWidget.width + 124;
				wrapper.enabled = true;
				
				hasAdjustedSizes = true;
			}
			else if(numUpdates == 4)
			{
				Transform panel = blitzWindowWidget.transform;
				
				Transform blitz = panel.Find("blitzcrank");
				Transform arcadeBlitz = panel.Find("arcadeblitz");
				Transform definitelyNotBlitz = panel.Find("definitelynotblitz");
				Transform goalkeeperBlitz = panel.Find("goalkeeperblitz");
				Transform pbBlitz = panel.Find("piltoverblitz");
				Transform rustyBlitz = panel.Find("rustyblitz");
				
				float sideGap = 15f;
				float panelWidth = blitzWindowWidget.width;
				float iconWidth = blitz.GetComponent<UISprite>().width;
				float numBlitzes = 6f;
				
				// When RustyBlitz cannot be purchased its icon is hidden, and the remaining five
				// get wider outer margins.
				if(!ChampionManager.instance.CanBePurchased(Enums.PlayableChampions.RustyBlitz))
				{
					rustyBlitz.gameObject.SetActive(false);
					sideGap = 40f;
					numBlitzes = 5f;
				}
									
				// For example, a 910 panel with six 100-wide icons and gap 15 gives (910 - 600 -
				// 30) / 5 = 56. The first centre is -390, each next one is 156 further, and the
				// sixth lands at 390.
				float space = (panelWidth - numBlitzes*iconWidth - 2*sideGap) / (numBlitzes - 1f);
								
				blitz.localPosition = new Vector3(-panelWidth / 2 + sideGap + iconWidth / 2, blitz.localPosition.y, blitz.localPosition.z);
				arcadeBlitz.localPosition = new Vector3(blitz.localPosition.x + iconWidth + space, arcadeBlitz.localPosition.y, arcadeBlitz.localPosition.z);
				definitelyNotBlitz.localPosition = new Vector3(arcadeBlitz.localPosition.x + iconWidth + space, definitelyNotBlitz.localPosition.y, definitelyNotBlitz.localPosition.z);
				goalkeeperBlitz.localPosition = new Vector3(definitelyNotBlitz.localPosition.x + iconWidth + space, goalkeeperBlitz.localPosition.y, goalkeeperBlitz.localPosition.z);
				
				// The last visible icon is pinned to the right margin rather than stepped from its
				// neighbour.
				if(numBlitzes == 5)
				{
					pbBlitz.localPosition = new Vector3(panelWidth / 2 - sideGap - iconWidth / 2, pbBlitz.localPosition.y, pbBlitz.localPosition.z);
				}
				else
				{
					pbBlitz.localPosition = new Vector3(goalkeeperBlitz.localPosition.x + iconWidth + space, pbBlitz.localPosition.y, pbBlitz.localPosition.z);
					rustyBlitz.localPosition = new Vector3(panelWidth / 2 - sideGap - iconWidth / 2, rustyBlitz.localPosition.y, rustyBlitz.localPosition.z);	
				}
			}
			else if(numUpdates > 5)
			{
				// Runs once layout is done, then disabling the component stops further ticks.
				SetupScreenSetUpChampionButtonsBehavior.instance.Init();
				this.GetComponent<SetupScreenMoveCharacterWindowsBehavior>().CenterOnWindow(ChampionManager.instance.currentBaseChampion);
				this.enabled = false;
			}
		}
		numUpdates++;
	}
	
	private void MakeWindows()
	{
		// In infinite mode with Urf purchasable, no Urf window is built, so a current Urf
		// selection is switched to Blitzcrank.
		if(StartingGameInfoManager.isInfiniteMode && ChampionManager.instance.CanBePurchased(Enums.PlayableChampions.Urf))
		{
			if(ChampionManager.instance.currentChampion == Enums.PlayableChampions.Urf)
				ChampionManager.instance.currentChampion = Enums.PlayableChampions.Blitzcrank;
			
			MakeNaut();
			MakeThresh();
			MakeBlitz();
		}
		else
		{
			MakeNaut();
			MakeUrf();
			MakeBlitz();
			MakeThresh();
		}
		
		// Called after every window exists, so Setup's tag lookups can find them.
		this.GetComponent<SetupScreenMoveCharacterWindowsBehavior>().Setup();
	}
		
	private void MakeBlitz()
	{
		GameObject window = (GameObject)Instantiate(blitzWindow, Vector3.zero, Quaternion.identity);
		SetupWindow(window.transform);
		blitzWindowWidget = window.GetComponent<UIWidget>();
	}
	
	private void MakeThresh()
	{
		GameObject window = (GameObject)Instantiate(threshWindow, Vector3.zero, Quaternion.identity);
		SetupWindow(window.transform);
		threshWindowWidget = window.GetComponent<UIWidget>();
	}
	
	private void MakeNaut()
	{
		GameObject window = (GameObject)Instantiate(nautilusWindow, Vector3.zero, Quaternion.identity);
		SetupWindow(window.transform);
		nautilusWindowWidget = window.GetComponent<UIWidget>();
	}
	
	private void MakeUrf()
	{
		GameObject window = (GameObject)Instantiate(urfWindow, Vector3.zero, Quaternion.identity);
		SetupWindow(window.transform);
		urfWindowWidget = window.GetComponent<UIWidget>();
	}
	
	private void SetupWindow(Transform window)
	{
		// Instantiate appends "(Clone)"; stripping it restores the prefab's name. Each window is
		// then placed at the same local position under this transform.
		window.gameObject.name = window.gameObject.name.Replace("(Clone)", string.Empty);
		window.parent = myTransform;
		window.localPosition = new Vector3(148f,-1f,0f);
		window.localScale = Vector3.one;
	}
}
