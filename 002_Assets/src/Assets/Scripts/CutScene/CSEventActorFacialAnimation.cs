using UnityEngine;

/// <summary>
/// Sets an actor's current facial expression
/// </summary>
public class CSEventActorFacialAnimation : CSEvent
{
	public Character actor;
	public FacialAnimation.Expression expression;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventActorFacialAnimation"/> class.
	/// </summary>
	public CSEventActorFacialAnimation(float timestamp, Character pCharacter, FacialAnimation.Expression pExpression)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.ACTORFACIALANIMATION;
		actor = pCharacter;
		expression = pExpression;
	}
	
	/// <summary>
	/// Morphs the actor to the selected expression
	/// </summary>
	public override void Process()
	{
		// The expression is an enum value here. CSEventActorMorph instead names it by string and
		// blends over a duration.
		actor.facialAnimation.SetExpression(expression);
	}
	
	public override void OnDestroy ()
	{
		actor = null;
	}
}
