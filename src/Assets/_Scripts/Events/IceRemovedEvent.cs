//	A poro's ice was broken. Queued through EventManager.
public class IceRemovedEvent : IEvent
{
	public string GetName()
	{
		return "IceRemovedEvent";
	}

	public object GetData()
	{
		return null;
	}
}
