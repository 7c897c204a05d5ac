// Stand-in for UnityEngine.SendMessageOptions (Unity 4): whether a message nobody receives is an error.
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
