using UnityEngine;

public class AnimationManager : MonoBehaviour
{
}
