// Stand-in for UnityEngine.LightShadows and UnityEngine.LightRenderMode (Unity 4).
namespace UnityEngine
{
	public enum LightShadows
	{
		None = 0,
		Hard = 1,
		Soft = 2
	}

	public enum LightRenderMode
	{
		Auto = 0,
		ForcePixel = 1,
		ForceVertex = 2
	}
}
