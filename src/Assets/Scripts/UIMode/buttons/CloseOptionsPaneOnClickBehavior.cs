using UnityEngine;

public class CloseOptionsPaneOnClickBehavior : MonoBehaviour {
	
	
	
}
