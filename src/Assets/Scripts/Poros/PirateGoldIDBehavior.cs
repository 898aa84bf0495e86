/*
 * Holds the ID of the pirate poro that scattered this coin.
 */
using UnityEngine;

public class PirateGoldIDBehavior : MonoBehaviour
{
    public int pirateID;
}
