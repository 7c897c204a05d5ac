// Stand-in for A* Pathfinding Project 3.1 Pathfinding.FleePath: runs straight away from the point to avoid, as far as its length (G score, 1000 per world unit) reaches.
using UnityEngine;

namespace Pathfinding
{
	public class FleePath : RandomPath
	{
		private FleePath(Vector3 start, Vector3 end, OnPathDelegate callback) : base(start, end, callback)
		{
		}

		public static FleePath Construct(Vector3 start, Vector3 avoid, int length, OnPathDelegate callback = null)
		{
			Vector3 away = start - avoid;
			away.y = 0f;
			if (away.sqrMagnitude < 0.000001f)
			{
				away = Vector3.forward;
			}
			Vector3 end = start + away.normalized * (length / (float)Int3.Precision);
			return new FleePath(start, end, callback);
		}
	}
}
