using UnityEngine;

/// <summary>
/// Wraps one shield phase. The first update lights the shield and starts AnnieChargingBehavior. The
/// update after that component sets isReadyToEnd asks for the next boss action.
/// </summary>
public class AnnieMoltenShieldChargeBehavior : MonoBehaviour {
	public bool isReadyToEnd;		/// Whether or not the phase is finished and a new one can be selected.
	
	private AnnieMoltenShieldBehavior shield;		/// A reference to my AnnieMoltenShield behavior.
	private AnnieChargingBehavior charge;			/// A reference to my AnnieCharging behavior.
	private bool isStarted;							/// Whether or not the phase is between its two parts.
	
	/// <summary>
	/// Initializes references.
	/// </summary>
	private void Awake() {
		shield = GetComponent<AnnieMoltenShieldBehavior>();
		charge = GetComponent<AnnieChargingBehavior>();
	}
	
	/// <summary>
	/// Initializes and prepares default values.
	/// </summary>
	private void OnEnable() {
		// Charging is stopped so that enabling it on the first update runs its OnEnable, resetting
		// the charge count.
		charge.enabled = false;
		isStarted = false;
		isReadyToEnd = false;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	/// <summary>
	/// Handles resetting the object after it is moved away from the active list.
	/// </summary>
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		if (charge != null) {
			charge.enabled = false;
		}
		isReadyToEnd = false;
	}
	
	/// <summary>
	/// Called every soft update.
	/// </summary>
	/// <param name="dispatcher">A reference to the object that initiated this update, if any.</param>
	private void SoftUpdate(GameObject dispatcher) {
		if (!isStarted) {
			if (!shield.isOn) {
				shield.isOn = true;
			}
			isStarted = true;
			charge.enabled = true;
		}
		else if (isReadyToEnd) {
			// Disabling afterwards clears isReadyToEnd and stops charging through OnDisable.
			AnnieBossManager.instance.SetNewAction();
			enabled = false;
		}
	}
}
