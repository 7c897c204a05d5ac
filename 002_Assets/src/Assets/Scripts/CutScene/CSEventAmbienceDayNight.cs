using UnityEngine;

/// <summary>
/// Overrides the ambience manager and sets TimeOfDay to the specified mode, day or night
/// </summary>
public class CSEventAmbienceDayNight : CSEvent
{
	public bool isDaylight;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventAmbienceDayNight"/> class.
	/// </summary>
	public CSEventAmbienceDayNight(float timestamp, bool pIsDaylight)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.AMBIENCEDAYNIGHT;
		isDaylight = pIsDaylight;
	}
	
	/// <summary>
	/// Overrides the AmbienceManager's time of day and sets the current time of the day
	/// </summary>
	public override void Process()
	{
		// Force mode stays on after this event. A CSEventAmbienceManager with false hands time of
		// day back to AmbienceManager.
		AmbienceManager.isForceMode = true;
		if(isDaylight)
		{
			AmbienceManager.currentTimeOfDay = AmbienceManager.TimeOfDay.Day;
		}
		else
		{
			AmbienceManager.currentTimeOfDay = AmbienceManager.TimeOfDay.Night;
		}
	}
}
