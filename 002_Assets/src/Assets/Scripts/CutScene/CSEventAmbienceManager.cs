using UnityEngine;

/// <summary>
/// Forces the AmbienceManager to either override or trust itself in terms of TimeOfDay
/// </summary>
public class CSEventAmbienceManager : CSEvent
{
	private bool mIsForceMode;
	
	public CSEventAmbienceManager(float timestamp, bool isForceMode)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.AMBIENCEMANAGER;
		
		mIsForceMode = isForceMode;
	}
	
	/// <summary>
	/// Toggles AmbienceManager's isForceMode
	/// </summary>
	public override void Process()
	{
		// Pass false to let AmbienceManager choose the time of day again after
		// CSEventAmbienceDayNight forced it.
		AmbienceManager.isForceMode = mIsForceMode;
	}
}
