// Stand-in for UnityEngine.TrailRenderer (Unity 4): a renderer of a moving object's trail; draws nothing.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
	}
}
