//	A boss fight began. Queued through EventManager.
public class BossFightStartedEvent : IEvent
{
	public Enums.BossType boss;

	public BossFightStartedEvent(Enums.BossType l_boss)
	{
		boss = l_boss;
	}

	public string GetName()
	{
		return "BossFightStartedEvent";
	}

	public object GetData()
	{
		return boss;
	}
}
