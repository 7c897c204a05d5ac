using System.Collections;

/// <summary>
/// A building that can be set on fire (a coroutine that burns it).
/// </summary>
public interface ICombustable
{
	IEnumerator Ignite();
}
