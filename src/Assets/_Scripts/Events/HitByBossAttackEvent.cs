//	The player was hit by a boss's attack. Queued through EventManager.
public class HitByBossAttackEvent : IEvent
{
	public Enums.BossType boss;

	public HitByBossAttackEvent(Enums.BossType l_boss)
	{
		boss = l_boss;
	}

	public string GetName()
	{
		return "HitByBossAttackEvent";
	}

	public object GetData()
	{
		return boss;
	}
}
