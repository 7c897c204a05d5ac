/// <summary>
/// int.ToStringLookup(): the text of an integer taken from a table built once, so that labels refreshed every frame
/// (quantities, health, damage) do not allocate a new string each time. Values outside the table are converted.
/// </summary>
public static class StringExtensions
{
	private const int LookupMinimum = -1000;
	private const int LookupMaximum = 10000;

	private static string[] mLookup;

	public static void Initialize()
	{
		if (mLookup != null)
		{
			return;
		}

		string[] lookup = new string[LookupMaximum - LookupMinimum + 1];
		for (int i = 0; i < lookup.Length; i++)
		{
			lookup[i] = (i + LookupMinimum).ToString();
		}
		mLookup = lookup;
	}

	public static string ToStringLookup(this int value)
	{
		if (value < LookupMinimum || value > LookupMaximum)
		{
			return value.ToString();
		}

		if (mLookup == null)
		{
			Initialize();
		}

		return mLookup[value - LookupMinimum];
	}
}
