using UnityEngine;

/// <summary>
/// Runs a function on the specified actor by name
/// </summary>
public class CSEventActorInvoke : CSEvent
{
	public Character actor;
	public string functionName;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventActorInvoke"/> class.
	/// </summary>
	public CSEventActorInvoke(float timestamp, Character pCharacter, string pFunctionName)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.ACTORINVOKE;
		actor = pCharacter;
		functionName = pFunctionName;
	}
	
	/// <summary>
	/// Runs a function on the specified actor by <see cref="functionName"/>
	/// </summary>
	public override void Process()
	{
		// This is MonoBehaviour.Invoke with zero delay. The method must be a parameterless one on
		// Character, and it runs after this call, not inside it.
		actor.Invoke(functionName, 0);
	}
	
	public override void OnDestroy ()
	{
		actor = null;
	}
}
