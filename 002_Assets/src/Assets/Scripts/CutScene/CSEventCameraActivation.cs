using UnityEngine;

/// <summary>
/// Activates a camera tp provide a new camera angle
/// </summary>
public class CSEventCameraActivation : CSEvent
{
	public GameObject camera;
	public bool isActive;
	public CutSceneManager.NormalizedViewportMode normalizedViewportMode;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventCameraActivation"/> class.
	/// </summary>
	public CSEventCameraActivation(float timestamp, GameObject pGameObject, bool pIsActive, CutSceneManager.NormalizedViewportMode pNormalizedViewportMode = default(CutSceneManager.NormalizedViewportMode))
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.CAMERAACTIVATION;
		camera = pGameObject;
		isActive = pIsActive;
		normalizedViewportMode = pNormalizedViewportMode;
	}
	
	/// <summary>
	/// Toggles the camera on and off, in addition, adjusts the viewport
	/// </summary>
	public override void Process()
	{
		camera.active = isActive;
		// In FMV mode the cutscene camera is disabled on every event, including deactivations.
		if(CutSceneManager.isFMV)
		{
			CameraManager.camCutscene.enabled = false;
		}
		
		if(normalizedViewportMode == CutSceneManager.NormalizedViewportMode.Default)
		{
			// This is a letterbox with 15% bars top and bottom and a 70% tall picture. On a
			// 1080-pixel screen that gives 162-pixel bars and a 756-pixel image.
			camera.camera.rect = new Rect(0, 0.15f, 1, 0.7f);
		}
		else if(normalizedViewportMode == CutSceneManager.NormalizedViewportMode.Fullscreen)
		{
			camera.camera.rect = CameraManager.cam.rect;
		}
		
		// Culling switches only when a camera is turned on. A deactivation does not switch it
		// back.
		if(isActive)
		{
			ObjectCullingManager.instance.ChangeCameraForCullingCalculations(camera.camera);
		}
	}
	
	public override void OnDestroy ()
	{
		camera = null;
	}
}
