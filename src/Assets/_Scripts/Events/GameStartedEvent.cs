//	A game started. Queued through EventManager.
public class GameStartedEvent : IEvent
{
	public string GetName()
	{
		return "GameStartedEvent";
	}

	public object GetData()
	{
		return null;
	}
}
