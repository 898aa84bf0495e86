using UnityEngine;

public class BonusTextEffectBehavior : MonoBehaviour
{
}
