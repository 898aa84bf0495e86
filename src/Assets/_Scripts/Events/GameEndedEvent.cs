//	A game ended. Queued through EventManager.
public class GameEndedEvent : IEvent
{
	public string GetName()
	{
		return "GameEndedEvent";
	}

	public object GetData()
	{
		return null;
	}
}
