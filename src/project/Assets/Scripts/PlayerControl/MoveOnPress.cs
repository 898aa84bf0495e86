using UnityEngine;

public class MoveOnPress : MonoBehaviour
{
	public float deadzone = 0.01f;
	public float offset = 0.01f;
	
	private Transform playerTransform;
	
	private Camera uiCamera;
	
	private PlayerMovementBehavior movement;
	
	private void Awake () 
	{
		uiCamera = GameObject.Find("UI Root").transform.Find("Camera").GetComponent<Camera>();
	}
	
	private void Init () 
	{
		playerTransform = ChampionManager.instance.playerTransform;
		movement = playerTransform.GetComponent<PlayerMovementBehavior>();
		movement.enabled = true;
	}
	
	private void OnEnable () 
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable () 
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate (GameObject dispatcher) 
	{
		if (movement == null) 
		{
			Init();
		}
		
		#if UNITY_IPHONE || UNITY_ANDROID || WEB_BUILD || UNITY_EDITOR
		if (ControlsManager.PlayerCanMove(true) && ControlsManager.canControl && !movement.movedThisFrame) 
		{
			HandleInput();
		}
		#endif
	}
	
	private void HandleInput () 
	{
		if (Input.GetMouseButton(0)) 
		{
			Ray clickRay = uiCamera.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit res;
			if (Physics.Raycast(clickRay, out res)) 
			{
				if (res.collider.name == gameObject.name) 
				{
					float yPos = clickRay.origin.y + offset;
					
					if (yPos - playerTransform.position.y > deadzone) 
					{
						movement.MoveUp(1);
					}
					else if (yPos - playerTransform.position.y < -deadzone) 
					{
						movement.MoveDown(1);
					}
				}
			}
		}
	}
}
