//	Gold was collected. Queued through EventManager.
public class GoldCollectedEvent : IEvent
{
	public string GetName()
	{
		return "GoldCollectedEvent";
	}

	public object GetData()
	{
		return null;
	}
}
