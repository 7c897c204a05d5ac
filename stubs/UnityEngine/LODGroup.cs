// Stand-in for UnityEngine.LODGroup (Unity 4): holds the forced level (-1: none) and the reference point; switches nothing.
namespace UnityEngine
{
	public class LODGroup : Component
	{
		public Vector3 localReferencePoint { get; set; }
		public int forcedLOD { get; private set; } = -1;

		public void ForceLOD(int index)
		{
			forcedLOD = index;
		}
	}
}
