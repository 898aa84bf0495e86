//	The player was frozen. Queued through EventManager.
public class PlayerFrozenEvent : IEvent
{
	public string GetName()
	{
		return "PlayerFrozenEvent";
	}

	public object GetData()
	{
		return null;
	}
}
