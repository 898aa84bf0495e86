/// <summary>
/// Holds the game's shared enumerations and interfaces: purchase states, per-boss action sets,
/// champions, poro, obstacle and spawn kinds, popup and update phases, upgrades, weather and
/// achievement categories. The interfaces describe a chained analytics event builder, a
/// password-based string encryption pair, and a named event with a listener that handles it. No
/// enum here sets explicit values, so each numbers its members from zero in declaration order.
/// Inserting or reordering members shifts the integer of every later member, which matters wherever
/// those integers are stored or compared. Where None comes first, a default-initialized field reads
/// as None.
/// </summary>
public enum GooglePurchaseState
{
    PURCHASED,
    CANCELED,
    REFUNDED
}

/// <summary>
/// Each Value and PersonalInfo overload returns an IDradisEvent, so fields can be chained key by
/// key, and Send is the call that ends the chain. PersonalInfo is a separate method from the object
/// overload of Value, so implementations can handle such fields apart from ordinary values.
/// </summary>
public interface IDradisEvent
{
    IDradisEvent Value(string key, int value);
    IDradisEvent Value(string key, long value);
    IDradisEvent Value(string key, bool value);
    IDradisEvent Value(string key, float value);
    IDradisEvent Value(string key, double value);
    /// <summary>
    /// Catches arguments that have no closer overload. A short argument still binds to the int
    /// overload through implicit widening, but a decimal converts implicitly to none of int, long,
    /// float or double, so it boxes into this object overload.
    /// </summary>
    IDradisEvent Value(string key, object value);
    IDradisEvent PersonalInfo(string key, object value);
    void Send();
}

/// <summary>
/// Encrypt and TryDecrypt take the same password. TryDecrypt reports failure through its bool
/// result, so plainText should only be used when that result is true.
/// </summary>
public interface IEncryption
{
    string Encrypt(string plainText, string password);
    bool TryDecrypt(string cipherText, string password, out string plainText);
}

/// <summary>
/// GetData returns an untyped object, so a handler must cast it itself.
/// </summary>
public interface IEvent
{
    string GetName();
    object GetData();
}

public interface IEventListener
{
    bool HandleEvent(IEvent evt);
}

namespace Enums {

public enum AnnieActions
{
    None,
    SummonPoros,
    Disintegrate,
    TibbersBack,
    MoltenShield,
    Hop,
    Incinerate,
    TibbersFront
}

public enum BackgroundAreas
{
    SummonersRift,
    Piltover,
    Glade,
    Freljord,
    BandleCity,
    Bilgewater,
    Zaun,
    Void,
    TwistedTreeline,
    Noxus,
    Shurima
}

public enum BaronNasherActions
{
    None,
    SummonPoros,
    Acid,
    EasyTierBoss,
    MediumTierBoss,
    HardTierBoss,
    IntenseTierBoss,
    Jinx,
    Lissandra,
    Lulu,
    Annie,
    Gangplank,
    Veigar,
    Twitch,
    Katarina
}

/// <summary>
/// Invalid sits after the four base champions, at value 4.
/// </summary>
public enum BasePlayableChampions
{
    Blitz,
    Thresh,
    Nautilus,
    Urf,
    Invalid
}

/// <summary>
/// Values run from None = 0 to Minion = 12.
/// </summary>
public enum BossType
{
    None,
    Singed,
    Jinx,
    Lulu,
    Lissandra,
    Veigar,
    Gangplank,
    Twitch,
    VelKoz,
    Annie,
    Katarina,
    BaronNashor,
    Minion
}

/// <summary>
/// Fifty-nine members run from None = 0 to FillScreenWithGhostPoros = 58.
/// </summary>
public enum AchievementType{
	None,
	CatchPoros,
	CatchPorosNoStun,
	CatchPorosOneGame,
	CatchPorosOneGameNoStun,
	CatchSpecificPoros,
	CatchSpecificPorosOneGame,
	CatchSpecificPorosNoBarrier,
	CatchSpecificPorosNoFire,
	CatchSpecificPorosNoPoison,
	CatchSpecificPorosNoBump,
	CatchSpecificPorosNoLifeLoss,
	CatchPorosInfiniteMode,
	CatchMultiplePorosSameGrab,
	CatchGhostPoroInGhostForm,
	CatchMustachePoro,
	CatchFlungPoroInAir,
	CatchGlitteringPoros,
	CatchConsecutivePoros,
	RemoveIceNoFrozen,
	RemoveArmorByBumping,
	BumpRows,
	BumpRowsNoStun,
	BumpRowsOneGame,
	BumpRowsOneGameNoStun,
	BumpSameRow,
	BumpSameFatPoro,
	BumpSamePowerup,
	CollectGold,
	CollectGoldOneGame,
	CollectAllPirateGold,
	PurchaseUpgrade,
	PurchaseAllUpgrades,
	PurchaseAllUpgradesAndSkins,
	BeatGame,
	BeatGameNoLifeLoss,
	BeatGameNoStun,
	BeatGameNoUpgradesPowerups,
	BeatGameAsThresh,
	EncounterBoss,
	DefeatBoss,
	DefeatBossesOneGame,
	DefeatBossWithoutHit,
	DefeatBossWithNoUpgrades,
	DefeatBossInTime,
	DefeatBossWithSkin,
	GetSuperSkillShots,
	GetSuperSkillShotsInARow,
	GetSuperSkillShotsOneGame,
	GetSuperSkillShotsNoStun,
	GetSuperSkillShotsNoLifeLoss,
	CompleteStoryModeAsCharacter,
	TeleportPoros,
	SaveAngelPoro,
	CollectMaxHearts,
	PunchMinions,
	PunchTwoMinionsAtOnce,
	DanceWithBraum,
	FillScreenWithGhostPoros,
}

/// <summary>
/// Members ascend from None = 0 to NashorChasing = 6. Any numeric comparison of priorities
/// therefore depends on this declaration order.
/// </summary>
public enum ExpressionPriority {
	None,
	SingedFling,
	Powerup,
	SlowedPlayer,
	MissedPoro,
	Revival,
	NashorChasing
}

public enum ExpressionType
{
    Normal,
    Happy,
    Hit,
    Sad,
    Panic
}

public enum GangplankActions
{
    None,
    SummonPoros,
    Parrley,
    CannonBarrage
}

public enum JinxActions
{
    None,
    SummonPoros,
    ShootStunGun,
    SummonChompers,
    MoveIntoRange
}

public enum KatarinaActions
{
    None,
    SummonPoros,
    Daggers,
    Shunpo,
    DeathLotus
}

public enum LissandraActions
{
    None,
    SummonPoros,
    ShootIceShot,
    FireIceClaw,
    BumpBlitzToMiddle,
    FreezeScreen,
    MoveAroundBlitz,
    FlashFreeze,
    FreezeGround
}

public enum LuluActions
{
    None,
    SummonPoros,
    Whimsy,
    ShieldPoros
}

public enum NotificationType
{
    Achievement,
    Champion,
    Infinite
}

public enum PlayableChampions
{
    Blitzcrank,
    PiltoverBlitz,
    DefinitelyNotBlitz,
    GoalkeeperBlitz,
    RustyBlitz,
    ArcadeBlitz,
    Thresh,
    DeepTerrorThresh,
    Nautilus,
    AstroNautilus,
    Urf
}

public enum ObstacleType
{
    Mud,
    Boulder,
    YordleSnapTrap,
    TreeStump,
    IcePillar
}

public enum SingedActions
{
    None,
    SummonPoros,
    PoisonTrail,
    Fling,
    InsanityPotion
}

/// <summary>
/// Poro kinds take values 0 to 18 and obstacles take 19 to 23. The obstacles follow ObstacleType's
/// order, so subtracting 19 gives the matching ObstacleType: TreeStumpObstacle 22 − 19 = 3 =
/// TreeStump.
/// </summary>
public enum SpawnableObjects
{
    WhitePoro,
    TanPoro,
    BrownPoro,
    WhiteGraffitiPoro,
    TanGraffitiPoro,
    BrownGraffitiPoro,
    ArmorPoro,
    MagePoro,
    FirePoro,
    WhiteMinionPoro,
    TanMinionPoro,
    BrownMinionPoro,
    GhostPoro,
    PiratePoro,
    WarMagePoro,
    TrapPoro,
    FatPoro,
    PoisonPoro,
    MinionInAPoroSuit,
    MudObstacle,
    BoulderObstacle,
    YordleSnapTrapObstacle,
    TreeStumpObstacle,
    IcePillarObstacle
}

public enum SpecialSpawnableObjects
{
    UnderConstructionSign,
    TwitchManhole
}

/// <summary>
/// The first nineteen members match the poro entries of SpawnableObjects in name order and value
/// (White = 0 through MinionInAPoroSuit = 18). Static, Angel and Invalid follow at 19, 20 and 21.
/// </summary>
public enum SpecialPoroType
{
	White,
	Tan,
	Brown,
	WhiteGraffiti,
	TanGraffiti,
	BrownGraffiti,
	Armor,
	Mage,
	Fire,
	WhiteMinion,
	TanMinion,
	BrownMinion,
	Ghost,
	Pirate,
	WarMage,
	Trap,
	Fat,
	Poison,
	MinionInAPoroSuit,
	Static,
    Angel,
	Invalid
}

public enum PlayerAnimationType
{
	Head,
	Body,
	LeftArm,
	RightArm,
	Legs,
	LanternChain,
	Lantern
}

/// <summary>
/// None is last, at 6, so a default-initialized PoroPattern reads as One rather than None.
/// </summary>
public enum PoroPattern {
	One,
	Two,
	TwoWithSpace,
	Three,
	TwoWithThreeSpaces,
	ThreeWithAltSpaces,
	None
}

/// <summary>
/// Speed tiers and poro kinds share one numbering, in a different order from SpecialPoroType. Armor
/// is 5 here but 6 there, so casting between the two does not map kinds onto each other. Invalid is
/// 16.
/// </summary>
public enum PoroSpeed {
	None,
	Fast,
	Medium,
	Slow,
	Static,
	Armor,
	Fire,
	Mage,
	Ghost,
	Pirate,
	WarMage,
	Trap,
	Fat,
	Poison,
	MinionInPoroSuit,
	Normal,
	Invalid
}

public enum ScreenType 
{
	Play
}

public enum PopupType
{
    None,
	Pause,
	GameOver,
	Options,
	Victory,
	UpgradeSelection,
	OutroComic,
    ResumeCountdown,
    SetupSelectChampion,
    SetupSelectItem,
    DebugPanel,
    Continue
}

public enum SecondaryPopupType
{
    None,
    LoseProgressWarning,
    ConfirmDialogue,
    ConfirmMessage,
    AchievmentsScreen,
    LeaderboardsScreen,
    ResultsScreenCallout,
    SelectLanguage,
    LegalPanel
}

public enum TieredUpgrades
{
	MovementSpeed,
	PowerupFrequency,
    GrabLength
}

public enum TwitchActions
{
    None,
    ManholeAttack,
    SummonPoros,
    VenomCask,
    Ambush,
    RatTaTatTat,
    ManholeAttackX3
}

/// <summary>
/// Members alternate update and pause for each phase. Even values are updates and odd values are
/// pauses, from InitialSoftUpdate = 0 to FinalSoftPause = 11.
/// </summary>
public enum UpdateType
{
    InitialSoftUpdate,
    InitialSoftPause,
    EarlySoftUpdate,
    EarlySoftPause,
    SoftUpdate,
    SoftPause,
    FixedSoftUpdate,
    FixedSoftPause,
    LateSoftUpdate,
    LateSoftPause,
    FinalSoftUpdate,
    FinalSoftPause
}

public enum UpgradeNames
{
    None,
	BootsOfMobility,
	VoidStaff,
	RuneOfTenacity,
	GuardianAngel,
    NeedlesslyLongReach
}

public enum VeigarActions
{
    None,
    SummonPoros,
    FatPoro,
    EventHorizon,
    PrimordialBurst
}

public enum VelKozActions
{
    None,
    SummonPoros,
    PlasmaFission,
    VoidRift,
    LifeformDisintegrationRay
}

public enum WeatherEffects{
    None,
    Rain,
    Snow,
    Fog,
    Ash,
    Glitter,
    Sandstorm,
    Motes,
    Fumes
}
}
