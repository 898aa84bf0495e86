using UnityEngine;

public class UnspawnAfterAnimationCompleteBehavior : MonoBehaviour
{
}
