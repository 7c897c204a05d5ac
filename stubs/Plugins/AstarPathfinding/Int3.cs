// Stand-in for A* Pathfinding Project 3.1 Pathfinding.Int3: an integer position in thousandths of a world unit.
using UnityEngine;

namespace Pathfinding
{
	public struct Int3
	{
		internal const int Precision = 1000;

		internal int x;
		internal int y;
		internal int z;

		internal Int3(int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static explicit operator Vector3(Int3 ob)
		{
			return new Vector3(ob.x / (float)Precision, ob.y / (float)Precision, ob.z / (float)Precision);
		}
	}
}
