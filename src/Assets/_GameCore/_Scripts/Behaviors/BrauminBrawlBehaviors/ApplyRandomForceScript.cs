/*
 * Gives the attached Rigidbody one random push and spin each time the component is enabled, then
 * switches itself off, so a reused object gets a fresh random kick on each enable. Each axis of
 * force and torque is drawn on its own between its Min and Max fields.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ApplyRandomForceScript : MonoBehaviour
{
	public float velocityXMin;
	public float velocityXMax;
	public float velocityYMin;
	public float velocityYMax;
	public float velocityZMin;
	public float velocityZMax;

	public float torqueXMin;
	public float torqueXMax;
	public float torqueYMin;
	public float torqueYMax;
	public float torqueZMin;
	public float torqueZMax;

	Rigidbody myRigidbody;

	void Awake ()
	{
		myRigidbody = GetComponent<Rigidbody> ();
	}

	void OnEnable ()
	{
		float velocityX = Random.Range (velocityXMin, velocityXMax); 
		float velocityY = Random.Range (velocityYMin, velocityYMax); 
		float velocityZ = Random.Range (velocityZMin, velocityZMax); 

		Vector3 velocity = new Vector3 (velocityX, velocityY, velocityZ);
		myRigidbody.AddForce (velocity);

		float torqueX = Random.Range (torqueXMin, torqueXMax); 
		float torqueY = Random.Range (torqueYMin, torqueYMax); 
		float torqueZ = Random.Range (torqueZMin, torqueZMax); 

		Vector3 torque = new Vector3 (torqueX, torqueY, torqueZ);
		myRigidbody.AddTorque (torque);

		// Turning off here makes the kick happen once per enable.
		enabled = false;
	}
}
