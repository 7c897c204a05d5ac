// Stand-in for A* Pathfinding Project 3.1 SimpleSmoothModifier: the stand-in's straight paths have nothing to smooth.
public class SimpleSmoothModifier : MonoModifier
{
}
