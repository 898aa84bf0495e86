using UnityEngine;

public class LocalTimeScale : MonoBehaviour
{
}
