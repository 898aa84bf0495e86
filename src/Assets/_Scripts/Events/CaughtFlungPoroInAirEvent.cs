//	A flung poro was grabbed in the air. Queued through EventManager.
public class CaughtFlungPoroInAirEvent : IEvent
{
	public string GetName()
	{
		return "CaughtFlungPoroInAirEvent";
	}

	public object GetData()
	{
		return null;
	}
}
