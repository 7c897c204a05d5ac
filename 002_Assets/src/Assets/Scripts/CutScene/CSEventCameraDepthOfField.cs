using UnityEngine;

/// <summary>
/// Sets the depth of field parameters
/// </summary>
public class CSEventCameraDepthOfField : CSEvent
{
	/// <summary>
	/// The constructor always replaces these defaults.
	/// </summary>
	public float FocalSize = 0.2f;
	public float FocalDistance = 113;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventCameraDepthOfField"/> class.
	/// </summary>
	/// <param name="timestamp">Timestamp.</param>
	/// <param name="focalSize">Focal size.</param>
	/// <param name="focalDistance">Focal distance.</param>
	public CSEventCameraDepthOfField(float timestamp, float focalSize, float focalDistance)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.CAMERADEPTHOFFIELD;
		FocalSize = focalSize;
		FocalDistance = focalDistance;
	}
	
	/// <summary>
	/// Activates the DepthOfField component and sets its focalSize and focalZDistance
	/// </summary>
	public override void Process()
	{
		// This targets DepthOfField, not the DepthOfField34 used by CSEventCameraComponent. The
		// component must be on the cutscene camera, and it is enabled even if it was off.
		CameraManager.camCutscene.GetComponent<DepthOfField>().enabled = true;
		CameraManager.camCutscene.GetComponent<DepthOfField>().focalSize = FocalSize;
		CameraManager.camCutscene.GetComponent<DepthOfField>().focalZDistance = FocalDistance;
	}
}
