/*
 * Gives every enabled poro a sequential ID from one counter shared by all instances, holds its
 * type, and computes how much gold it is worth. SetScoreAndGoldValues maps the type to a base
 * amount from Constants. For a Pirate it adds the coins not yet scattered. It then passes the
 * amount to UpgradeManager for the final figure. FindPoroWithID turns an ID back into a
 * GameObject. Other behaviours here store these IDs, such as pirate coins, mage beams and
 * barriers.
 */
using UnityEngine;

public class IAmPoroBehavior : MonoBehaviour
{
    public int myOwnSpecialID;
    public bool hasBeenBarriered;

    /// <summary>
    /// Only OnEnable touches this counter, and this class never resets it, so IDs keep increasing
    /// for as long as the game runs.
    /// </summary>
    private static int idCount = 0;

    private int _scoreValue;
    private int _goldValue;
    private Enums.SpecialPoroType _poroType;
    private Transform myTransform;

    public int scoreValue {
        get { return _scoreValue; }
        set { _scoreValue = value; }
    }

    public int goldValue {
        get { return _goldValue; }
        set { _goldValue = value; }
    }

    public Enums.SpecialPoroType poroType {
        get { return _poroType; }
        set { _poroType = value; }
    }

    private void OnEnable() {
        // A pooled object that is re-enabled gets a new ID rather than its old one. IDs stored
        // elsewhere during its previous life will no longer match it.
        myOwnSpecialID = idCount;
        idCount++;

        hasBeenBarriered = false;
        // The transform is cached for the child lookup in SetScoreAndGoldValues.
        myTransform = transform;
    }

    public void SetScoreAndGoldValues(bool wasGrabbed = false){
        Enums.SpecialPoroType truePoroType = poroType;
        var poroTypeStr = truePoroType.ToString();

        // A Minion type whose name lacks InAPoroSuit, on an object with no child named
        // minion(Clone), is priced as the enum value nine positions earlier. The result therefore
        // depends on the order in which the enum is declared.
        if (poroTypeStr.Contains("Minion") && !poroTypeStr.Contains("InAPoroSuit") && myTransform.Find("minion(Clone)") == null){
            truePoroType -= 9;
        }
            
        // A type that matches no case leaves _goldValue at whatever it held before, and that value
        // still goes through DetermineFinalGold.
        switch (truePoroType) {
            case Enums.SpecialPoroType.White:
                _goldValue = Constants.instance.FAST_GOLD;
                break;
            case Enums.SpecialPoroType.Tan:
                _goldValue = Constants.instance.MEDIUM_GOLD;
                break;
            case Enums.SpecialPoroType.Brown:
                _goldValue = Constants.instance.SLOW_GOLD;
                break;
            case Enums.SpecialPoroType.Static:
                _goldValue = Constants.instance.STATIC_GOLD;
                break;
            case Enums.SpecialPoroType.WhiteGraffiti:
                _goldValue = Constants.instance.FAST_GRAFFITI_GOLD;
                break;
            case Enums.SpecialPoroType.TanGraffiti:
                _goldValue = Constants.instance.MEDIUM_GRAFFITI_GOLD;
                break;
            case Enums.SpecialPoroType.BrownGraffiti:
                _goldValue = Constants.instance.SLOW_GRAFFITI_GOLD;
                break;
            case Enums.SpecialPoroType.Armor:
                _goldValue = Constants.instance.ARMORED_GOLD;
                break;
            case Enums.SpecialPoroType.Fire:
                _goldValue = Constants.instance.FIRE_GOLD;
                break;
            case Enums.SpecialPoroType.Mage:
                _goldValue = Constants.instance.MAGE_GOLD;
                break;
            case Enums.SpecialPoroType.WhiteMinion:
                _goldValue = Constants.instance.FAST_MINION_GOLD;
                break;
            case Enums.SpecialPoroType.TanMinion:
                _goldValue = Constants.instance.MEDIUM_MINION_GOLD;
                break;
            case Enums.SpecialPoroType.BrownMinion:
                _goldValue = Constants.instance.SLOW_MINION_GOLD;
                break;
            case Enums.SpecialPoroType.Ghost:
                _goldValue = Constants.instance.GHOST_GOLD;
                break;
            case Enums.SpecialPoroType.Pirate:
                PiratePoroBehavior pirateBehavior = GetComponent<PiratePoroBehavior>();
                // Requires a PiratePoroBehavior on the same object. For example, with PIRATE_GOLD
                // 10, PIRATE_COIN_GOLD 2, 6 total coins and 4 already spawned, the gold is 10 + (6
                // - 4) * 2 = 14.
                _goldValue = Constants.instance.PIRATE_GOLD + ((pirateBehavior.totalCoins - pirateBehavior.totalCoinsSpawned) * Constants.instance.PIRATE_COIN_GOLD);
                break;
            case Enums.SpecialPoroType.WarMage:
                _goldValue = Constants.instance.WAR_MAGE_GOLD;
                break;
            case Enums.SpecialPoroType.Trap:
                _goldValue = Constants.instance.TRAP_GOLD;
                break;
            case Enums.SpecialPoroType.Fat:
                _goldValue = Constants.instance.FAT_GOLD;
                break;
            case Enums.SpecialPoroType.Poison:
                _goldValue = Constants.instance.POISON_GOLD;
                break;
            case Enums.SpecialPoroType.Angel:
                _goldValue = Constants.instance.ANGEL_GOLD;
                break;
        }

        _goldValue = UpgradeManager.instance.DetermineFinalGold(_goldValue, wasGrabbed);
    }

    /// <summary>
    /// Scans every tagged object on each call and returns the first one with a matching ID. It
    /// returns null when nothing matches; objects without IAmPoroBehavior are skipped.
    /// FindGameObjectsWithTag only returns active objects, so disabled pooled poros are never
    /// found.
    /// </summary>
    public static GameObject FindPoroWithID(int ID) {
        GameObject[] poros = GameObject.FindGameObjectsWithTag("poro");
        IAmPoroBehavior helper;

        for (int i = 0; i < poros.Length; i++) {
            helper = poros[i].GetComponent<IAmPoroBehavior>();
            if (helper != null && helper.myOwnSpecialID == ID) {
                return poros[i];
            }
        }

        return null;
    }
}
