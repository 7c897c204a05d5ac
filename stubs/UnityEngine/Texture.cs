// Stand-in for UnityEngine.Texture (Unity 4): base of the image assets; holds its size, no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
}
