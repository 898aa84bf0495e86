//	An event of the FLE data events. Queued through EventManager.
public class CEvent : IEvent
{
	public string GetName()
	{
		return "CEvent";
	}

	public object GetData()
	{
		return null;
	}
}
