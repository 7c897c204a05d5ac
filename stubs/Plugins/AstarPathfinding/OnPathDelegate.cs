// Stand-in for A* Pathfinding Project 3.1 Pathfinding.OnPathDelegate: the callback a finished path is handed to.
namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);
}
