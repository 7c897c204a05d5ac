using UnityEngine;

/// <summary>
/// Moves an actor to the specified destination.
/// </summary>
public class CSEventActorMove : CSEvent
{
	public Character actor;
	public Vector3 destinationMarker;
	public float movementSpeed;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventActorMove"/> class.
	/// </summary>
	/// <param name="timestamp">Timestamp.</param>
	/// <param name="pCharacter">P character.</param>
	/// <param name="pDestinationMarker">P destination marker.</param>
	/// <param name="pMovementSpeed">P movement speed.</param>
	public CSEventActorMove(float timestamp, Character pCharacter, Vector3 pDestinationMarker, float pMovementSpeed)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.ACTORMOVE;
		actor = pCharacter;
		destinationMarker = pDestinationMarker;
		movementSpeed = pMovementSpeed;
	}
	
	/// <summary>
	/// Moves an actor to the specified destination.
	/// </summary>
	public override void Process()
	{
		// Unlike CSEventActorPosition, which places the actor at once, this walks the actor there
		// at movementSpeed. The event does not wait for arrival.
		actor.WalkToPoint(destinationMarker, movementSpeed, false, true, true);
	}
	
	public override void OnDestroy ()
	{
		actor = null;
	}
}
