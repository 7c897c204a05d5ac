/*
 * Cut-scene event that shows a caption through UserInterfaceManager when processed, with an
 * optional actor portrait and layout.
 */
using UnityEngine;

public class CSEventSubtitles : CSEvent
{
	public Character actor;
	public string caption;
	public NGUI_CutScene.PortraitLayout layout;
	
	public CSEventSubtitles(float timestamp, string pCaption, Character pActor = null, NGUI_CutScene.PortraitLayout pLayout = default(NGUI_CutScene.PortraitLayout))
	{
		TimeStamp = timestamp;
		EventType = Type.SUBTITLES;
		caption = pCaption;
		actor = pActor;
		layout = pLayout;
	}
	
	public override void Process()
	{
		UserInterfaceManager.instance.SetCutSceneSubtitles(caption, actor, layout);
	}
	
	/// <summary>
	/// Drops the actor reference so a finished event no longer holds on to the Character.
	/// </summary>
	public override void OnDestroy()
	{
		actor = null;
	}
}
