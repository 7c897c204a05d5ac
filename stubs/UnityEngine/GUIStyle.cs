// Stand-in for UnityEngine.GUIStyle (Unity 4): the game only declares a field of this type; nothing is drawn.
namespace UnityEngine
{
	public class GUIStyle
	{
	}
}
