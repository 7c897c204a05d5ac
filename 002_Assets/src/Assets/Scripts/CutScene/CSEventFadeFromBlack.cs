using UnityEngine;

/// <summary>
/// Fade in and out of a NGUI object on layer 31, must meet parameters set in CutSceneCameraController.FadeUsingBlack
/// </summary>
public class CSEventFadeFromBlack : CSEvent
{
	public float FadeAlphaFrom = 1;
	public float FadeAlphaTo;
	public float DurationInSeconds = 4;
	public CutSceneCameraController controller;
	
	public CSEventFadeFromBlack(float timestamp, float duration, float fadeAlphaFrom, float fadeAlphaTo, CutSceneCameraController pController)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.FADEFROMBLACK;
		DurationInSeconds = duration;
		FadeAlphaFrom = fadeAlphaFrom;
		FadeAlphaTo = fadeAlphaTo;
		controller = pController;
	}
	
	/// <summary>
	/// Fades the black object on, with a duration, starting alpha of FadeAlphaFrom and ending at a FadeAlpha as specified
	/// </summary>
	public override void Process()
	{
		// controller must be passed in, because unlike the path and slide events there is no
		// fallback to CutSceneManager's controller. Fading from 1 to 0 fades in from black.
		controller.FadeUsingBlack(DurationInSeconds, FadeAlphaFrom, FadeAlphaTo);
	}
	
	public override void OnDestroy ()
	{
		controller = null;
	}
}
