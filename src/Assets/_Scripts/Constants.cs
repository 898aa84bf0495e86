/*
 * Holds the game's tuning values, save data keys, screen indices and sound names as public fields
 * of one object, read through Constants.instance. ChampionManager takes champion prices and save
 * keys from here, and BPRSoundManager and the buttons pass the sound and music names.
 * AnalyticsManager's level value matches the screen indices. The fields are instance fields, not
 * const or readonly, so a value changed at run time is seen by every later reader.
 */
using UnityEngine;

public class Constants
{
	/// <summary>
	/// Created by the static initializer when the class is first used, so instance never returns
	/// null and always returns this same object. It is not a MonoBehaviour and needs no scene.
	/// </summary>
	private static Constants mInstance = new Constants();
	public static Constants instance { get { return mInstance; } }

	//	Screen (level) indices, as passed to Application.LoadLevel
	public int PRELOADER_SCREEN_INDEX = 0;
	public int TITLE_SCREEN_INDEX = 1;
	public int SETUP_SCREEN_INDEX = 2;
	public int INTRO_COMIC_SCREEN_INDEX = 3;
	/// <summary>
	/// ChampionManager.OnLevelWasLoaded compares the loaded level with this value to put the player
	/// on screen, so it has to match the game screen's place in the build's scene list.
	/// </summary>
	public int GAME_SCREEN_INDEX = 4;

	//	Save data keys
	public string HAS_SEEN_TUTORIAL_KEY = "hasSeenTutorial";
	/// <summary>
	/// This and the other key strings are the names under which SaveDataManager stores values.
	/// Changing a key's text makes the code read a different entry than the one already saved.
	/// </summary>
	public string HAS_SEEN_INTRO_COMIC_KEY = "hasSeenIntroComic";
	public string HIGH_SCORE_KEY = "highScore";
	public string TOTAL_GOLD_KEY = "totalGold";
	public string LIFETIME_GOLD_KEY = "lifetimeGold";
	public string MUSIC_ENABLED_KEY = "musicEnabled";
	public string SOUNDS_ENABLED_KEY = "soundsEnabled";
	/// <summary>
	/// ChampionManager.currentChampion writes the enum here with SetEnumType and reads it back with
	/// Blitzcrank passed as the fallback.
	/// </summary>
	public string CURRENT_CHAMPION_KEY = "currentChampion";
	/// <summary>
	/// One flag per entry of CHAMPION_PRICES. ChampionManager starts it with only the entries whose
	/// price is 0 set, which with the prices below is the first entry alone.
	/// </summary>
	public string HAS_PURCHASED_CHAMPION_KEY = "hasPurchasedChampion";
	/// <summary>
	/// Sized like CHAMPION_PRICES too, with every flag starting false.
	/// </summary>
	public string HAS_HAD_PERFECT_RUN_KEY = "hasHadPerfectRunWithChampion";
	/// <summary>
	/// Read and written by ChampionManager's hasPlayedAs properties, with false passed as the
	/// fallback on reading; the next two keys work the same way.
	/// </summary>
	public string HAS_PLAYED_AS_THRESH_KEY = "hasPlayedAsThresh";
	public string HAS_PLAYED_AS_NAUTILUS_KEY = "hasPlayedAsNautilus";
	public string HAS_PLAYED_AS_URF_KEY = "hasPlayedAsUrf";
	public string UPGRADE_ONE_KEY = "upgradeOne";
	public string UPGRADE_TWO_KEY = "upgradeTwo";
	public string HAS_PURCHASED_UPGRADE_KEY = "hasPurchasedUpgrade";
	public string HAS_SHOWN_RESULTS_SCREEN_CALLOUT_KEY = "hasShownResultsScreenCallout";

	//	Leaderboards (0-based)
	public int INFINITE_MODE_LEADERBOARD_INDEX = 0;

	//	Lanes and layers
	public int NUM_LANES = 5;
	/// <summary>
	/// 1 &lt;&lt; 8 is 256, a mask with only bit 8 set, so a query given this mask matches layer 8
	/// alone; the int becomes a LayerMask through Unity's implicit conversion. BossInfo's
	/// startIndices array holds 5 entries, the same as NUM_LANES just above.
	/// </summary>
	public LayerMask GRABBABLE_LAYER = 1 << 8;

	//	Lives
	public int STARTING_LIVES = 3;
	/// <summary>
	/// Starting at 3 lives, two extra lives reach this cap of 5.
	/// </summary>
	public int MAX_LIVES = 5;
	/// <summary>
	/// If each 50 poros earns one life, 100 poros take a player from the starting 3 to the cap.
	/// </summary>
	public int POROS_FOR_EXTRA_LIFE = 50;

	//	Powerups
	public int NUM_ROW_CLEARS_FOR_POWERUP = 3;

	//	Upgrade bonuses (percent, shown in the item descriptions)
	public int BOOTS_OF_MOBILITY_BONUS = 25;
	/// <summary>
	/// Whole percents: 50 stands for 50 percent, not 0.5.
	/// </summary>
	public int RUNE_OF_TENACITY_BONUS = 50;
	public int NEEDLESSLY_LONG_REACH_BONUS = 25;

	//	Prices (gold), in the order of Enums.PlayableChampions and Enums.UpgradeNames (0: free)
	public int[] CHAMPION_PRICES = new int[] { 0, 1500, 2000, 2500, 1000, 3000, 2500, 3500, 3000, 4000, 5000 };
	/// <summary>
	/// Six prices, the first of them 0. CHAMPION_PRICES above holds eleven, and ChampionManager
	/// uses that length to size both its SavedFlags, so a new champion needs a new price entry.
	/// </summary>
	public int[] UPGRADE_PRICES = new int[] { 0, 500, 750, 1000, 1500, 1250 };

	//	The player: speed up and down (units per second) and the hit box that bumps poros
	public float PLAYER_MOVEMENT_SPEED = 1.5f;
	/// <summary>
	/// A centre of 0.05 with a size of 0.1 puts the box from x 0 to 0.1 and y -0.05 to 0.05, so it
	/// reaches only forward of its origin; depth 1 spans z -0.5 to 0.5.
	/// </summary>
	public Vector3 PORO_HIT_BOX_CENTER = new Vector3(0.05f, 0f, 0f);
	public Vector3 PORO_HIT_BOX_SIZE = new Vector3(0.1f, 0.1f, 1f);

	//	Background chunks (units wide; they loop once this far behind the camera)
	public float BACKGROUND_CHUNK_WIDTH = 3f;

	//	Gold for poros (must not be 0: 0 means "not set yet")
	public int SLOW_GOLD = 1;
	public int MEDIUM_GOLD = 2;
	public int FAST_GOLD = 3;
	public int STATIC_GOLD = 1;
	/// <summary>
	/// Graffiti and minion poros pay twice the plain ones at each speed: 2, 4 and 6 against 1, 2
	/// and 3.
	/// </summary>
	public int SLOW_GRAFFITI_GOLD = 2;
	public int MEDIUM_GRAFFITI_GOLD = 4;
	public int FAST_GRAFFITI_GOLD = 6;
	public int SLOW_MINION_GOLD = 2;
	public int MEDIUM_MINION_GOLD = 4;
	public int FAST_MINION_GOLD = 6;
	public int ARMORED_GOLD = 5;
	public int FIRE_GOLD = 5;
	public int MAGE_GOLD = 5;
	public int GHOST_GOLD = 5;
	public int PIRATE_GOLD = 5;
	public int TRAP_GOLD = 5;
	public int POISON_GOLD = 5;
	/// <summary>
	/// War mage, fat and angel poros pay 10 each, twice the 5 of the special kinds above.
	/// </summary>
	public int WAR_MAGE_GOLD = 10;
	public int FAT_GOLD = 10;
	public int ANGEL_GOLD = 10;

	//	Gold for pickups
	public int PIRATE_COIN_GOLD = 1;
	public int EXTRA_LIFE_PICKUP_GOLD = 50;

	//	Gold for bosses, in the order they are met
	public int SINGED_GOLD = 100;
	/// <summary>
	/// Each boss pays 100 more than the one before it, from 100 for Singed to 1100 for Nashor, so
	/// beating all eleven pays 6600.
	/// </summary>
	public int JINX_GOLD = 200;
	public int LULU_GOLD = 300;
	public int LISSANDRA_GOLD = 400;
	public int VEIGAR_GOLD = 500;
	public int GANGPLANK_GOLD = 600;
	public int TWITCH_GOLD = 700;
	public int VELKOZ_GOLD = 800;
	public int ANNIE_GOLD = 900;
	public int KATARINA_GOLD = 1000;
	public int NASHOR_GOLD = 1100;

	//	Seconds a poro takes to cross the screen (3 units); must not be 0.
	//	Kept in step with the run animation fps in PoroRunFramerateBehavior (fps = 3.75 * time).
	public float FAST_TIME_ON_SCREEN = 3.1f;
	/// <summary>
	/// Speed in units per second is 3 divided by these times: FAST gives 3 / 3.1 ≈ 0.97 and SLOW
	/// gives 3 / 6 = 0.5. FAT at 2.45 is the shortest time and STATIC at 10 the longest. By the
	/// run-animation rule above, FAST runs at 3.75 × 3.1 = 11.625 fps.
	/// </summary>
	public float MEDIUM_TIME_ON_SCREEN = 4.5f;
	public float SLOW_TIME_ON_SCREEN = 6f;
	public float ARMORED_TIME_ON_SCREEN = 3.75f;
	public float FIRE_TIME_ON_SCREEN = 5.25f;
	public float MAGE_TIME_ON_SCREEN = 7.5f;
	public float WAR_MAGE_TIME_ON_SCREEN = 8f;
	public float PIRATE_TIME_ON_SCREEN = 3.425f;
	public float FAT_TIME_ON_SCREEN = 2.45f;
	public float GHOST_TIME_ON_SCREEN = 5f;
	public float TRAP_TIME_ON_SCREEN = 5f;
	public float POISON_TIME_ON_SCREEN = 5f;
	public float MINION_IN_PORO_SUIT_TIME_ON_SCREEN = 5f;
	public float STATIC_TIME_ON_SCREEN = 10f;

	//	Times (seconds) and speeds (units per second)
	public float TIME_BETWEEN_NEW_PORO_SPAWNS = 1.1f;
	public float TIME_TO_SHOOT_GRAB = 0.5f;
	/// <summary>
	/// A grab goes out in 0.5 s and comes back in 0.5 s, one second in all.
	/// </summary>
	public float TIME_TO_RETRACT_GRAB = 0.5f;
	public float TIME_TO_RETURN_TO_RIGHT = 0.5f;
	public float TIME_TO_WAIT_AFTER_BOUNCE = 0.5f;
	public float RETURN_TIME_ADJUSTMENT = 0.1f;
	/// <summary>
	/// The cap is five times the 0.1 step.
	/// </summary>
	public float MAX_RETURN_TIME_ADJUSTMENT = 0.5f;
	public float GAME_OVER_SPEED = 3f;

	//	Music and stingers
	public string GAME_MUSIC = "game";
	/// <summary>
	/// GAME_MUSIC just above is what PlayGameMusic compares with the current track. It starts the
	/// music only when restart is asked for, when another track is current, or when this one is no
	/// longer playing.
	/// </summary>
	public string BOSS_OPENING_MUSIC = "boss_opening";
	public string BOSS_THEME_MUSIC = "boss_theme";
	/// <summary>
	/// PlayMusic keeps its clip in musicList and PlaySound keeps its clip in soundList, so the same
	/// text can name one clip of each kind.
	/// </summary>
	public string GAME_OVER_STINGER = "game_over_stinger";
	public string GAME_VICTORY_STINGER = "game_victory_stinger";
	public string BOSS_VICTORY_STINGER = "boss_victory_stinger";

	//	Menu sounds
	public string MENU_BUTTON_CLICK_SOUND = "menu_button_click";
	/// <summary>
	/// MENU_BUTTON_CLICK_SOUND above plays on each press of the pause popup's sound and music
	/// buttons. PlaySound drops it, as it drops any sound, while sounds are off.
	/// </summary>
	public string MENU_SWIPE_SOUND = "menu_swipe";
	public string SHOP_PURCHASE_SOUND = "shop_purchase";
	public string SHOP_CHAMPION_PURCHASE_SOUND = "shop_champion_purchase";
	public string CHAMPION_UNLOCK_SOUND = "champion_unlock";
	public string ACHIEVEMENT_COMPLETE_SOUND = "achievement_complete";
	public string TALLY_SOUND = "tally";

	//	Player sounds
	public string BLITZ_BUMP_SOUND = "blitz_bump";
	/// <summary>
	/// The names are the field names in lower case without the _SOUND ending. LoadClipForName makes
	/// and keeps a clip for any name it has not met, so a misspelt name still plays and raises no
	/// error.
	/// </summary>
	public string BLITZ_EXTRA_LIFE_SOUND = "blitz_extra_life";
	public string BLITZ_GRAB_SOUND = "blitz_grab";
	public string BLITZ_KILL_BOSS_SOUND = "blitz_kill_boss";
	public string BLITZ_LIFE_LOST_SOUND = "blitz_life_lost";
	public string BLITZ_OVERDRIVE_SOUND = "blitz_overdrive";
	public string BLITZ_POWERUP_CHEST_SOUND = "blitz_powerup_chest";
	public string BLITZ_POWERUP_SLOW_SOUND = "blitz_powerup_slow";
	public string BLITZ_PUNCH_BARRIER_SOUND = "blitz_punch_barrier";
	public string BLITZ_PUNCH_BOSS_SOUND = "blitz_punch_boss";
	public string BLITZ_RETRACT_SOUND = "blitz_retract";
	public string BLITZ_STUN_SOUND = "blitz_stun";
	public string THRESH_BUMP_SOUND = "thresh_bump";
	public string THRESH_FLAY_SOUND = "thresh_flay";
	public string THRESH_GRAB_SOUND = "thresh_grab";
	public string THRESH_HOOK_SOUND = "thresh_hook";
	public string THRESH_RETRACT_SOUND = "thresh_retract";
	public string THRESH_UPPERCUT_SOUND = "thresh_uppercut";
	public string NAUTILUS_BUMP_SOUND = "nautilus_bump";
	public string NAUTILUS_CAPTURE_SOUND = "nautilus_capture";
	public string NAUTILUS_GRAB_SOUND = "nautilus_grab";
	public string NAUTILUS_STUN_SOUND = "nautilus_stun";
	public string NAUTILUS_UPPERCUT_SOUND = "nautilus_uppercut";
	public string URF_CLAPPING_DEATH_SOUND = "urf_clapping_death";
	public string URF_FLIP_PORO_SOUND = "urf_flip_poro";
	public string URF_RESULTS_SCREEN_SOUND = "urf_results_screen";
	public string BRAUM_BUMP_SOUND = "braum_bump";
	public string BRAUM_INTRO_SOUND = "braum_intro";

	//	Poro and pickup sounds
	public string PORO_BUMP_SOUND = "poro_bump";
	public string PORO_FLAME_ON_SOUND = "poro_flame_on";
	/// <summary>
	/// Six happy variants, numbered 1 to 6 in their names; which one plays is chosen by the code
	/// that calls PlaySound.
	/// </summary>
	public string PORO_HAPPY_1_SOUND = "poro_happy_1";
	public string PORO_HAPPY_2_SOUND = "poro_happy_2";
	public string PORO_HAPPY_3_SOUND = "poro_happy_3";
	public string PORO_HAPPY_4_SOUND = "poro_happy_4";
	public string PORO_HAPPY_5_SOUND = "poro_happy_5";
	public string PORO_HAPPY_6_SOUND = "poro_happy_6";
	public string PORO_ICE_CLAW_HIT_SOUND = "poro_ice_claw_hit";
	public string PORO_POWERUP_SPAWN_SOUND = "poro_powerup_spawn";
	public string PORO_SHIELD_BREAK_SOUND = "poro_shield_break";
	public string PORO_SNAX_SOUND = "poro_snax";
	public string POISONED_PORO_SOUND = "poisoned_poro";
	public string FROZEN_SOUND = "frozen";
	public string ICE_BREAK_SMALL = "ice_break_small";
	public string ICE_BREAK_LARGE = "ice_break_large";
	public string CUPCAKE_RUN_SOUND = "cupcake_run";
	public string PIRATE_GOLD_PICKUP_SOUND = "pirate_gold_pickup";
	public string PIRATE_GOLD_SCATTER_SOUND = "pirate_gold_scatter";
	public string POWERUP_CHARGE_UP_SOUND = "powerup_charge_up";

	//	Boss sounds (all bosses)
	public string WARNING_RUMBLE_SOUND = "warning_rumble";
	/// <summary>
	/// These play for any boss, alongside each boss's own names below.
	/// </summary>
	public string BOSS_TITLE_CARD_EXIT = "boss_title_card_exit";
	public string BOSS_LANDS_SOUND = "boss_lands";
	public string BOSS_GETTING_UP_SOUND = "boss_getting_up";
	public string BOSS_SUMMONING_POROS_SOUND = "boss_summoning_poros";
	public string BOSS_DEATH_SCREAM_SOUND = "boss_death_scream";
	public string BOSS_DEATH_SCREAM_YOUNG_SOUND = "boss_death_scream_young";
	public string BOSS_DEFEAT_BACKGROUND_EFFECT_SOUND = "boss_defeat_background_effect";
	public string BOSS_DEFEAT_BACKGROUND_EFFECT_SHEEN_SOUND = "boss_defeat_background_effect_sheen";

	//	Singed sounds
	public string SINGED_INTRO_SOUND = "singed_intro";
	public string SINGED_DEATH_SOUND = "singed_death";
	public string SINGED_FLING_GRAB_PORO_SOUND = "singed_fling_grab_poro";
	public string SINGED_FLING_FLIP_PORO_SOUND = "singed_fling_flip_poro";
	public string SINGED_FLING_FIRST_BOUNCE_SOUND = "singed_fling_first_bounce";
	public string SINGED_FLING_SECOND_BOUNCE_SOUND = "singed_fling_second_bounce";
	public string SINGED_FLING_THIRD_BOUNCE_SOUND = "singed_fling_third_bounce";
	public string SINGED_POISON_TRAIL_SOUND = "singed_poison_trail";
	public string SINGED_SHIELD_CRACK_SOUND = "singed_shield_crack";
	public string SINGED_SHIELD_SHATTER_SOUND = "singed_shield_shatter";

	//	Jinx sounds
	public string JINX_TITLE_CARD_ENTRANCE = "jinx_title_card_entrance";
	public string JINX_ROCKET_INTRO_SOUND = "jinx_rocket_intro";
	public string JINX_CATCH_SOUND = "jinx_catch";
	public string JINX_STUN_GUN_CHARGE_SOUND = "jinx_stun_gun_charge";
	public string JINX_STUN_GUN_FIRE_SOUND = "jinx_stun_gun_fire";
	public string JINX_STUN_GUN_HIT_SOUND = "jinx_stun_gun_hit";
	public string JINX_TOSS_CHOMPER_SOUND = "jinx_toss_chomper";
	public string JINX_ZAP_SOUND = "jinx_zap";
	/// <summary>
	/// Grouping by boss is only for reading; lookups go by the string alone.
	/// </summary>
	public string CHOMPER_EXPLOSION_SOUND = "chomper_explosion";

	//	Lulu sounds
	public string LULU_TITLE_CARD_ENTRANCE_SOUND = "lulu_title_card_entrance";
	public string LULU_CAST_WHIMSY_SOUND = "lulu_cast_whimsy";
	public string LULU_LAUGH_SOUND = "lulu_laugh";
	public string LULU_TRANSMOGULATE_SOUND = "lulu_transmogulate";
	public string PIX_SLOWING_SOUND = "pix_slowing";

	//	Lissandra sounds
	public string LISSANDRA_CAST_ICE_CLAW_SOUND = "lissandra_cast_ice_claw";
	public string LISSANDRA_CAST_ICE_SHARD_SOUND = "lissandra_cast_ice_shard";
	public string LISSANDRA_CHARGE_ICE_SHARD_SOUND = "lissandra_charge_ice_shard";
	public string LISSANDRA_FREEZE_GROUND_SOUND = "lissandra_freeze_ground";
	public string LISSANDRA_FREEZE_SOUND = "lissandra_freeze";
	public string LISSANDRA_ICE_BREAK_SOUND = "lissandra_ice_break";
	public string LISSANDRA_SHATTER_SOUND = "lissandra_shatter";
	public string ICE_CLAW_MOVEMENT_SOUND = "ice_claw_movement";
	public string ICE_CLAW_HIT_PLAYER_SOUND = "ice_claw_hit_player";

	//	Veigar sounds
	public string VEIGAR_INTRO_SOUND = "veigar_intro";
	public string VEIGAR_DEATH_SOUND = "veigar_death";
	public string VEIGAR_CHANGE_PORO_TYPE_SOUND = "veigar_change_poro_type";
	public string VEIGAR_EVENT_HORIZON_SOUND = "veigar_event_horizon";
	public string VEIGAR_PRIMORDIAL_BURST_SOUND = "veigar_primordial_burst";

	//	Gangplank sounds
	public string GANGPLANK_TITLE_CARD_SOUND = "gangplank_title_card";
	public string GANGPLANK_DEATH_SOUND = "gangplank_death";
	public string GANGPLANK_CANNON_BARRAGE_SOUND = "gangplank_cannon_barrage";
	public string GANGPLANK_CANNON_BARRAGE_HIT_PLAYER_SOUND = "gangplank_cannon_barrage_hit_player";
	public string GANGPLANK_PARRLEY_CLICK_SOUND = "gangplank_parrley_click";
	public string GANGPLANK_PARRLEY_IMPACT_SOUND = "gangplank_parrley_impact";

	//	Twitch sounds
	public string TWITCH_INTRO_SOUND = "twitch_intro";
	public string TWITCH_DEATH_SOUND = "twitch_death";
	public string TWITCH_AMBUSH_SOUND = "twitch_ambush";
	public string TWITCH_MANHOLE_ATTACK_GRATE_SOUND = "twitch_manhole_attack_grate";
	public string TWITCH_MANHOLE_ATTACK_SHOT_SOUND = "twitch_manhole_attack_shot";
	public string TWITCH_VENOM_CASK_SOUND = "twitch_venom_cask";

	//	Vel'Koz sounds
	public string VELKOZ_INTRO_SOUND = "velkoz_intro";
	public string VELKOZ_DEATH_SOUND = "velkoz_death";
	public string VELKOZ_DISINTEGRATION_RAY_SOUND = "velkoz_disintegration_ray";
	public string VELKOZ_PLASMA_FISSION_SOUND = "velkoz_plasma_fission";
	public string VELKOZ_VOID_RIFT_SOUND = "velkoz_void_rift";

	//	Annie sounds
	public string ANNIE_TITLE_CARD_BURN_SOUND = "annie_title_card_burn";
	public string ANNIE_THIS_IS_FUN_SOUND = "annie_this_is_fun";
	public string ANNIE_TAKE_THAT_SOUND = "annie_take_that";
	public string ANNIE_YOU_SMELL_LIKE_BURNING_SOUND = "annie_you_smell_like_burning";
	public string ANNIE_BEATEN_BY_A_LITTLE_GIRL_SOUND = "annie_beaten_by_a_little_girl";
	public string ANNIE_TIBBERS_SOUND = "annie_tibbers";
	public string ANNIE_WARNING_SIREN_START_SOUND = "annie_warning_siren_start";
	/// <summary>
	/// Start and end are separate names. StopSound stops every playing entry that has the given
	/// name, so overlapping plays of one name end together.
	/// </summary>
	public string ANNIE_WARNING_SIREN_END_SOUND = "annie_warning_siren_end";
	public string ANNIE_PREPARES_TO_RUN_OFFSCREEN_SOUND = "annie_prepares_to_run_offscreen";
	public string ANNIE_CHARGES_ACROSS_SCREEN_SOUND = "annie_charges_across_screen";
	public string ANNIE_CRASHES_INTO_WALL_SOUND = "annie_crashes_into_wall";
	public string ANNIE_DISORIENTED = "annie_disoriented";

	//	Katarina sounds
	public string KATARINA_INTRO_SOUND = "katarina_intro";
	public string KATARINA_DEATH_SOUND = "katarina_death";
	public string KATARINA_DAGGER_TOSS_SOUND = "katarina_dagger_toss";
	public string KATARINA_DEATH_LOTUS_SOUND = "katarina_death_lotus";
	/// <summary>
	/// SoundIsPlaying also answers by name: it is true while any entry of that name is still
	/// listed, until its end time in real seconds passes.
	/// </summary>
	public string KATARINA_SHUNPO_SOUND = "katarina_shunpo";

	//	Baron Nashor sounds
	public string BARON_ACID_MELTING_TITLE_CARD_SOUND = "baron_acid_melting_title_card";
	public string BARON_ROAR_SOUND = "baron_roar";
	public string BARON_HURT_SOUND = "baron_hurt";
	public string BARON_DYING_SOUND = "baron_dying";
	public string BARON_SPIT_ACID_SOUND = "baron_spit_acid";
	public string BARON_EATING_CHAMPION_SOUND = "baron_eating_champion";
	public string BARON_EATING_PORO_SOUND = "baron_eating_poro";
	public string BARON_EATING_PORO_LONG_SOUND = "baron_eating_poro_long";
	public string BARON_EATING_PORO_LONG_BURP_SOUND = "baron_eating_poro_long_burp";
	/// <summary>
	/// Listed with Nashor's sounds though the name starts with minion; as elsewhere, only the
	/// string decides which clip is used.
	/// </summary>
	public string MINION_HITTING_BARON_SOUND = "minion_hitting_baron";
}
