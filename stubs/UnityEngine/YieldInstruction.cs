// Stand-in for UnityEngine.YieldInstruction (Unity 4): base of what a coroutine can wait on.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
