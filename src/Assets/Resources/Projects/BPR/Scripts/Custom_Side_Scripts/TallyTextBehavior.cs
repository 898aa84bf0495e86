using UnityEngine;

public class TallyTextBehavior : MonoBehaviour
{
}
