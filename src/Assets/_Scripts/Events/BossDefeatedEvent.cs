//	A boss was defeated. Queued through EventManager.
public class BossDefeatedEvent : IEvent
{
	public Enums.BossType boss;

	public BossDefeatedEvent(Enums.BossType l_boss)
	{
		boss = l_boss;
	}

	public string GetName()
	{
		return "BossDefeatedEvent";
	}

	public object GetData()
	{
		return boss;
	}
}
