using System.Globalization;

//	Formats numbers for display (with thousands separators) and reads them back from strings such as sprite names.
public static class NumberFormatTool
{
	//	The largest amount the game keeps (gold totals are clamped to it).
	public const int MAX_NUMBER = 999999999;

	public static string FormattedNumber(int number)
	{
		return number.ToString("N0", CultureInfo.InvariantCulture);
	}

	//	The number the string holds, or 0 if it holds none.
	public static int ParseInt(string text)
	{
		int result;
		int.TryParse(text, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
		return result;
	}
}
