using UnityEngine;

/// <summary>
/// A lighting event that holds day and night intensity and range settings for the Light defined in <c>light</c>
/// </summary>
public class CSEventLighting : CSEvent
{
	public Light light;
	/// <summary>
	/// Day and night each have their own intensity and range, and the constructor stores them
	/// without checks.
	/// </summary>
	public float intensityDay;
	public float rangeDay;
	public float intensityNight;
	public float rangeNight;
	
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventLighting"/> class.
	/// </summary>
	public CSEventLighting(float timestamp, Light pLight, float pIntensityDay, float pRangeDay, float pIntensityNight, float pRangeNight)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.LIGHTINGSET;
		light = pLight;
		intensityDay = pIntensityDay;
		rangeDay = pRangeDay;
		intensityNight = pIntensityNight;
		rangeNight = pRangeNight;
	}
	
	public override void Process()
	{
	}
	
	public override void OnDestroy ()
	{
		// Releases the Light so a finished event no longer references it.
		light = null;
	}
}
