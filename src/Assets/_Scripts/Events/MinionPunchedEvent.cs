using UnityEngine;

//	A minion was punched. Queued through EventManager.
public class MinionPunchedEvent : IEvent
{
	public GameObject minion;

	public MinionPunchedEvent(GameObject l_minion)
	{
		minion = l_minion;
	}

	public string GetName()
	{
		return "MinionPunchedEvent";
	}

	public object GetData()
	{
		return minion;
	}
}
