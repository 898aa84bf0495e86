//	A row of flags kept in the save data, one key each ("<key>0", "<key>1", ...): read and written through the save data,
//	so they follow it when it is wiped. Flags never saved read as their default.
public class SavedFlags
{
	private string key;
	private bool[] defaults;

	public SavedFlags(string key, bool[] defaults)
	{
		this.key = key;
		this.defaults = defaults;
	}

	public bool this[int index]
	{
		get { return SaveDataManager.instance.GetBool(key + index, defaults[index]); }
		set { SaveDataManager.instance.SetBool(key + index, value); }
	}

	public int Length
	{
		get { return defaults.Length; }
	}
}
