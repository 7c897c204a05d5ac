using UnityEngine;

/// <summary>
/// Holds a preference setting for the realtime reflections system
/// </summary>
public class CSEventPreferenceToggle : CSEvent
{
	public bool realtimeReflections;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventPreferenceToggle"/> class.
	/// </summary>
	public CSEventPreferenceToggle(float timestamp, bool pRealtimeReflections)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.PREFERENCETOGGLE;
		// The constructor only stores the preference and applies nothing.
		realtimeReflections = pRealtimeReflections;
	}
	
	public override void Process()
	{
	}
}
