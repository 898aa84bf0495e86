//	More than one poro was caught in one grab. Queued through EventManager.
public class MultiplePorosCaughtEvent : IEvent
{
	public string GetName()
	{
		return "MultiplePorosCaughtEvent";
	}

	public object GetData()
	{
		return null;
	}
}
