/*
 * A SocialGamingManager subclass whose constructor adds nothing of its own.
 */
using UnityEngine;

public class BPRGameCenterManager : SocialGamingManager
{
	public BPRGameCenterManager ()
	{

	}
}
