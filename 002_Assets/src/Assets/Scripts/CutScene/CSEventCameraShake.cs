using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the cutscene camera for Duration seconds: 1 unit on x and z, and 2 on y.
/// </summary>
public class CSEventCameraShake : CSEvent
{
	public float Duration = 2;
	
	public CSEventCameraShake(float timestamp, float duration)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.CAMERASHAKE;
		Duration = duration;
	}
	
	/// <summary>
	/// Pauses iTween and runs an iTween shake on the camera component
	/// </summary>
	public override void Process()
	{
		Hashtable hash = new Hashtable();
		hash.Add("x", 1);
		hash.Add("z", 1);
		hash.Add("y", 2f);
		hash.Add("orienttopath", true);
		hash.Add("time", Duration);
		// Value tweens are paused before the shake, and this event does not resume them.
		iTween.Pause(CameraManager.camCutscene.gameObject, "value");
		iTween.ShakePosition(CameraManager.camCutscene.gameObject, hash);
	}
}
