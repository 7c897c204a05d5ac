using UnityEngine;

/// <summary>
/// Plays the sound effect defined by the asset bundle name pertaining to an audio clip at the defined position
/// </summary>
public class CSEventSoundEffect : CSEvent
{
	public string soundEffectName;
	public Vector3 position;
	public float volume;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventSoundEffect"/> class.
	/// </summary>
	public CSEventSoundEffect(float timestamp, string pSoundEffectName, Vector3 pPosition, float pVolume)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.SOUNDEFFECT;
		soundEffectName = pSoundEffectName;
		position = pPosition;
		volume = pVolume;
	}
	
	/// <summary>
	/// Uses SoundManager via instance.Play(clip, position, 1f) to play the audio clip at full volume
	/// </summary>
	public override void Process()
	{
		// Lookups are lower-cased, so sfxClips must use lower-case keys. An entry that is not an
		// AudioClip becomes null through "as".
		SoundManager.instance.Play(SoundManager.instance.sfxClips[soundEffectName.ToLower()] as AudioClip, position, 1f);
	}
}
