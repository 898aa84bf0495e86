/*
 * Lets a results-screen body spin freely while it falls, then locks its rotation once it touches
 * any collider whose name contains "ground".
 */
using UnityEngine;

public class ResultsScreenPoroFreezeRotationBehavior : MonoBehaviour
{
	private Rigidbody2D myRigidBody;

	/// <summary>
	/// On awake, initializes members
	/// </summary>
	private void Awake()
	{
		myRigidBody = GetComponent<Rigidbody2D>();
		myRigidBody.fixedAngle = false;
	}

	private void OnCollisionEnter2D(Collision2D trig)
	{
		if (trig.collider.name.Contains("ground"))
		{
			myRigidBody.fixedAngle = true;
		}
	}
}
