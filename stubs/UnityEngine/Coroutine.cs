// Stand-in for UnityEngine.Coroutine (Unity 4): a running coroutine; yielding it waits until it has finished.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { NextFrame, Seconds, EndOfFrame, FixedStep, Coroutine }

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waitingOn;
		internal Wait wait;
		internal double waitUntil;
		internal int lastFrame;
		internal Coroutine parent;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}
	}
}
