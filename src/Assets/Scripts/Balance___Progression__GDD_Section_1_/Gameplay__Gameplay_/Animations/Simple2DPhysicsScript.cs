/*
 * Moves an object like a thrown particle. Each enable picks a random x and y velocity and a spin
 * rate from the min/max ranges. Every SoftUpdate pass then pulls y velocity down by gravity and
 * steps position and z rotation by elapsed time, and with moveDuringSoftPause it also runs during
 * soft pause.
 */
using UnityEngine;

public class Simple2DPhysicsScript : MonoBehaviour
{
	Transform myTransform;
	public float gravity;
	public float terminalVelocity;

	public bool moveDuringSoftPause;

	public float xVelocityMin;
	public float xVelocityMax;
	public float yVelocityMin;
	public float yVelocityMax;
	public float rotationMin;
	public float rotationMax;

    public bool ignoreX;
    public bool ignoreY;

	float xVelocity;
	float yVelocity;
	float _rotation;

	void OnEnable()
	{
		myTransform = transform;
		xVelocity = Random.Range(xVelocityMin, xVelocityMax);
		yVelocity = Random.Range(yVelocityMin, yVelocityMax);
		_rotation = Random.Range(rotationMin, rotationMax);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (moveDuringSoftPause)
		{
			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
		}
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (moveDuringSoftPause)
		{
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
		}
	}

	void SoftUpdate(GameObject dispatcher)
	{
		// Gravity is applied before the position step; e.g. gravity 10 and yVelocity 2 at 0.1 s
		// per frame moves y by (2 - 1) * 0.1 = 0.1 this frame.
		yVelocity -= gravity * Time.deltaTime;
		
        Vector3 pos = myTransform.position;
        if (!ignoreX)
        {
            pos.x += xVelocity * Time.deltaTime;
        }
        if (!ignoreY)
        {
            pos.y += yVelocity * Time.deltaTime;
        }
        myTransform.position = pos;

		Quaternion localRotation = myTransform.rotation;
		Vector3 rotation = new Vector3(0f, 0f, _rotation * Time.deltaTime);
		// Multiplying by this Euler delta adds _rotation degrees per second about z on top of the
		// current rotation.
		myTransform.rotation = localRotation * Quaternion.Euler(rotation);
	}
}
