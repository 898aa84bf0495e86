using UnityEngine;

public class ExtraLifeMovementBehavior : MonoBehaviour
{
}
