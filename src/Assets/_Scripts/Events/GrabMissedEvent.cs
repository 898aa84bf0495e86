//	A grab came back empty. Queued through EventManager.
public class GrabMissedEvent : IEvent
{
	public string GetName()
	{
		return "GrabMissedEvent";
	}

	public object GetData()
	{
		return null;
	}
}
