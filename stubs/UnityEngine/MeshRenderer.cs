// Stand-in for UnityEngine.MeshRenderer (Unity 4): a renderer of its MeshFilter's mesh; draws nothing.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
