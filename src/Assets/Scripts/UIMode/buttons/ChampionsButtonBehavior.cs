using UnityEngine;

public class ChampionsButtonBehavior : MonoBehaviour {
	
	

}
