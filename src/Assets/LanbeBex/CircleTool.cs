using UnityEngine;

public class CircleTool : MonoBehaviour
{
}
