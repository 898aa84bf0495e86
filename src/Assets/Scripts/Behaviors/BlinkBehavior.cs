using UnityEngine;

public class BlinkBehavior : MonoBehaviour
{
}
