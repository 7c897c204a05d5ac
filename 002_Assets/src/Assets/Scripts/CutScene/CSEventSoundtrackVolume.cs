using UnityEngine;

/// <summary>
/// Sets the soundtrack volume via SoundTrack.SetVolume, over a period of 2 seconds
/// </summary>
public class CSEventSoundtrackVolume : CSEvent
{
	public float volume;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventSoundtrackVolume"/> class.
	/// </summary>
	public CSEventSoundtrackVolume(float timestamp, float pVolume)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.SOUNDTRACKVOLUME;
		volume = pVolume;
	}
	
	/// <summary>
	/// Sets the soundtrack volume via SoundTrack.SetVolume, over a period of 2 seconds
	/// </summary>
	public override void Process()
	{
		// With no current track the event does nothing, and the volume is not kept for a later
		// track.
		if(SoundManager.instance.currentTrack == null)
		{
			return;
		}
		
		SoundManager.instance.currentTrack.SetVolume(volume, 2);
	}
}
