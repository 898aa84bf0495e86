//	The player was stunned by fire. Queued through EventManager.
public class PlayerHitFireEvent : IEvent
{
	public string GetName()
	{
		return "PlayerHitFireEvent";
	}

	public object GetData()
	{
		return null;
	}
}
