using UnityEngine;

/// <summary>
/// Sets the actor active in the cutcscene
/// </summary>
public class CSEventActorSetActive : CSEvent
{
	public Character actor;
	public string propName;
	public bool active;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventActorSetActive"/> class.
	/// </summary>
	public CSEventActorSetActive(float timestamp, Character pCharacter, bool pActive)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.ACTORSETACTIVE;
		actor = pCharacter;
		active = pActive;
	}
	
	/// <summary>
	/// Sets the actor active or inactive
	/// </summary>
	public override void Process()
	{
		// Pass active false to hide the actor, and use a later event with true to restore it. Both
		// go through CutSceneManager.
		CutSceneManager.instance.SetActorActive(actor, active);
	}
	
	public override void OnDestroy ()
	{
		actor = null;
	}
}
