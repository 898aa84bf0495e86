using UnityEngine;

public class BossPunchCoinMagnetManagerBehavior : MonoBehaviour
{
}
