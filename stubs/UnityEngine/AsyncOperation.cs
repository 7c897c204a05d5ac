// Stand-in for UnityEngine.AsyncOperation (Unity 4): a background operation; a coroutine yielding it waits until isDone.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float progressValue;

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			get { return done ? 1f : progressValue; }
		}

		// Stand-ins deriving from this mark the operation finished (progress becomes 1).
		internal void Complete()
		{
			progressValue = 1f;
			done = true;
		}
	}
}
