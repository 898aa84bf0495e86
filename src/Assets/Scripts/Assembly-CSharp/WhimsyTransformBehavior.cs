using UnityEngine;

public class WhimsyTransformBehavior : MonoBehaviour
{
}
