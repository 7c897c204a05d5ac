using UnityEngine;

/// <summary>
/// Morphs the actor to the specified expression
/// </summary>
public class CSEventActorMorph : CSEvent
{
	public Character actor;
	public string expressionName;
	public float duration;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventActorMorph"/> class.
	/// </summary>
	/// <param name="timestamp">Timestamp.</param>
	/// <param name="pCharacter">P character.</param>
	/// <param name="pExpressionName">P expression name.</param>
	/// <param name="pDuration">P duration.</param>
	public CSEventActorMorph(float timestamp, Character pCharacter, string pExpressionName, float pDuration)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.ACTORMORPH;
		actor = pCharacter;
		expressionName = pExpressionName;
		duration = pDuration;
	}
	
	/// <summary>
	/// Morphs the actor to the specified expression.
	/// </summary>
	public override void Process()
	{
		// The expression is passed by name with its blend duration. No enum limits the name, so a
		// mistyped name is not caught at compile time.
		actor.aiAnimation.MorphToExpression(expressionName, duration);
	}
	
	public override void OnDestroy ()
	{
		actor = null;
	}
}
