//	A ghost poro was grabbed while a ghost. Queued through EventManager.
public class GhostPoroCaughtInGhostFormEvent : IEvent
{
	public string GetName()
	{
		return "GhostPoroCaughtInGhostFormEvent";
	}

	public object GetData()
	{
		return null;
	}
}
