// Stand-in for A* Pathfinding Project 3.1 Pathfinding.Node: a graph node; callers read its position.
namespace Pathfinding
{
	public class Node
	{
		public Int3 position;

		internal Node(Int3 position)
		{
			this.position = position;
		}
	}
}
