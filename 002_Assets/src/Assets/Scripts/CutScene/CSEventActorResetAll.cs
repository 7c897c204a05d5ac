using UnityEngine;

/// <summary>
/// Resets all actors in the cutscene
/// </summary>
public class CSEventActorResetAll : CSEvent
{
	/// <summary>
	/// This event holds no actor reference, so it needs no OnDestroy override.
	/// </summary>
	public CSEventActorResetAll(float timestamp)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.ACTORRESETALL;
	}
	
	/// <summary>
	/// Resets all actors in the cutscene
	/// </summary>
	public override void Process()
	{
		CutSceneManager.instance.ResetActors(false);
	}
}
