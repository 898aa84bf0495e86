//	The player was slowed by poison. Queued through EventManager.
public class PlayerHitPoisonEvent : IEvent
{
	public string GetName()
	{
		return "PlayerHitPoisonEvent";
	}

	public object GetData()
	{
		return null;
	}
}
