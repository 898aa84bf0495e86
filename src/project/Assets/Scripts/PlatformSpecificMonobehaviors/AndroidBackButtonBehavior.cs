using UnityEngine;
#if UNITY_ANDROID

public class AndroidBackButtonBehavior : MonoBehaviour 
{
}

#endif
