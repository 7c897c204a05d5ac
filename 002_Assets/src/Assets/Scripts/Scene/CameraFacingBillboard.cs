using UnityEngine;

/// <summary>
/// Registers itself with CameraManager while enabled so the manager can track it under the
/// "CameraFacingBillboard" key.
/// </summary>
public class CameraFacingBillboard : ObjectBase
{
	public bool rotateYAxisOnly;

	public Vector3 lookPos;
	public Quaternion rot;

	public Renderer cachedRenderer;

	public override void Awake ()
	{
		base.Awake ();
	}

	void OnEnable ()
	{
		// If we're currently loading a level, there is no Cameramanager object
		if(CameraManager.instance != null)
		{
			// Same key as the Remove call in OnDisable; the two strings must stay identical.
			CameraManager.instance.Add("CameraFacingBillboard", this);
		}
	}

	void OnDisable ()
	{
		// If we're currently loading a level, there is no Cameramanager object
		if(CameraManager.instance != null)
		{
			CameraManager.instance.Remove("CameraFacingBillboard", this);
		}
	}
}
