// Stand-in for A* Pathfinding Project 3.1 Pathfinding.ABPath: a path from a start to an end point; the stand-in world has no obstacles, so it runs straight.
using UnityEngine;

namespace Pathfinding
{
	public class ABPath : Path
	{
		internal Vector3 startPoint;
		internal Vector3 endPoint;

		internal ABPath(Vector3 start, Vector3 end, OnPathDelegate callback)
		{
			startPoint = start;
			endPoint = end;
			this.callback = callback;
		}

		internal override void Calculate()
		{
			vectorPath.Clear();
			vectorPath.Add(startPoint);
			vectorPath.Add(endPoint);
		}
	}
}
