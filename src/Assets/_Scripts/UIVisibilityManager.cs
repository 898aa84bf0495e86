using UnityEngine;

public class UIVisibilityManager : MonoBehaviour
{
}
