//	The player punched a magic barrier. Queued through EventManager.
public class PlayerPunchedBarrierEvent : IEvent
{
	public string GetName()
	{
		return "PlayerPunchedBarrierEvent";
	}

	public object GetData()
	{
		return null;
	}
}
