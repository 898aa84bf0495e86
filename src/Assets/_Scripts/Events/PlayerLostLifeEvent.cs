//	The player lost a life. Queued through EventManager.
public class PlayerLostLifeEvent : IEvent
{
	public string GetName()
	{
		return "PlayerLostLifeEvent";
	}

	public object GetData()
	{
		return null;
	}
}
