// Stand-in for UnityEngine.WaitForFixedUpdate (Unity 4): a coroutine resumes after the next fixed step.
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
