using UnityEngine;

public class AdjustZPositionBasedOnYPosition : MonoBehaviour
{
}
