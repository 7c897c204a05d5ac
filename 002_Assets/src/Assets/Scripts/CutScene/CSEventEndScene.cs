using UnityEngine;

/// <summary>
/// Restores the in-game camera (CameraManager.cam) to the full viewport of the screen
/// </summary>
public class CSEventEndScene : CSEvent
{
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventEndScene"/> class.
	/// </summary>
	public CSEventEndScene(float timestamp)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.ENDSCENE;
	}
	
	/// <summary>
	/// Calls StateRestore on the cutscene controller, restoring the in-game camera
	/// </summary>
	public override void Process()
	{
		// All restoring happens inside StateRestore. This event holds no references and needs no
		// OnDestroy.
		CutSceneManager.instance.StateRestore();
	}
}
