using UnityEngine;

//	A powerup left the screen or was taken. Queued through EventManager.
public class PowerupLostEvent : IEvent
{
	public GameObject powerup;

	public PowerupLostEvent(GameObject l_powerup)
	{
		powerup = l_powerup;
	}

	public string GetName()
	{
		return "PowerupLostEvent";
	}

	public object GetData()
	{
		return powerup;
	}
}
