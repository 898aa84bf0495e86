/*
 * Shows or hides a barrier made of two child meshes, "front" and "back", through isActive, with
 * ActivateSelf as the public setter; Awake must find both meshes before either is used.
 */
using UnityEngine;

public class BarrieredPoroBehavior : MonoBehaviour {

	private bool _isActive;
	
	public int mageID;
	
	// cache component references
	private Transform myTransform;
	private MeshRenderer frontMesh;
	private MeshRenderer backMesh;
	
	public bool isActive {
		get { return _isActive; }
		private set {
			_isActive = value;
			frontMesh.enabled = backMesh.enabled = value;
		}
	}
	
	void Awake() {
		
		// cache component references
		myTransform = transform;
		frontMesh = myTransform.Find("front").GetComponent<MeshRenderer>();
		backMesh = myTransform.Find("back").GetComponent<MeshRenderer>();
		
	}
	
	public void ActivateSelf(bool value) {
		isActive = value;
	}
	
}
