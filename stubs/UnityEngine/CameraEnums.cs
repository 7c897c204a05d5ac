// Stand-in for UnityEngine.CameraClearFlags and UnityEngine.DepthTextureMode (Unity 4).
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1
	}

	[System.Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1
	}
}
