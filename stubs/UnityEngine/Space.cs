// Stand-in for UnityEngine.Space (Unity 4): the frame a Transform move or rotation is given in.
namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}
}
