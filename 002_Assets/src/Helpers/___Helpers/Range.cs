/// <summary>
/// An inclusive range of values, e.g. the quantity a loot profile drops: new Range&lt;int&gt;(1, 3).
/// </summary>
public class Range<T>
{
	public readonly T Minimum;
	public readonly T Maximum;

	public Range(T minimum, T maximum)
	{
		Minimum = minimum;
		Maximum = maximum;
	}
}
