using UnityEngine;

public class AngelPoroMovementBehavior : MonoBehaviour
{
}
