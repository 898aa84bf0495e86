//	Story Mode was completed. Queued through EventManager.
public class VictoryEvent : IEvent
{
	public string GetName()
	{
		return "VictoryEvent";
	}

	public object GetData()
	{
		return null;
	}
}
