// Stand-in for A* Pathfinding Project 3.1 Pathfinding.RandomPath: only the base of FleePath here.
using UnityEngine;

namespace Pathfinding
{
	public class RandomPath : ABPath
	{
		internal RandomPath(Vector3 start, Vector3 end, OnPathDelegate callback) : base(start, end, callback)
		{
		}
	}
}
