using UnityEngine;

// This is specificly new behavior made for tutorial and watch stages.  The reason why is because(in these stages) urf and the label for the team are on certain 
// contraints, where if you offset them horizontally, it fucks that stuff up.  so this behavior is such that it repositions a gameobject for your behaind the camera (prob urf)
// when that object goes off screen via object.onbecamenisible(). Hopefully it doesn't fuck up the actual stage version(stage1part 2).
public class SetPieceLoopingBehavior : MonoBehaviour 
{
	public Transform _objectToOffsetFrom;
	public float _amountToOffsetFromObject;
	Transform _myTransform;
	
	void Awake () 
	{
		_myTransform = transform;
	}
	void OnBecameInvisible()
	{
		if (_objectToOffsetFrom != null && _myTransform!= null)
		{
			// Only objects left of their parent's origin are moved. The new x combines two
			// localPosition values, so it places the object correctly only when both share a
			// parent.
			if (_myTransform.localPosition.x < 0)
				_myTransform.localPosition = new Vector3 (_objectToOffsetFrom.localPosition.x + _amountToOffsetFromObject, _myTransform.localPosition.y, _myTransform.localPosition.z);
		}
	}
}
