/*
 * Keeps Annie at an X offset from the player that shrinks as poros are grabbed. The destination
 * moves linearly from the far position (player X plus initialPosition) to the close position
 * (player X plus 1.25) by the fraction numPorosGrabbed / numPorosToGrabbableRange. Grabs raise the
 * count, decrements lower it, and SoftUpdate walks her toward the destination at a speed chosen by
 * direction.
 */
using UnityEngine;

public class AnnieMoveTowardsPlayerBehavior : MonoBehaviour {
	
	public int numPorosToGrabbableRange;
	
	public float towardsSpeed;
	public float moltenShieldSpeed;
	public float awaySpeed;
	
	public bool shouldMoveBackOverTime;
	public float timeToDecrementPoro;
	
	public bool isMovingFromMoltenShield;
	
	public bool isMoving;
	
	private Transform myTransform;
	private Transform playerTransform;
	
	private int numPorosGrabbed;
	
	private float initialPosition;
	
	private float currentTime;
	
	private bool movingBackDueToDecrement;
	
	private void Awake() {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		
		ResetNumPorosGrabbed();
	}
	
	public void ResetNumPorosGrabbed() {
		numPorosGrabbed = 0;
		movingBackDueToDecrement = false;
	}
	
	public void GrabPoro() {
		currentTime = 0f;
		
		// Capped at the range, or one less while Tibbers is grown, so she cannot reach the close
		// position then.
		numPorosGrabbed = Mathf.Min(numPorosGrabbed + 1, numPorosToGrabbableRange - (TibbersAnimationController.instance.isGrown ? 1 : 0));
	}
	
	public void DecrementPoro() {
		currentTime = 0f;
		movingBackDueToDecrement = true;
		
		numPorosGrabbed = Mathf.Max(numPorosGrabbed - 1, 0);
	}
	
	public void ResetPosition() {
		SetPosition(0f);
	}
	
	public void SetPosition(float position) {
		initialPosition = position;
	}
	
	private void OnEnable() {
		// Zero means unset, so after ResetPosition the next enable recomputes the offset from the
		// current positions.
		if(initialPosition == 0f) {
			initialPosition = myTransform.position.x - playerTransform.position.x;
		}
		
		currentTime = 0f;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		float farPosition = playerTransform.position.x + initialPosition;
		float closePosition = playerTransform.position.x + 1.25f;
		
		// E.g. player at 0, initialPosition 5, range 4 and 2 grabbed: far 5, close 1.25,
		// destination 5 − 3.75 × 0.5 = 3.125. The range must be positive.
		float destinationX = farPosition - ((farPosition - closePosition) * ((float)numPorosGrabbed / (float)numPorosToGrabbableRange));
		
		if(myTransform.position.x > destinationX) {
			isMoving = true;
			
			myTransform.Translate(-(isMovingFromMoltenShield ? moltenShieldSpeed : towardsSpeed) * Time.deltaTime, 0f, 0f);
			
			if(myTransform.position.x < destinationX) {
				isMoving = false;
				
				myTransform.position = new Vector3(destinationX, myTransform.position.y, myTransform.position.z);
				
				isMovingFromMoltenShield = false;
			}
		}
		else if(myTransform.position.x < destinationX) {
			isMoving = true;
		
			// Retreats caused by DecrementPoro use a quarter of towardsSpeed instead of awaySpeed.
			float speed = movingBackDueToDecrement ? towardsSpeed / 4f : awaySpeed;
			
			myTransform.Translate(speed * Time.deltaTime, 0f, 0f);
			
			if(myTransform.position.x > destinationX) {
				isMoving = false;
				
				myTransform.position = new Vector3(destinationX, myTransform.position.y, myTransform.position.z);
				
				movingBackDueToDecrement = false;
			}
		}
		
		if(shouldMoveBackOverTime) {
			currentTime += Time.deltaTime;
			
			// Each grab or decrement resets the timer, so she backs off one step per
			// timeToDecrementPoro seconds without a grab.
			if(currentTime >= timeToDecrementPoro) {
				DecrementPoro();
			}
		}
		
	}
	
}
