//	A boss came on screen. Queued through EventManager.
public class BossEncounteredEvent : IEvent
{
	public Enums.BossType boss;

	public BossEncounteredEvent(Enums.BossType l_boss)
	{
		boss = l_boss;
	}

	public string GetName()
	{
		return "BossEncounteredEvent";
	}

	public object GetData()
	{
		return boss;
	}
}
