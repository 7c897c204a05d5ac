using UnityEngine;

/// <summary>
/// Pauses the iTween component for a specified amount of time
/// </summary>
public class CSEventCameraPause : CSEvent
{
	public float DurationInSeconds = 1;
	
	public CSEventCameraPause(float timestamp, float duration)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.CAMERAPAUSE;
		DurationInSeconds = duration;
	}
	
	/// <summary>
	/// Pauses the iTween component for a specified amount of time
	/// </summary>
	public override void Process()
	{
		// Only "value" tweens on the cutscene camera are paused, and nothing here resumes them.
		iTween.Pause(CameraManager.camCutscene.gameObject, "value");
	}
}
