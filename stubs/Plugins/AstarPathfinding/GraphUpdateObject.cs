// Stand-in for A* Pathfinding Project 3.1 Pathfinding.GraphUpdateObject: holds the area and flags of a graph update (the stand-in world has no obstacles to update).
using UnityEngine;

namespace Pathfinding
{
	public class GraphUpdateObject
	{
		public Bounds bounds;
		public bool requiresFloodFill = true;
		public bool resetPenaltyOnPhysics = true;
		public bool setWalkability;
		public bool updatePhysics = true;

		public GraphUpdateObject(Bounds b)
		{
			bounds = b;
		}
	}
}
