using UnityEngine;

public class UnspawnAfterTimeBehavior : MonoBehaviour
{
}
