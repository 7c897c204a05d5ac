using UnityEngine;

/// <summary>
/// Moves an actor to the specified destination, normally used when setting up a cutscene
/// </summary>
public class CSEventActorPosition : CSEvent
{
	public Character actor;
	public Vector3 destinationMarker;
	public Vector3 destinationRotation;
	
	private bool mIsIdle;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventActorPosition"/> class.
	/// </summary>
	public CSEventActorPosition(float timestamp, Character pCharacter, Vector3 pDestinationMarker, Vector3 pDestinationRotation, bool isIdle = true)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.ACTORPOSITION;
		actor = pCharacter;
		destinationMarker = pDestinationMarker;
		destinationRotation = pDestinationRotation;
		
		mIsIdle = isIdle;
 	}
	
	/// <summary>
	/// Sets the actor position to the specified destination
	/// </summary>
	public override void Process()
	{
		actor.cachedTransform.position = destinationMarker;
		// Rotation is reset first, so destinationRotation is an absolute Euler facing and is not
		// added to the actor's previous facing.
		actor.cachedTransform.rotation = Quaternion.identity;
		actor.cachedTransform.Rotate(destinationRotation);
		
		if(mIsIdle)
		{
			actor.Idle(true);
		}
		
		// Guarding is cleared and the actor is marked at its destination whether or not mIsIdle is
		// set.
		actor.isGuarding = false;
		actor.isAtDestination = true;
		actor.RecyclePatrolPoints();
	}
	
	public override void OnDestroy ()
	{
		actor = null;
	}
}
