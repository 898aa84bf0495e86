using UnityEngine;

public class StunnedBehavior : MonoBehaviour
{
}
