using UnityEngine;

/// <summary>
/// Slides the camera along the pre-defined iTween paths, interpolates nodes with whatever settings currently exist for iTween
/// </summary>
public class CSEventCameraSlide : CSEvent
{
	public CutSceneCameraController controller;
	/// <summary>
	/// The constructor always replaces these defaults.
	/// </summary>
	public float pathProgressPercent = 1;
	public float currentProgress = 0;
	public float durationInSeconds = 16;
	public CutSceneCameraController.CameraMode cameraMode;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventCameraSlide"/> class.
	/// </summary>
	public CSEventCameraSlide(float timestamp, float pPathProgressPercent, float pDuration, CutSceneCameraController pController = null,
		CutSceneCameraController.CameraMode pCameraMode = default(CutSceneCameraController.CameraMode), float pCurrentProgress = 0)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.CAMERASLIDE;
		controller = pController;
		pathProgressPercent = pPathProgressPercent;
		currentProgress = pCurrentProgress;
		durationInSeconds = pDuration;
		cameraMode = pCameraMode;
	}
	
	/// <summary>
	/// Slides the CameraManager.camCutscene along its set iTween path, from its <c>currentProgress</c> to the <c>pathProgressPercent</c> property and lasting the speed/duration indicated by <c>durationInSeconds</c>
	/// </summary>
	public override void Process()
	{
		if(controller == null)
		{
			controller = CutSceneManager.instance.camControllerCutScene;
		}
		
		// The slide always starts at currentProgress (default 0), not where an earlier slide
		// stopped. For example, 0.25 to 0.75 over 4 seconds covers half the path, easing in and
		// out.
		controller.SlidePercentage(currentProgress);
		controller.cameraMode = cameraMode;
		controller.SlideTo(pathProgressPercent, durationInSeconds, iTween.EaseType.easeInOutQuad);
	}
	
	public override void OnDestroy ()
	{
		controller = null;
	}
}
