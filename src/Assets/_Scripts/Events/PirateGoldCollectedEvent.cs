//	A coin of a pirate poro was collected. Queued through EventManager.
public class PirateGoldCollectedEvent : IEvent
{
	public int poroID;

	public PirateGoldCollectedEvent(int l_poroID)
	{
		poroID = l_poroID;
	}

	public string GetName()
	{
		return "PirateGoldCollectedEvent";
	}

	public object GetData()
	{
		return poroID;
	}
}
