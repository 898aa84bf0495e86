//	The last hit of a boss fight landed. Queued through EventManager.
public class BossFightEndedEvent : IEvent
{
	public Enums.BossType boss;

	public BossFightEndedEvent(Enums.BossType l_boss)
	{
		boss = l_boss;
	}

	public string GetName()
	{
		return "BossFightEndedEvent";
	}

	public object GetData()
	{
		return boss;
	}
}
