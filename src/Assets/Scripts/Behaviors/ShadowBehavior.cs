using UnityEngine;

public class ShadowBehavior : MonoBehaviour
{
}
