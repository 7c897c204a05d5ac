using UnityEngine;

/// <summary>
/// A pooled Rect holder, for code that needs a reference to a rectangle without allocating.
/// </summary>
public class ClassPoolRect : ClassPool
{
	public Rect value;

	public override void Reset()
	{
		value = new Rect();
	}
}
