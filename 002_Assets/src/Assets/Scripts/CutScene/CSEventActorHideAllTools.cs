using UnityEngine;

/// <summary>
/// Hides all the tools for the specified character
/// </summary>
public class CSEventActorHideAllTools : CSEvent
{
	public Character actor;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventActorHideAllTools"/> class.
	/// </summary>
	public CSEventActorHideAllTools(float timestamp, Character pCharacter)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.ACTORHIDEALLTOOLS;
		actor = pCharacter;
	}
	
	/// <summary>
	/// Hides all the tools for the specified character
	/// </summary>
	public override void Process()
	{
		actor.HideAllTools();
	}
	
	public override void OnDestroy ()
	{
		// Dropping the actor reference keeps a finished event from holding the character.
		actor = null;
	}
}
