using UnityEngine;

// A point of a character's patrol route ("Guardpoint_Prefab", placed by Character.AddPatrolPoint or in the scene).
// Character.PatrolCycle reads what the character does on arriving here.
public class Waypoint : ObjectBase
{
	// The character takes the waypoint's position and rotation on arrival.
	public bool isOrientationRequired;

	// Arriving here ends the patrol: the route's points are recycled.
	public bool cancelsPatrol;

	// How long the character waits here before walking on (0: no wait).
	public int waitDuration;

	// Animation the character plays here (empty: none).
	public string animationName = string.Empty;

	public override void Awake()
	{
		base.Awake();
		useGUILayout = false;
	}
}
