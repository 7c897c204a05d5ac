// Stand-in for UnityEngine.Texture2D (Unity 4): an image of a given size; holds no pixels.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
