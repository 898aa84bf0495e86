/*
 * Keeps an in-memory cache of integer counters keyed by save-data key, filling each entry from
 * SaveDataManager the first time it is read and writing the cache back only when asked. Callers
 * bump counters with IncrementStatistic, which either saves that one key at once or leaves the
 * change in the cache until SaveStatistics writes every cached entry. The total properties never
 * store their totals: each read adds up its group of keys through GetStatistic, so a total also
 * includes increments not yet saved. InitializeStatistics drops the cache, which discards any
 * increment that was not yet saved.
 */
using System.Collections.Generic;

//	The player's lifetime statistics, counts by key, kept in the save data under the same keys.
//	Boss victories are counted per champion as "num<Boss>VictoriesAs<BaseChampion>".
public static class StatisticsManager
{
	//	Poros saved, by kind.
	public const string numAngelPorosCaughtKey = "numAngelPorosCaught";
	public const string numArmoredPorosCaughtKey = "numArmoredPorosCaught";
	public const string numBrownGraffitiPorosCaughtKey = "numBrownGraffitiPorosCaught";
	public const string numBrownPorosCaughtKey = "numBrownPorosCaught";
	public const string numFatPorosCaughtKey = "numFatPorosCaught";
	public const string numFirePorosCaughtKey = "numFirePorosCaught";
	public const string numGhostPorosCaughtKey = "numGhostPorosCaught";
	public const string numMagePorosCaughtKey = "numMagePorosCaught";
	public const string numPiratePorosCaughtKey = "numPiratePorosCaught";
	public const string numPoisonPorosCaughtKey = "numPoisonPorosCaught";
	public const string numTanGraffitiPorosCaughtKey = "numTanGraffitiPorosCaught";
	public const string numTanPorosCaughtKey = "numTanPorosCaught";
	public const string numTrapPorosCaughtKey = "numTrapPorosCaught";
	public const string numWarMagePorosCaughtKey = "numWarMagePorosCaught";
	public const string numWhiteGraffitiPorosCaughtKey = "numWhiteGraffitiPorosCaught";
	public const string numWhitePorosCaughtKey = "numWhitePorosCaught";
	public const string numSleepingPorosCaughtKey = "numSleepingPorosCaught";

	//	Poros lost past the player, by kind.
	public const string numAngelPorosLostKey = "numAngelPorosLost";
	public const string numArmoredPorosLostKey = "numArmoredPorosLost";
	public const string numBrownGraffitiPorosLostKey = "numBrownGraffitiPorosLost";
	public const string numBrownPorosLostKey = "numBrownPorosLost";
	public const string numFatPorosLostKey = "numFatPorosLost";
	public const string numFirePorosLostKey = "numFirePorosLost";
	public const string numGhostPorosLostKey = "numGhostPorosLost";
	public const string numMagePorosLostKey = "numMagePorosLost";
	public const string numPiratePorosLostKey = "numPiratePorosLost";
	public const string numPoisonPorosLostKey = "numPoisonPorosLost";
	public const string numTanGraffitiPorosLostKey = "numTanGraffitiPorosLost";
	public const string numTanPorosLostKey = "numTanPorosLost";
	public const string numTrapPorosLostKey = "numTrapPorosLost";
	public const string numWarMagePorosLostKey = "numWarMagePorosLost";
	public const string numWhiteGraffitiPorosLostKey = "numWhiteGraffitiPorosLost";
	public const string numWhitePorosLostKey = "numWhitePorosLost";

	//	Rows of poros bumped, by the kind of the bumped poro.
	public const string numAngelRowsBumpedKey = "numAngelRowsBumped";
	public const string numArmoredRowsBumpedKey = "numArmoredRowsBumped";
	public const string numBrownGraffitiRowsBumpedKey = "numBrownGraffitiRowsBumped";
	public const string numBrownRowsBumpedKey = "numBrownRowsBumped";
	public const string numFatRowsBumpedKey = "numFatRowsBumped";
	public const string numFireRowsBumpedKey = "numFireRowsBumped";
	public const string numGhostRowsBumpedKey = "numGhostRowsBumped";
	public const string numMageRowsBumpedKey = "numMageRowsBumped";
	public const string numPirateRowsBumpedKey = "numPirateRowsBumped";
	public const string numPoisonRowsBumpedKey = "numPoisonRowsBumped";
	public const string numTanGraffitiRowsBumpedKey = "numTanGraffitiRowsBumped";
	public const string numTanRowsBumpedKey = "numTanRowsBumped";
	public const string numTrapRowsBumpedKey = "numTrapRowsBumped";
	public const string numWarMageRowsBumpedKey = "numWarMageRowsBumped";
	public const string numWhiteGraffitiRowsBumpedKey = "numWhiteGraffitiRowsBumped";
	public const string numWhiteRowsBumpedKey = "numWhiteRowsBumped";

	//	Bosses met.
	public const string numAnnieEncountersKey = "numAnnieEncounters";
	public const string numBaronNashorEncountersKey = "numBaronNashorEncounters";
	public const string numGangplankEncountersKey = "numGangplankEncounters";
	public const string numJinxEncountersKey = "numJinxEncounters";
	public const string numKatarinaEncountersKey = "numKatarinaEncounters";
	public const string numLissandraEncountersKey = "numLissandraEncounters";
	public const string numLuluEncountersKey = "numLuluEncounters";
	public const string numSingedEncountersKey = "numSingedEncounters";
	public const string numTwitchEncountersKey = "numTwitchEncounters";
	public const string numVeigarEncountersKey = "numVeigarEncounters";
	public const string numVelKozEncountersKey = "numVelKozEncounters";

	//	Story Mode completed, by champion (as CompleteStoryModeAsCharacterAchievement reads them).
	public const string numTimesGameBeatenAsBlitzKey = "numTimeGamesBeatenAsBlitz";
	/// <summary>
	/// The string values spell "numTimeGamesBeatenAs…", unlike the constant names.
	/// numTimesGameBeaten builds its keys from that same spelling, so these values and that prefix
	/// must change together or the total stops including these counts.
	/// </summary>
	public const string numTimesGameBeatenAsNautilusKey = "numTimeGamesBeatenAsNautilus";
	public const string numTimesGameBeatenAsThreshKey = "numTimeGamesBeatenAsThresh";

	//	Other feats.
	public const string numArmorsBumpedOffKey = "numArmorsBumpedOff";
	public const string numIceBumpedOffKey = "numIceBumpedOff";
	public const string numIceDestroyedKey = "numIceDestroyed";
	public const string numIcePillarsHitKey = "numIcePillarsHit";
	public const string numPoroSkeletonsHitKey = "numPoroSkeletonsHit";
	public const string numPorosGrabbedOnFireKey = "numPorosGrabbedOnFire";
	public const string numPorosGrabbedWithArmorKey = "numPorosGrabbedWithArmor";
	public const string numPorosGrabbedWithBarrierKey = "numPorosGrabbedWithBarrier";
	public const string numTreeStumpsHitKey = "numTreeStumpsHit";

	/// <summary>
	/// Sixteen caught keys, one per kind, in the same order as rowsBumpedKeys. numPorosCaught adds
	/// exactly the keys listed here, so a kind counts toward that total only once its key is in
	/// this array.
	/// </summary>
	private static string[] porosCaughtKeys = { numAngelPorosCaughtKey, numArmoredPorosCaughtKey, numBrownGraffitiPorosCaughtKey, numBrownPorosCaughtKey, numFatPorosCaughtKey, numFirePorosCaughtKey, numGhostPorosCaughtKey, numMagePorosCaughtKey, numPiratePorosCaughtKey, numPoisonPorosCaughtKey, numTanGraffitiPorosCaughtKey, numTanPorosCaughtKey, numTrapPorosCaughtKey, numWarMagePorosCaughtKey, numWhiteGraffitiPorosCaughtKey, numWhitePorosCaughtKey };
	private static string[] rowsBumpedKeys = { numAngelRowsBumpedKey, numArmoredRowsBumpedKey, numBrownGraffitiRowsBumpedKey, numBrownRowsBumpedKey, numFatRowsBumpedKey, numFireRowsBumpedKey, numGhostRowsBumpedKey, numMageRowsBumpedKey, numPirateRowsBumpedKey, numPoisonRowsBumpedKey, numTanGraffitiRowsBumpedKey, numTanRowsBumpedKey, numTrapRowsBumpedKey, numWarMageRowsBumpedKey, numWhiteGraffitiRowsBumpedKey, numWhiteRowsBumpedKey };

	/// <summary>
	/// Cache of counts by key. An entry exists only once its key has been read or incremented, and
	/// it may be ahead of the save data until that key is saved.
	/// </summary>
	private static Dictionary<string, int> statistics = new Dictionary<string, int>();

	public static int numPorosCaught
	{
		get { return Sum(porosCaughtKeys); }
	}

	public static int numRowsBumped
	{
		get { return Sum(rowsBumpedKeys); }
	}

	public static int numTimesGameBeaten
	{
		get { return SumOverChampions("numTimeGamesBeatenAs"); }
	}

	public static int numSingedVictories
	{
		get { return SumOverChampions("numSingedVictoriesAs"); }
	}

	public static int numJinxVictories
	{
		get { return SumOverChampions("numJinxVictoriesAs"); }
	}

	public static int numLuluVictories
	{
		get { return SumOverChampions("numLuluVictoriesAs"); }
	}

	public static int numLissandraVictories
	{
		get { return SumOverChampions("numLissandraVictoriesAs"); }
	}

	public static int numVeigarVictories
	{
		get { return SumOverChampions("numVeigarVictoriesAs"); }
	}

	public static int numGangplankVictories
	{
		get { return SumOverChampions("numGangplankVictoriesAs"); }
	}

	public static int numTwitchVictories
	{
		get { return SumOverChampions("numTwitchVictoriesAs"); }
	}

	public static int numVelKozVictories
	{
		get { return SumOverChampions("numVelKozVictoriesAs"); }
	}

	public static int numAnnieVictories
	{
		get { return SumOverChampions("numAnnieVictoriesAs"); }
	}

	public static int numKatarinaVictories
	{
		get { return SumOverChampions("numKatarinaVictoriesAs"); }
	}

	public static int numBaronNashorVictories
	{
		get { return SumOverChampions("numBaronNashorVictoriesAs"); }
	}

	//	Forgets the counts held, so they are read again from the save data (as after the save data was deleted).
	public static void InitializeStatistics()
	{
		// Increments not yet written to the save data are lost here, so call SaveStatistics first
		// to keep them.
		statistics.Clear();
	}

	public static int GetStatistic(string key)
	{
		int value;
		// A missing key is loaded once from the save data, with 0 when it was never saved, and
		// then cached. Later reads never go back to SaveDataManager, so a value changed there
		// directly is not seen until InitializeStatistics runs.
		if (!statistics.TryGetValue(key, out value))
		{
			value = SaveDataManager.instance.GetInt(key, 0, false);
			statistics[key] = value;
		}
		return value;
	}

	//	Counts one more; saved at once if asked to, else with SaveStatistics.
	public static void IncrementStatistic(string key, bool saveNow = false)
	{
		// Going through GetStatistic loads the saved count first, so the first increment of a key
		// saved as 4 stores 5 rather than 1.
		int value = GetStatistic(key) + 1;
		statistics[key] = value;
		if (saveNow)
		{
			// Only this key is written; other cached changes still wait for SaveStatistics.
			SaveDataManager.instance.SetInt(key, value, true);
		}
	}

	public static void SaveStatistics()
	{
		// Writes every cached entry, including ones that were only read and never changed, because
		// the cache keeps no record of which entries changed.
		foreach (KeyValuePair<string, int> pair in statistics)
		{
			SaveDataManager.instance.SetInt(pair.Key, pair.Value);
		}
	}

	private static int Sum(string[] keys)
	{
		int total = 0;
		// Each key read here also enters the cache, so one read of numPorosCaught caches all
		// sixteen caught keys and later saves write them back.
		for (int i = 0; i < keys.Length; i++)
		{
			total += GetStatistic(keys[i]);
		}
		return total;
	}

	//	The sum of the statistic "<prefix><BaseChampion>" over every base champion.
	private static int SumOverChampions(string prefix)
	{
		int total = 0;
		foreach (Enums.BasePlayableChampions champion in System.Enum.GetValues(typeof(Enums.BasePlayableChampions)))
		{
			// The key is the prefix followed by the enum member's name. For example,
			// "numTimeGamesBeatenAs" and a member named Thresh give "numTimeGamesBeatenAsThresh",
			// the value of numTimesGameBeatenAsThreshKey. A member added to
			// Enums.BasePlayableChampions joins every such total with no change here, and its keys
			// count as 0 until saved.
			total += GetStatistic(prefix + champion.ToString());
		}
		return total;
	}
}
