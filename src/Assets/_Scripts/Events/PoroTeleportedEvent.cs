//	A poro was teleported. Queued through EventManager.
public class PoroTeleportedEvent : IEvent
{
	public string GetName()
	{
		return "PoroTeleportedEvent";
	}

	public object GetData()
	{
		return null;
	}
}
