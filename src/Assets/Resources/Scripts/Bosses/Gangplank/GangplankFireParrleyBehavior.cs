/*
 * Plays the fire animation and disables itself at once; that disable sets
 * GangplankParrleyBehavior's shot flag again, so its loop can track the player for the next shot.
 */
using UnityEngine;

public class GangplankFireParrleyBehavior : MonoBehaviour {

	private float currentTime;

    private GangplankParrleyBehavior shooting;

    void Awake()
    {
        shooting = GetComponent<GangplankParrleyBehavior>();
    }

	void OnEnable()
	{
		GangplankAnimationController.instance.PlayFireParrleyAnimation();
		enabled = false;
	}


	void OnDisable()
	{
		shooting.ableToPerformShot = true;
	}
}
