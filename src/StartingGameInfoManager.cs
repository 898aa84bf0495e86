/*
 * Holds static start-of-game settings: starting area, next boss, boss summoning, infinite mode and
 * tutorial flags.
 */
using UnityEngine;

public class StartingGameInfoManager : MonoBehaviour {
    public static Enums.BackgroundAreas startingBackground;
    public static Enums.BossType startingNextBoss;
    public static bool startingSummonBoss = false;
    public static bool isInfiniteMode = false;
    public static bool shouldDisplayTutorialAgain = false;
    public static bool forceTutorialAgain = false;
}
