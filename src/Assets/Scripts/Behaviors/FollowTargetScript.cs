using UnityEngine;

public class FollowTargetScript : MonoBehaviour
{
}
