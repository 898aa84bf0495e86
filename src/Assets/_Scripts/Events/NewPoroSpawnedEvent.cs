//	A poro was spawned. Queued through EventManager.
public class NewPoroSpawnedEvent : IEvent
{
	public Enums.SpecialPoroType poroType;

	public NewPoroSpawnedEvent(Enums.SpecialPoroType l_poroType)
	{
		poroType = l_poroType;
	}

	public string GetName()
	{
		return "NewPoroSpawnedEvent";
	}

	public object GetData()
	{
		return poroType;
	}
}
