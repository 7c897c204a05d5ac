using System.Collections;

/// <summary>
/// A scripted world event (explosion, rockfall, burning village...): set up, then triggered, which runs its process.
/// </summary>
public interface IWorldEvent
{
	void Initialize();

	void Trigger();

	IEnumerator TriggerProcess();
}
