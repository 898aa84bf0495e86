//	The player danced with Braum. Queued through EventManager.
public class DanceWithBraumEvent : IEvent
{
	public string GetName()
	{
		return "DanceWithBraumEvent";
	}

	public object GetData()
	{
		return null;
	}
}
