using UnityEngine;

public class PixelPerfect : MonoBehaviour
{
}
