/*
 * Moves a punched Jinx body. Its x advances at a speed that holds and then eases to zero, its y
 * follows verticalMovementCurve over normalized time, and landing or getting-up sounds play at
 * fixed points of that time. Time advances only while JinxAnimationController is not paused.
 */
using UnityEngine;

public class JinxPunchedBodyMovementBehavior : MonoBehaviour {

	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;
	public float timeToReachZeroSpeed;
	private Transform myTransform;
	private float currentTime;
	private float originalYRelativeToCamera;
	private bool firstBounce, secondBounce, thirdBounce, fourthBounce;
	private float realTime;
	private float actualSpeed;

    void Awake()
    {
        myTransform = transform;
    }

	void OnEnable()
	{
		firstBounce = secondBounce = thirdBounce = fourthBounce = false;
		currentTime = 0;
		// The base height is taken once on enable, and the curve offset is added to it on every
		// tick.
		originalYRelativeToCamera = myTransform.position.y;

		realTime = 0;
		actualSpeed = speed;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if(!JinxAnimationController.instance.isPaused)
		{
			currentTime += Time.deltaTime;	
			
			realTime += Time.deltaTime;
			if(realTime >= verticalMovementDuration)
			{
				// Mathf.Lerp clamps its fraction, so speed holds until verticalMovementDuration +
				// timeToReachZeroSpeed and reaches 0 at verticalMovementDuration + 2 ×
				// timeToReachZeroSpeed. With values 1 and 0.5, that is full speed until 1.5
				// seconds and zero from 2 seconds.
				actualSpeed = Mathf.Lerp(speed, 0, (realTime - verticalMovementDuration - timeToReachZeroSpeed) / timeToReachZeroSpeed);
			}
			float finalPositionX = myTransform.position.x + actualSpeed * Time.deltaTime;
			float elapsedAmount = currentTime / verticalMovementDuration;

            // Each sound plays once per enable, at 70%, 100%, 125% and 140% of the duration. The
            // first is a getting-up sound if the boss still has health, otherwise another landing
            // sound.
            if (elapsedAmount >= 0.7f && !firstBounce)
            {
                firstBounce = true;
                if (BossManager.instance.currentManager.currentHealth > 0)
                {
                    BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND);
                }
                else
                {
                    BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
                }
            }

            if (elapsedAmount >= 1f && !secondBounce)
            {
				secondBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }

            if (elapsedAmount >= 1.25f && !thirdBounce)
            {
				thirdBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }

            if (elapsedAmount >= 1.4f && !fourthBounce)
            {
				fourthBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }

			float originalYPosition = originalYRelativeToCamera;
			// elapsedAmount goes past 1, so the curve is also read beyond its first unit of time.
			float yOffset = verticalMovementCurve.Evaluate(elapsedAmount);
			float finalPositionY = originalYPosition + yOffset;
			myTransform.position = new Vector3(finalPositionX, finalPositionY, myTransform.position.z);
		}
	}
}
