//	The angel poro was saved. Queued through EventManager.
public class AngelPoroCaughtEvent : IEvent
{
	public string GetName()
	{
		return "AngelPoroCaughtEvent";
	}

	public object GetData()
	{
		return null;
	}
}
