// Stand-in for UnityEngine.MeshFilter (Unity 4): holds the mesh its renderer would draw.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}
}
