// Stand-in for A* Pathfinding Project 3.1 MonoModifier: base of the path modifier components.
using UnityEngine;

public abstract class MonoModifier : MonoBehaviour
{
}
