using UnityEngine;

/// <summary>
/// Attaches the CutSceneCameraController for the purpose of moving along an iTween path
/// </summary>
public class CSEventAttachController : CSEvent
{
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventAttachController"/> class.
	/// </summary>
	public CSEventAttachController(float timestamp)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.ATTACHCONTROLLER;
	}
	
	/// <summary>
	/// Adds the CutSceneCameraController, which controls iTween pathing
	/// </summary>
	public override void Process()
	{
		// Each run adds another controller and replaces the stored one. Path and slide events
		// without a controller use it, so this must run first.
		CutSceneManager.instance.camControllerCutScene = CameraManager.camCutscene.gameObject.AddComponent<CutSceneCameraController>();
	}
}
