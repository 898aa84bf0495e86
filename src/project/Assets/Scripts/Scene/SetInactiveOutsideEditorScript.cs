using UnityEngine;

public class SetInactiveOutsideEditorScript : MonoBehaviour
{
	private void Awake () 
	{
		#if !UNITY_EDITOR && !WEB_BUILD
		
		gameObject.SetActive(false);
		
		#endif
	}
}
