using UnityEngine;

/// <summary>
/// A pooled Vector3 holder, for code that needs a reference to a position without allocating.
/// </summary>
public class ClassPoolVector3 : ClassPool
{
	public Vector3 value;

	public override void Reset()
	{
		value = Vector3.zero;
	}
}
