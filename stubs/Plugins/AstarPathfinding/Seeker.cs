// Stand-in for A* Pathfinding Project 3.1 Seeker: asks AstarPath for a path and hands the answer (a frame later) to its caller; a newer request from the same Seeker replaces an unanswered one.
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour
{
	public OnPathDelegate pathCallback;

	private Path currentPath;
	private OnPathDelegate currentCallback;

	// A straight path from start to end, answered to pathCallback.
	public Path StartPath(Vector3 start, Vector3 end)
	{
		return StartPath(new ABPath(start, end, null), null);
	}

	// The callback given here receives the path; without one, pathCallback does. Either way it is called once.
	public Path StartPath(Path p, OnPathDelegate callback)
	{
		currentPath = p;
		currentCallback = callback;
		p.callback = OnPathComplete;
		AstarPath.StartPath(p);
		return p;
	}

	private void OnPathComplete(Path p)
	{
		if (!ReferenceEquals(p, currentPath) || this == null)
		{
			return;
		}
		OnPathDelegate receiver = currentCallback != null ? currentCallback : pathCallback;
		currentPath = null;
		currentCallback = null;
		if (receiver != null)
		{
			receiver(p);
		}
	}
}
