using UnityEngine;

public class BreakOutOfNasherBehavior : MonoBehaviour
{
}
