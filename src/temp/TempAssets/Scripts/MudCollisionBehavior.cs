/*
 * Stuns whatever owns a hole hit box the mud touches, by enabling the StunnedBehavior on that hit
 * box's parent.
 */
using UnityEngine;

public class MudCollisionBehavior : MonoBehaviour
{
	//	FUNCTIONS
	//*************************************************************************************
	private void OnTriggerEnter( Collider trig )
	{
		if( trig.name.Contains( "hole hit box" ) )
		{
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
		}
	}
}
