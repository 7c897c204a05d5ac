// Stand-in for UnityEngine.Graphics (Unity 4): Blit copies nothing (no pixels exist).
namespace UnityEngine
{
	public sealed class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}
}
