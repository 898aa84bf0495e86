using UnityEngine;

public class ArcMovementOffScreenBehavior : MonoBehaviour
{
}
