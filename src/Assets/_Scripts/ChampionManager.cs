using UnityEngine;

//	The champion the player plays as (chosen on the setup screen), which champions are unlocked and bought, and on the
//	game screen the player: that champion's prefab, spawned from its pool the first time it is asked for.
//	Lives on the universal managers; what it knows is kept in the save data.
public class ChampionManager : MonoBehaviour
{
	private static ChampionManager mInstance;
	public static ChampionManager instance { get { return mInstance; } }

	public SavedFlags hasPurchasedChampion;
	public SavedFlags hasHadPerfectRunWithChampion;

	private GameObject mPlayer;

	public Enums.PlayableChampions currentChampion
	{
		get { return SaveDataManager.instance.GetEnumType(Constants.instance.CURRENT_CHAMPION_KEY, Enums.PlayableChampions.Blitzcrank); }
		set { SaveDataManager.instance.SetEnumType(Constants.instance.CURRENT_CHAMPION_KEY, value); }
	}

	public Enums.BasePlayableChampions currentBaseChampion
	{
		get
		{
			switch (currentChampion)
			{
			case Enums.PlayableChampions.Thresh:
			case Enums.PlayableChampions.DeepTerrorThresh:
				return Enums.BasePlayableChampions.Thresh;
			case Enums.PlayableChampions.Nautilus:
			case Enums.PlayableChampions.AstroNautilus:
				return Enums.BasePlayableChampions.Nautilus;
			case Enums.PlayableChampions.Urf:
				return Enums.BasePlayableChampions.Urf;
			default:
				return Enums.BasePlayableChampions.Blitz;
			}
		}
	}

	public int[] championPrices
	{
		get { return Constants.instance.CHAMPION_PRICES; }
	}

	public bool hasPlayedAsThresh
	{
		get { return SaveDataManager.instance.GetBool(Constants.instance.HAS_PLAYED_AS_THRESH_KEY, false); }
		set { SaveDataManager.instance.SetBool(Constants.instance.HAS_PLAYED_AS_THRESH_KEY, value, true); }
	}

	public bool hasPlayedAsNautilus
	{
		get { return SaveDataManager.instance.GetBool(Constants.instance.HAS_PLAYED_AS_NAUTILUS_KEY, false); }
		set { SaveDataManager.instance.SetBool(Constants.instance.HAS_PLAYED_AS_NAUTILUS_KEY, value, true); }
	}

	public bool hasPlayedAsUrf
	{
		get { return SaveDataManager.instance.GetBool(Constants.instance.HAS_PLAYED_AS_URF_KEY, false); }
		set { SaveDataManager.instance.SetBool(Constants.instance.HAS_PLAYED_AS_URF_KEY, value, true); }
	}

	//	The player on the game screen: spawned from the pool named after the champion ("blitzcrank", "piltoverblitz",
	//	"thresh", ...), and named so, since the scripts tell the champions apart by the player's name.
	public GameObject player
	{
		get
		{
			if (mPlayer == null)
			{
				string prefabName = currentChampion.ToString().ToLower();
				mPlayer = PrefabManager.instance.ObjectPool(prefabName).Spawn();
				mPlayer.name = prefabName;
			}
			return mPlayer;
		}
	}

	public Transform playerTransform
	{
		get { return player.transform; }
	}

	void Awake()
	{
		mInstance = this;

		//	Only the champion that costs nothing is owned from the start.
		bool[] owned = new bool[Constants.instance.CHAMPION_PRICES.Length];
		for (int i = 0; i < owned.Length; i++)
		{
			owned[i] = Constants.instance.CHAMPION_PRICES[i] == 0;
		}
		hasPurchasedChampion = new SavedFlags(Constants.instance.HAS_PURCHASED_CHAMPION_KEY, owned);
		hasHadPerfectRunWithChampion = new SavedFlags(Constants.instance.HAS_HAD_PERFECT_RUN_KEY, new bool[owned.Length]);
	}

	void OnLevelWasLoaded(int level)
	{
		//	The game screen starts with the player on it.
		if (level == Constants.instance.GAME_SCREEN_INDEX)
		{
			player.SetActive(true);
		}
	}

	//	Whether the champion is unlocked, so that it can be bought: the champions after Blitzcrank come with beating
	//	story mode as the one before (Thresh and Arcade Blitzcrank as Blitzcrank, Nautilus as Thresh, Urf as Nautilus).
	public bool CanBePurchased(Enums.PlayableChampions champion)
	{
		switch (champion)
		{
		case Enums.PlayableChampions.ArcadeBlitz:
		case Enums.PlayableChampions.Thresh:
		case Enums.PlayableChampions.DeepTerrorThresh:
			return StatisticsManager.GetStatistic(StatisticsManager.numTimesGameBeatenAsBlitzKey) > 0;
		case Enums.PlayableChampions.Nautilus:
		case Enums.PlayableChampions.AstroNautilus:
			return StatisticsManager.GetStatistic(StatisticsManager.numTimesGameBeatenAsThreshKey) > 0;
		case Enums.PlayableChampions.Urf:
			return StatisticsManager.GetStatistic(StatisticsManager.numTimesGameBeatenAsNautilusKey) > 0;
		default:
			return true;
		}
	}

	public string ChampionName(Enums.PlayableChampions champion)
	{
		return Localization.Get(string.Format("championstab {0}", champion.ToString().ToLower()));
	}

	//	Tells the player that the champion has been unlocked, if it has.
	public void CheckForNotification(Enums.PlayableChampions champion)
	{
		if (CanBePurchased(champion))
		{
			string alias = champion.ToString().ToLower().Replace("crank", string.Empty).Replace("piltoverblitz", "PB");
			NotificationsManager.instance.AddNewNotification(string.Format("portrait-{0}-unlocked", alias), ChampionName(champion), Enums.NotificationType.Champion);
		}
	}

	//	Where a caught poro sits in the grab.
	public Vector3 LocalGrabPosition()
	{
		return new Vector3(0f, 0f, 0.01f);
	}

	public void SaveHasPurchasedVariables()
	{
		SaveDataManager.instance.Save();
	}

	public void SavePerfectRunVariables()
	{
		SaveDataManager.instance.Save();
	}
}
