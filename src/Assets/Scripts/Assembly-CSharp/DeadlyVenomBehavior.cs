using UnityEngine;

public class DeadlyVenomBehavior : MonoBehaviour
{
}
