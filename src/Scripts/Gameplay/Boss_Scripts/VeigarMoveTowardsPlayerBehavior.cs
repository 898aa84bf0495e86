/*
 * Keeps Veigar at a horizontal distance from the player that shrinks as poros are grabbed. The
 * target x lies between the player's x plus initialPosition, when none are grabbed, and the
 * player's x plus 1.25, when numPorosToGrabbableRange are grabbed. GrabPoro and DecrementPoro
 * change the count within those bounds. SoftUpdate moves Veigar toward the target and snaps him to
 * it on overshoot. With shouldMoveBackOverTime set, a poro is dropped every timeToDecrementPoro
 * seconds after the last grab or drop.
 */
using UnityEngine;

public class VeigarMoveTowardsPlayerBehavior : MonoBehaviour
{
    public int numPorosToGrabbableRange;
    public float towardsSpeed;
    public float awaySpeed;
    public bool shouldMoveBackOverTime;
    public float timeToDecrementPoro;
    public bool isMoving;
    private Transform myTransform;
    private Transform playerTransform;
    private int numPorosGrabbed;
    private float initialPosition;
    private float currentTime;
    private bool movingBackDueToDecrement;

    private void Awake()
    {
        myTransform = transform;
        playerTransform = ChampionManager.instance.playerTransform;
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
        // Grabbing also restarts the decay timer, so steady grabbing holds the count up.
        numPorosGrabbed = Mathf.Min(numPorosGrabbed + 1, numPorosToGrabbableRange);
    }

    public void DecrementPoro()
    {
        currentTime = 0;
        movingBackDueToDecrement = true;
        numPorosGrabbed = Mathf.Max(numPorosGrabbed - 1, 0);
    }

    /// <summary>
    /// Setting 0 makes the next OnEnable capture the current offset from the player again.
    /// </summary>
    public void ResetPosition()
    {
        SetPosition(0);
    }

    public void SetPosition(float position)
    {
        initialPosition = position;
    }

    private void OnEnable()
    {
        // A value of 0 means no offset is set, so the current distance to the player is used.
        if (initialPosition == 0)
        {
            initialPosition = myTransform.position.x - playerTransform.position.x;
        }
        currentTime = 0;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject e)
    {
        float originalPosition = playerTransform.position.x + initialPosition;
        float desiredPosition = playerTransform.position.x + 1.25f;
        // Linear interpolation by grabbed fraction. For example, offset 6, range 4 and 2 grabbed
        // give player x + 6 - 4.75 * 0.5 = player x + 3.625. With a range of 0 the fraction is
        // NaN, both comparisons below are false, and Veigar stays put.
        float currentPosition = originalPosition - (originalPosition - desiredPosition) * ((float)numPorosGrabbed / numPorosToGrabbableRange);

        if (myTransform.position.x > currentPosition)
        {
            isMoving = true;
            myTransform.Translate(-towardsSpeed * Time.deltaTime, 0, 0);
            if (myTransform.position.x < currentPosition)
            {
                isMoving = false;
                myTransform.position = new Vector3(currentPosition, myTransform.position.y, myTransform.position.z);
            }
        }
        else if (myTransform.position.x < currentPosition)
        {
            isMoving = true;
            // Moving back after a drop uses a quarter of the approach speed; other backward moves
            // use awaySpeed.
            float speed = movingBackDueToDecrement ? towardsSpeed / 4 : awaySpeed;
            myTransform.Translate(speed * Time.deltaTime, 0, 0);
            if (myTransform.position.x > currentPosition)
            {
                isMoving = false;
                myTransform.position = new Vector3(currentPosition, myTransform.position.y, myTransform.position.z);
                movingBackDueToDecrement = false;
            }
        }

        if (shouldMoveBackOverTime)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= timeToDecrementPoro)
            {
                DecrementPoro();
            }
        }
    }
}
