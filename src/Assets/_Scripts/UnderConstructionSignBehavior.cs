using UnityEngine;

public class UnderConstructionSignBehavior : MonoBehaviour
{
}
