/*
 * Cut-scene event that plays a localized voice-over clip at the camera's position when processed.
 */
using UnityEngine;

public class CSEventVoiceOver : CSEvent
{
	public string VoiceOverSFXName;
	
	public CSEventVoiceOver(float timestamp, string pVoiceOverSFXName)
	{
		TimeStamp = timestamp;
		EventType = Type.VOICEOVER;
		VoiceOverSFXName = pVoiceOverSFXName;
	}
	
	public override void Process()
	{
		// The name is lowercased before lookup, so localizedClips must be keyed by lowercase
		// names.
		SoundManager.instance.Play(SoundManager.instance.localizedClips[VoiceOverSFXName.ToLower()] as AudioClip, CameraManager.camTransform.position, 1f, 1f, false, -1f, 200f, true, 128);	
	}
}
