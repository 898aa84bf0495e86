//	A poro was caught. Queued through EventManager.
public class PoroCaughtEvent : IEvent
{
	public int lane;
	public Enums.SpecialPoroType poroType;
	public bool hadMustache;
	public bool wasGlittering;
	public bool wasTeleported;

	public PoroCaughtEvent(int l_lane, Enums.SpecialPoroType l_poroType, bool l_hadMustache, bool l_wasGlittering, bool l_wasTeleported)
	{
		lane = l_lane;
		poroType = l_poroType;
		hadMustache = l_hadMustache;
		wasGlittering = l_wasGlittering;
		wasTeleported = l_wasTeleported;
	}

	public string GetName()
	{
		return "PoroCaughtEvent";
	}

	/// <summary>
	/// Returns the event itself rather than a single value, so a listener casts the data to
	/// PoroCaughtEvent to read all five fields.
	/// </summary>
	public object GetData()
	{
		return this;
	}
}
