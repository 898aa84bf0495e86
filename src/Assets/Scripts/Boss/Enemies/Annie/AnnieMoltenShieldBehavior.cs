using UnityEngine;

public class AnnieMoltenShieldBehavior : MonoBehaviour {
	public float timeToStayOn;			/// How long the shield will stay on.
	public float timeToStayOff;			/// How long the shield will stay off.
	private bool _isOn;
	public bool startsOn;				/// Whether or not the shield should start on or not.
	
	private Transform myTransform;		/// A reference to my Transform.
	private MeshRenderer flames;		/// A reference to my MeshRenderer for my flames.
	
	/// <summary>
	/// Check if flames are on.
	/// </summary>
	public bool isOn {
		get {
			return this._isOn;
		}
		set {
			this._isOn = value;
			
			if (value) {
				flames.enabled = true;
			}
			else {
				flames.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Initializes references.
	/// </summary>
	private void Awake() {
		myTransform = transform;
		// Requires a descendant named "molten shield" carrying a MeshRenderer.
		Transform flamesTransform = myTransform.FindChildRecursive("molten shield");
		flames = flamesTransform.GetComponent<MeshRenderer>();
	}
	
	/// <summary>
	/// Initializes and prepares default values.
	/// </summary>
	private void OnEnable() {
		isOn = true;
		// Setting enabled to false here calls OnDisable straight away, which sets isOn back to
		// false.
		enabled = false;
	}
	
	/// <summary>
	/// Handles resetting the object after it is moved away from the active list.
	/// </summary>
	private void OnDisable() {
		isOn = false;
	}
}
