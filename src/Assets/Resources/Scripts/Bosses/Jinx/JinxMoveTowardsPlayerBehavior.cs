/*
 * Sets Jinx's horizontal distance from the camera by how many poros she has grabbed. Zero keeps
 * her at her starting offset, numPorosToGrabbableRange brings her to 0.25 units ahead of the
 * camera, and counts in between are interpolated. GrabPoro and DecrementPoro change the count;
 * with shouldMoveBackOverTime set, the count also drops by one every timeToDecrementPoro seconds
 * without a grab.
 */
using UnityEngine;

public class JinxMoveTowardsPlayerBehavior : MonoBehaviour {

    public int numPorosToGrabbableRange;
    public float towardsSpeed;
    public float awaySpeed;
    public bool shouldMoveBackOverTime;
    public float timeToDecrementPoro;

    private Transform myTransform;
    private Transform cameraTransform;
	
	private int numPorosGrabbed;
    private float initialPosition;
	private float currentTime;
	private bool movingBackDueToDecrement;

    void Awake()
    {
        myTransform = transform;
        cameraTransform = CameraManager.instance.main.transform;
		ResetNumPorosGrabbed();
    }

	public void ResetNumPorosGrabbed()
	{
		numPorosGrabbed = 0;
		movingBackDueToDecrement = false;
	}

	public void GrabPoro()
	{
		currentTime = 0;
		// The count is clamped to the range 0 to numPorosToGrabbableRange, and both grab and
		// decrement restart the decay timer.
		numPorosGrabbed = Mathf.Min(numPorosGrabbed + 1, numPorosToGrabbableRange);
	}

	public void DecrementPoro()
	{
		currentTime = 0;
		movingBackDueToDecrement = true;
		numPorosGrabbed = Mathf.Max(numPorosGrabbed - 1, 0);
	}

	void OnEnable()
	{
        // The starting offset from the camera is taken only on the first enable, while it is still
        // 0.
        if (initialPosition == 0)
        {
            initialPosition = myTransform.position.x - cameraTransform.position.x;
        }
		currentTime = 0;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

    private void SoftUpdate(GameObject dispatcher)
    {
        float baseX = cameraTransform.position.x + initialPosition;
        float finalX = cameraTransform.position.x + 0.25f;
        // With an offset of 1.25 and the camera at 10, the base is 11.25 and the final point
        // 10.25. With 2 of 4 poros grabbed the target is 10.75.
        float desiredX = baseX - (baseX - finalX) * ((float)numPorosGrabbed / (float)numPorosToGrabbableRange);

        if (myTransform.position.x > desiredX)
        {
            myTransform.Translate(-towardsSpeed * Time.deltaTime, 0, 0);
            
            if(myTransform.position.x < desiredX)
            {
                myTransform.position = new Vector3(desiredX, myTransform.position.y, myTransform.position.z);
            }
        }
        else if(myTransform.position.x < desiredX)
        {
            // After a decrement she backs off at a quarter of towardsSpeed; otherwise she uses
            // awaySpeed. The flag clears once she reaches the target.
            float speed = movingBackDueToDecrement ? towardsSpeed / 4 : awaySpeed;
            myTransform.Translate(speed * Time.deltaTime, 0, 0);
            
            if(myTransform.position.x > desiredX)
            {
                myTransform.position = new Vector3(desiredX, myTransform.position.y, myTransform.position.z);
				movingBackDueToDecrement = false;
            }
        }

        if (shouldMoveBackOverTime)
        {
            currentTime += Time.deltaTime;
            // DecrementPoro resets currentTime, so the decrement repeats every timeToDecrementPoro
            // seconds, and the count stays at 0 once it gets there.
            if (currentTime >= timeToDecrementPoro)
            {
                DecrementPoro();
            }
        }
    }
}
