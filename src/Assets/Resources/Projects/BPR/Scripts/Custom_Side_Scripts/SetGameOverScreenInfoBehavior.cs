/*
 * Fills the game-over results panel with this run's figures and adjusts its buttons when the
 * component is enabled. Awake stores a static instance and caches the tally labels and buttons by
 * child path, so renaming those children breaks the lookups. OnEnable gives six tallies their
 * start and end values, shared timing and volume, and enables them. It then sets the achievements
 * button and tutorial flag, shows the Urf mesh for Urf, and reshapes the buttons when coming from
 * the end game. Finally it disables itself, so every later enable runs this setup once more.
 */
using UnityEngine;

public class SetGameOverScreenInfoBehavior : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance and is null before any has
	/// awoken.
	/// </summary>
	private static SetGameOverScreenInfoBehavior mInstance;
	public static SetGameOverScreenInfoBehavior instance
	{
		get
		{
			return mInstance;
		}
	}

	[HideInInspector]
	public int oldScore;

	/// <summary>
	/// Read only in OnEnable, so it must be set before the component is enabled.
	/// </summary>
	[HideInInspector]
	public bool isFromEndGame;

	public float timeToArriveAtEndValue;
	public int minTicksPerFrame;
	public int maxTicksPerFrame;

	private TallyTextBehavior goldCollectedTally;
	private TallyTextBehavior breakthroughBonusTally;
	private TallyTextBehavior bossStreakTally;
	private TallyTextBehavior currentGoldTally;
	private TallyTextBehavior totalGoldTally;
	private TallyTextBehavior porosTally;

	private Transform achievementsButtonTransform;
	private GameObject leaderboardsButtonObject;
	private UIButton achievementsButton;
	private UIButton leaderboardsButton;
	private UISprite achievementsSprite;
	private UISprite leaderboardsSprite;
	private GameObject achievementsAlert;
	private GameObject leaderboardsAlert;

	private Transform mainMenuButton;
	private UISprite mainMenuButtonSprite;
	private GameObject playAgainButton;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		mInstance = this;

		Transform resultsPanel = transform.Find("results panel");

		Transform scoreArea = resultsPanel.Find("score area");
		goldCollectedTally = scoreArea.Find("gold collected/number").GetComponent<TallyTextBehavior>();
		breakthroughBonusTally = scoreArea.Find("breakthrough bonuses/number").GetComponent<TallyTextBehavior>();
		bossStreakTally = scoreArea.Find("boss streak bonuses/number").GetComponent<TallyTextBehavior>();
		currentGoldTally = scoreArea.Find("current gold/label").GetComponent<TallyTextBehavior>();
		totalGoldTally = resultsPanel.Find("top bar/total gold/label").GetComponent<TallyTextBehavior>();

		porosTally = resultsPanel.Find("poros saved area/poros").GetComponent<TallyTextBehavior>();

		achievementsButtonTransform = resultsPanel.Find("buttons/achievements button");
		leaderboardsButtonObject = resultsPanel.Find("buttons/leaderboards button").gameObject;
		achievementsButton = achievementsButtonTransform.GetComponent<UIButton>();
		leaderboardsButton = leaderboardsButtonObject.GetComponent<UIButton>();
		achievementsSprite = achievementsButtonTransform.GetComponent<UISprite>();
		leaderboardsSprite = leaderboardsButtonObject.GetComponent<UISprite>();
		achievementsAlert = achievementsButtonTransform.Find("shop alert").gameObject;
		leaderboardsAlert = leaderboardsButtonObject.transform.Find("shop alert").gameObject;

		mainMenuButton = resultsPanel.Find("buttons/main menu button");
		mainMenuButtonSprite = mainMenuButton.GetComponent<UISprite>();
		playAgainButton = resultsPanel.Find("buttons/play again button").gameObject;
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		// Let's mute SFX.
		BPRSoundManager.instance.StopAllSFX();
		
		goldCollectedTally.startValue = 0;
		// Takes both bonuses out of the run's gold, so the three plus lines add up to currentGold.
		// Example: 500 gold with 100 breakthrough and 50 streak shows 350 collected.
		goldCollectedTally.endValue = CurrencyManager.instance.currentGold - CurrencyManager.instance.breakthroughBonuses - CurrencyManager.instance.streakBonuses;
		
		breakthroughBonusTally.startValue = 0;
		breakthroughBonusTally.endValue = CurrencyManager.instance.breakthroughBonuses;
		
		bossStreakTally.startValue = 0;
		bossStreakTally.endValue = CurrencyManager.instance.streakBonuses;
		
		goldCollectedTally.prefix = breakthroughBonusTally.prefix = bossStreakTally.prefix = "+";
		
		goldCollectedTally.suffix = breakthroughBonusTally.suffix = bossStreakTally.suffix = Localization.Get("gold");
		
		currentGoldTally.startValue = 0;
		currentGoldTally.endValue = CurrencyManager.instance.currentGold;
		
		// Counts up from the total before this run to the total after, adding only this run's gold
		// on screen.
		totalGoldTally.startValue = CurrencyManager.instance.totalGold - CurrencyManager.instance.currentGold;
		totalGoldTally.endValue = CurrencyManager.instance.totalGold;
		
		porosTally.startValue = 0;
		porosTally.endValue = PoroManager.instance.numPorosCaught;

		currentGoldTally.timeToArriveAtEndValue = totalGoldTally.timeToArriveAtEndValue =
			porosTally.timeToArriveAtEndValue = goldCollectedTally.timeToArriveAtEndValue =
			breakthroughBonusTally.timeToArriveAtEndValue = bossStreakTally.timeToArriveAtEndValue =
			timeToArriveAtEndValue;

		currentGoldTally.minTicksPerFrame = totalGoldTally.minTicksPerFrame =
			porosTally.minTicksPerFrame = goldCollectedTally.minTicksPerFrame =
			breakthroughBonusTally.minTicksPerFrame = bossStreakTally.minTicksPerFrame =
			minTicksPerFrame;

		currentGoldTally.maxTicksPerFrame = totalGoldTally.maxTicksPerFrame =
			porosTally.maxTicksPerFrame = goldCollectedTally.maxTicksPerFrame =
			breakthroughBonusTally.maxTicksPerFrame = bossStreakTally.maxTicksPerFrame =
			maxTicksPerFrame;

		// Only the current gold tally plays its tick sound; all the others are muted.
		currentGoldTally.tallyVolume = 0.2f;
		totalGoldTally.tallyVolume = porosTally.tallyVolume =
			goldCollectedTally.tallyVolume = breakthroughBonusTally.tallyVolume =
			bossStreakTally.tallyVolume = 0f;

		// Enabled last, once every value above is in place.
		bossStreakTally.enabled = breakthroughBonusTally.enabled =
			goldCollectedTally.enabled = porosTally.enabled =
			totalGoldTally.enabled = currentGoldTally.enabled =
			true;

		// The achievements button is moved to y = 255 while the leaderboards button is hidden.
		achievementsButtonTransform.localPosition = new Vector3(achievementsButtonTransform.localPosition.x, 255, achievementsButtonTransform.localPosition.z);
		leaderboardsButtonObject.SetActive(false);

		// Swaps the achievements button to its "new" sprite set and shows its alert only when an
		// achievement was earned this game.
		if (AchievementsManager.newAchievementThisGame)
		{
			string name;
			name = achievementsButton.normalSprite = achievementsSprite.GetComponent<UISprite>().spriteName = "results-achievements-button-new-default";
			achievementsButton.hoverSprite = "results-achievements-button-new-selected";
			achievementsButton.pressedSprite = achievementsButton.disabledSprite = name = "results-achievements-button-new-depressed";
			achievementsAlert.SetActive(true);
		}

		// Requests the tutorial again only when all hold: fewer than 10 poros caught, Blitz as
		// champion, not infinite mode, the Summoner's Rift background and no Singed victories.
		StartingGameInfoManager.shouldDisplayTutorialAgain = PoroManager.instance.numPorosCaught < 10 && ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Blitz &&
			!GameManager.instance.isInfiniteMode && BackgroundManager.instance.currentBackground == Enums.BackgroundAreas.SummonersRift && StatisticsManager.numSingedVictories < 1;

		if (ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Urf)
		{
			transform.Find("poro panel/urf").GetComponent<MeshRenderer>().enabled = true;
		}

		if (isFromEndGame)
		{
			// Hides play again and lifts and heightens the main menu button to 132 to fill the
			// space it leaves.
			playAgainButton.SetActive(false);
			mainMenuButton.localPosition = new Vector3(mainMenuButton.localPosition.x, -11, mainMenuButton.localPosition.z);
			mainMenuButtonSprite.height = 132;
		}

		// Leaves the configured tallies running on their own while stopping this component.
		enabled = false;
	}
}
