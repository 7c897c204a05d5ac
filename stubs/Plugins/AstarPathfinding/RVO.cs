// Stand-in for A* Pathfinding Project 3.1 namespace Pathfinding.RVO: only imported by a `using`, so just the namespace exists.
namespace Pathfinding.RVO
{
	internal static class NamespaceMarker
	{
	}
}
