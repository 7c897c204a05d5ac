// Stand-in for UnityEngine.AudioSource (Unity 4): playing runs out after the clip's length (real time, scaled by pitch) unless it loops; nothing is heard.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		static float lastRealtime;

		AudioClip sourceClip;
		bool playing;
		float position;
		int lastTickFrame = -1;

		public AudioSource()
		{
			volume = 1f;
			pitch = 1f;
			priority = 128;
			minDistance = 1f;
			maxDistance = 500f;
			dopplerLevel = 1f;
		}

		public AudioClip clip
		{
			get { return sourceClip; }
			set
			{
				if (!ReferenceEquals(value, sourceClip))
					Stop();
				sourceClip = value;
			}
		}

		public float volume { get; set; }
		public float pitch { get; set; }
		public bool loop { get; set; }
		public int priority { get; set; }
		public float minDistance { get; set; }
		public float maxDistance { get; set; }
		public float dopplerLevel { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }

		public bool isPlaying
		{
			get { return playing && enabled && gameObject.activeInHierarchy; }
		}

		public void Play()
		{
			position = 0f;
			playing = sourceClip != null;
			lastTickFrame = -1;
		}

		public void Stop()
		{
			playing = false;
			position = 0f;
		}

		// Advances this source by `seconds` of real time; a source that missed a frame was inactive and has stopped, as in Unity.
		void Advance(float seconds)
		{
			int frame = Time.frameCount;
			if (lastTickFrame >= 0 && lastTickFrame < frame - 1)
			{
				Stop();
				return;
			}
			lastTickFrame = frame;
			if (sourceClip == null)
			{
				Stop();
				return;
			}
			float length = sourceClip.length;
			position += seconds * System.Math.Abs(pitch);
			if (position < length)
				return;
			if (loop && length > 0f)
				position %= length;
			else
				Stop();
		}

		static void Tick()
		{
			float now = Time.realtimeSinceStartup;
			float seconds = now > lastRealtime ? now - lastRealtime : 0f;
			lastRealtime = now;
			foreach (AudioSource source in FindObjectsOfType(typeof(AudioSource)))
			{
				if (source.playing && source.enabled)
					source.Advance(seconds);
			}
		}

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void HookEngine()
		{
			Engine.FrameHooks += Tick;
			Engine.ResetHooks += delegate { lastRealtime = Time.realtimeSinceStartup; };
		}
	}
}
