using UnityEngine;

/// <summary>
/// Either displays or hides a certain named prop
/// </summary>
public class CSEventActorPropChange : CSEvent
{
	public Character actor;
	public string propName;
	/// <summary>
	/// Shows prop when <c>true</c>, hides prop when <c>false</c>
	/// </summary>
	public bool show;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventActorPropChange"/> class.
	/// </summary>
	public CSEventActorPropChange(float timestamp, Character pCharacter, string pPropName, bool pShow)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.ACTORPROPCHANGE;
		actor = pCharacter;
		propName = pPropName;
		show = pShow;
	}
	
	/// <summary>
	/// Show or hides the actor prop.
	/// </summary>
	public override void Process()
	{
		// The prop name is passed unchanged, so it must match the name PropChange looks up.
		actor.PropChange(propName, show);
	}
	
	public override void OnDestroy ()
	{
		actor = null;
	}
}
