// Stand-in for A* Pathfinding Project 3.1 Pathfinding.ConstantPath: allNodes gets every grid node within maxGScore of the start, nearest first.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	// The stand-in world has no scanned graph, so the search runs over a plain, unbounded square grid: one node per
	// 1 x 1 world-unit cell, node centres on whole x/z coordinates, flat at the start's height, 4 neighbours per node
	// and a cost of 1000 per step (A*'s Int3 scale: 1000 per world unit). A maxGScore of 80000 thus reaches the cells
	// within 80 steps (Manhattan distance) of the start's cell. The nodes come nearest first, ring by ring, as a real
	// cost-ordered search hands them out; the callers give them to units one by one in that order.
	public class ConstantPath : Path
	{
		internal const int StepCost = Int3.Precision;

		public List<Node> allNodes = new List<Node>();

		internal Vector3 startPoint;
		internal int maxGScore;

		private ConstantPath(Vector3 start, int maxGScore, OnPathDelegate callback)
		{
			startPoint = start;
			this.maxGScore = maxGScore;
			this.callback = callback;
		}

		public static ConstantPath Construct(Vector3 start, int maxGScore, OnPathDelegate callback = null)
		{
			return new ConstantPath(start, maxGScore, callback);
		}

		internal override void Calculate()
		{
			allNodes.Clear();
			if (maxGScore < 0)
			{
				return;
			}
			int cx = Mathf.RoundToInt(startPoint.x);
			int cz = Mathf.RoundToInt(startPoint.z);
			int y = Mathf.RoundToInt(startPoint.y * Int3.Precision);
			int steps = maxGScore / StepCost;
			allNodes.Add(NodeAt(cx, y, cz));
			for (int d = 1; d <= steps; d++)
			{
				for (int dx = -d; dx <= d; dx++)
				{
					int dz = d - Math.Abs(dx);
					allNodes.Add(NodeAt(cx + dx, y, cz + dz));
					if (dz != 0)
					{
						allNodes.Add(NodeAt(cx + dx, y, cz - dz));
					}
				}
			}
		}

		private static Node NodeAt(int cellX, int y, int cellZ)
		{
			return new Node(new Int3(cellX * Int3.Precision, y, cellZ * Int3.Precision));
		}
	}
}
