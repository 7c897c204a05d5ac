// Stand-in for UnityEngine.Time (Unity 4): a clock that advances a fixed 1/30 s per frame, scaled by timeScale, so runs repeat exactly.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		static float lastDelta;
		static double realTime;
		static int frames;
		static float scale = 1f;
		static float fixedStep = Engine.FrameTime;

		public static float time
		{
			get { return (float)now; }
		}

		public static float deltaTime
		{
			get { return lastDelta; }
		}

		public static float smoothDeltaTime
		{
			get { return lastDelta; }
		}

		public static float fixedDeltaTime
		{
			get { return fixedStep; }
			set { fixedStep = value; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)realTime; }
		}

		public static int frameCount
		{
			get { return frames; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float step)
		{
			frames++;
			lastDelta = step * scale;
			now += (double)step * scale;
			realTime += step;
		}

		internal static void Reset()
		{
			now = 0;
			lastDelta = 0f;
			realTime = 0;
			frames = 0;
			scale = 1f;
			fixedStep = Engine.FrameTime;
		}
	}
}
