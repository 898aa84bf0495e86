/*
 * Shows and clears a score multiplier. Each reset fades the multiplier label, shows a bonus-points
 * label, zeroes the multiplier and accumulated score, and restarts a countdown that SoftUpdate
 * runs down in the soft-pause loop. When the countdown expires a reset runs and rearms it, so
 * resets repeat every timeToResetMultiplier seconds.
 */
using UnityEngine;

public class MultiplierManager : MonoBehaviour
{
	private static MultiplierManager mInstance = null;
	public static MultiplierManager instance
	{
		get
		{
			return mInstance;
		}
	}
	
	public int currentMultiplier = 0;

	public float timeToResetMultiplier = 4.0f;
	public int accumulatedScore = 0;
	
	private float currentTime = 0.0f;
	
	private MultiplierScaleAndFadeBehavior multiplierScale;
	private MultiplierBonusPointsScaleAndFadeBehavior bonusScale;

	void Awake()
	{
		mInstance = this;
		multiplierScale = transform.FindChild("multiplier").GetComponent<MultiplierScaleAndFadeBehavior>();
		bonusScale = transform.FindChild("bonus points").GetComponent<MultiplierBonusPointsScaleAndFadeBehavior>();
	}
	
	void OnEnable ()
	{
		ResetMultiplier(false);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher)
	{
		if(currentTime > 0.0f)
		{
			currentTime -= Time.deltaTime;
			if(currentTime <= 0.0f) ResetMultiplier(false);
		}
	}

	public void IncreaseMultiplier(int score)
	{
	}
	
	//	Used by non-multiplier-increasing powerups 
	public void ResetMultiplier(bool hit)
	{
		if(currentMultiplier >= 2)
		{
			//	Logic to force chained multipliers to appropriately update
			if(!multiplierScale.enabled) 
			{
				// A hidden label is enabled so it plays; a label already showing keeps running and
				// is only marked to fade.
				multiplierScale.enabled = false;
				multiplierScale.enabled = true;
			}

			multiplierScale.isReadyToFade = true;
			
			if(hit) multiplierScale.SetTextRed();
		}
		
		// For example, 50 accumulated at multiplier 3 shows 150. Nothing shows at multiplier 0 or
		// 1.
		int totalScore = accumulatedScore * currentMultiplier;
		if(totalScore > 0 && currentMultiplier > 1)
		{
			bonusScale.setText(totalScore);
			// Turning it off and on reruns OnEnable, so the bonus label restarts even if it is
			// still showing.
			bonusScale.enabled = false;
			bonusScale.enabled = true;
		}

		currentMultiplier = 0;
		currentTime = timeToResetMultiplier;
		accumulatedScore = 0;
	}
}
