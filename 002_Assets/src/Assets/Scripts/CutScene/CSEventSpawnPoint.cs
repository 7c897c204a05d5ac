using UnityEngine;

/// <summary>
/// Invokes the SpawnPoint component SpawnManual.  Useful for spawn points that are either turned off initially or autospawns are turned off
/// </summary>
public class CSEventSpawnPoint : CSEvent
{
	public SpawnPoint spawnPoint;
	
	public CSEventSpawnPoint(float timestamp, SpawnPoint pSpawnPoint)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.SPAWNPOINT;
		spawnPoint = pSpawnPoint;
	}
	
	/// <summary>
	/// Initiates SpawnPoint.SpawnManual
	/// </summary>
	public override void Process()
	{
		spawnPoint.SpawnManual();
	}
	
	public override void OnDestroy ()
	{
		// Dropping the reference keeps the finished event from holding the spawn point.
		spawnPoint = null;
	}
}
