using UnityEngine;

//	A powerup was bumped. Queued through EventManager.
public class PowerupBumpedEvent : IEvent
{
	public GameObject powerup;

	public PowerupBumpedEvent(GameObject l_powerup)
	{
		powerup = l_powerup;
	}

	public string GetName()
	{
		return "PowerupBumpedEvent";
	}

	public object GetData()
	{
		return powerup;
	}
}
