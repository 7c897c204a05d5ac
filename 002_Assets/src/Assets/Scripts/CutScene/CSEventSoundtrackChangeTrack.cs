using UnityEngine;

/// <summary>
/// Uses the SoundManager's current SoundTrack .ChangeTrack to change the music playing being played
/// </summary>
public class CSEventSoundtrackChangeTrack : CSEvent
{
	public int trackID;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventSoundtrackChangeTrack"/> class.
	/// </summary>
	public CSEventSoundtrackChangeTrack(float timestamp, int pTrackID)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.SOUNDTRACKCHANGETRACK;
		trackID = pTrackID;
	}
	
	/// <summary>
	/// Uses the SoundManager's current SoundTrack .ChangeTrack to change the music playing being played
	/// </summary>
	public override void Process()
	{
		// The change goes through SoundManager itself, not currentTrack, so it runs even when
		// CSEventSoundtrackVolume would return early.
		SoundManager.instance.ChangeTrack(trackID, false);
	}
}
