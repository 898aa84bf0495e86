//	More than one minion was punched at once. Queued through EventManager.
public class MultipleMinionsPunchedEvent : IEvent
{
	public string GetName()
	{
		return "MultipleMinionsPunchedEvent";
	}

	public object GetData()
	{
		return null;
	}
}
