using UnityEngine;

/// <summary>
/// Hides or displays GUI
/// </summary>
public class CSEventGUIToggle : CSEvent
{
	public bool isVisible;
	
	public CSEventGUIToggle(float timestamp, bool pisVisible)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.GUITOGGLE;
		
		isVisible = pisVisible;
	}
	
	/// <summary>
	/// Toggles UICam cutscene, UI, and actual in-game UI camera
	/// </summary>
	public override void Process()
	{
		UserInterfaceManager.instance.Toggle(isVisible, true);
		UserInterfaceManager.instance.ToggleUICameras(isVisible);
		// The cutscene UI camera is on exactly when the game UI is hidden, and off when it is
		// shown.
		UserInterfaceManager.instance.UICameraCutScene.enabled = !isVisible;
	}
}
