/*
 * Stuns the owner of any ground obstacle hit box that enters, found by searching up from the
 * collider.
 */
using System;
using UnityEngine;

public class PuddleCollisionBehavior : MonoBehaviour
{
	private void OnTriggerEnter(Collider trig)
	{
		if (trig.name.Contains("ground obstacle hit box"))
		{
			trig.GetComponentInParent<StunnedBehavior>().enabled = true;
		}
	}
}
