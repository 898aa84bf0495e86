/*
 * Counts consecutive powerup pickups and the gold gained during the chain, and shows them through
 * two labels. IncreaseCombo bumps the count and restarts the combo label. ResetCombo fades that
 * label, shows the point total when the chain was long enough, and zeroes the counters.
 * accumulatedScore is public and is only cleared here.
 */
using UnityEngine;

public class PowerupComboManager : MonoBehaviour
{
	private static PowerupComboManager mInstance = null;
	public static PowerupComboManager instance
	{
		get
		{
			return mInstance;
		}
	}
	
	public int currentCombo = 0;

	public float timeToEndCombo = 2.0f;
	public int accumulatedScore = 0;
	public int accumulatedGold = 0;
	
	private PowerupComboScaleAndFadeBehavior comboScale;
	private PowerupComboPointsScaleAndFadeBehavior scoreScale;

	void Awake()
	{
		mInstance = this;
		comboScale = transform.FindChild("multiplier").GetComponent<PowerupComboScaleAndFadeBehavior>();
		scoreScale = transform.FindChild("bonus points").GetComponent<PowerupComboPointsScaleAndFadeBehavior>();
	}
	
	void OnEnable ()
	{
		ResetCombo(false);
	}
	
	//	Pass in whether to show small combo animation (without particles)
	public void IncreaseCombo(int gold, bool showMultiplier = true)
	{
		++currentCombo;
		
		accumulatedGold += gold;
		
		if(currentCombo > 0 && showMultiplier)
		{
			// Turning it off and on reruns the label's OnEnable, so it restarts on each pickup.
			comboScale.enabled = false;
			comboScale.enabled = true;
		}
	}
	
	public void ResetCombo(bool hit, bool showForSingle = false)
	{
		//	Combo is arleady recorded
		if(currentCombo >= 1 && !showForSingle) 
		{
			//	Logic to force chained multipliers to appropriately update
			if(!comboScale.enabled) 
			{
				comboScale.enabled = false;
				comboScale.enabled = true;
			}
			
			comboScale.isReadyToFade = true;
			
			if(hit) comboScale.SetTextRed();
		}
		
		int totalScore = accumulatedScore;
		int totalGold = accumulatedGold;
		accumulatedGold = 0;
		
		if(totalScore > 0)
		{
			// Points show for chains of two or more, or for a single pickup when showForSingle is
			// set. Gold appears only alongside a positive score, and it is cleared either way.
			if(currentCombo > 1 || showForSingle)
			{
				scoreScale.setText(totalScore, totalGold);
				scoreScale.enabled = false;
				scoreScale.enabled = true;
			}
		}
		
		currentCombo = 0;
		accumulatedScore = 0;
	}
}
