/*
 * Cut-scene event that streams a voice-over file and shows its subtitle at the same moment. Audio
 * plays on a pooled sound effect's AudioSource through a SoundManager coroutine, and the streamed
 * path is recorded on CutSceneManager.
 */
using UnityEngine;

public class CSEventVoiceOverStreamed : CSEvent
{
	public string VoiceOverSFXName;
	public string mFolder;
	public Character actor;
	public string caption;
	public NGUI_CutScene.PortraitLayout layout;
	public float duration;
	
	public CSEventVoiceOverStreamed(float timestamp, string pFolder, string pVoiceOverSFXName, float pDuration, string pCaption, Character pActor = null, NGUI_CutScene.PortraitLayout pLayout = default(NGUI_CutScene.PortraitLayout))
	{
		TimeStamp = timestamp;
		EventType = Type.VOICEOVERSTREAMED;
		VoiceOverSFXName = pVoiceOverSFXName;
		mFolder = pFolder;
		caption = pCaption;
		actor = pActor;
		layout = pLayout;
		duration = pDuration;
	}
	
	public override void Process()
	{
		// During full-motion video no audio is streamed, yet the caption below is still shown.
		if( !CutSceneManager.isFMV )
		{
			ObjectPoolSoundEffect sfx	= ObjectPoolManager.instance.GetObjectForType( "ObjectPoolSoundEffect", false ).GetComponent<ObjectPoolSoundEffect>();
			// The path is plain concatenation, so mFolder needs a trailing separator: folder "vo/"
			// and name "intro" give "vo/intro.ogg".
			SoundManager.instance.StartCoroutine(SoundManager.instance.PlayStreamedAudio(mFolder+VoiceOverSFXName+".ogg", duration, sfx.audioSource, false));
			CutSceneManager.instance.lastVoiceOverStreamFilename = mFolder+VoiceOverSFXName+".ogg";
		}

		UserInterfaceManager.instance.SetCutSceneSubtitles(caption, actor, layout);
	}
	
	public override void OnDestroy()
	{
		actor = null;
	}
}
