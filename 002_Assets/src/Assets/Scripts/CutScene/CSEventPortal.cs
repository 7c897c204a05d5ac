using UnityEngine;

/// <summary>
/// Toggles whether or not the specified AIPortal game object is enabled under gameplay
/// </summary>
public class CSEventPortal : CSEvent
{
	public AIPortal mAIPortal;
	public bool mIsEnabled;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventPortal"/> class.
	/// </summary>
	public CSEventPortal(float timestamp, AIPortal aiPortal, bool isEnabled)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.PORTAL;
		mAIPortal = aiPortal;
		mIsEnabled = isEnabled;
	}
	
	/// <summary>
	/// Toggles AIPortal.isEnabled
	/// </summary>
	public override void Process()
	{
		// Only the flag is set. The previous value is not recorded, so OnDestroy cannot restore
		// it.
		mAIPortal.isEnabled = mIsEnabled;
	}
	
	public override void OnDestroy ()
	{
		mAIPortal = null;
	}
}
