/*
 * Keeps a singleton reference and stores how far the screen's width-to-height ratio exceeds 1.5,
 * computed in Awake and again by the WaitForIOSScreenInit coroutine half a second after it is
 * started.
 */
using UnityEngine;
using System.Collections;

public class GameScreenCameraAspectRatioBehavior : MonoBehaviour {

    // singleton
    private static GameScreenCameraAspectRatioBehavior mInstance;
    public static GameScreenCameraAspectRatioBehavior instance
    {
        get { return mInstance; }
    }

    private float _distanceToAdd;
    public float distanceToAdd
    {
        get { return _distanceToAdd; }
    }

    void Awake()
    {
        mInstance = this;
        CalcDistanceToAdd();
    }

    IEnumerator WaitForIOSScreenInit()
    {
        yield return new WaitForSeconds(0.5f);
        CalcDistanceToAdd();
    }

	private void CalcDistanceToAdd()
    {
		float aspect = (float)Screen.width / (float)Screen.height;
        // E.g. 1920x1080 gives 1.778 - 1.5 = 0.278 and 1024x768 gives 1.333 - 1.5 = -0.167; the
        // float casts avoid integer division.
        _distanceToAdd = aspect - 1.5f;
		Debug.Log("Setting DistanceToAdd = " + _distanceToAdd + " for aspect = " + aspect + " and screen size: " + Screen.width + "x" + Screen.height);
    }
}
