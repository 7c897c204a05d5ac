// Stand-in for UnityEngine.AudioClip (Unity 4): a silent placeholder clip with a name and a length.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float clipLength = 1f;

		AudioClip()
		{
		}

		public float length
		{
			get { return clipLength; }
		}

		public bool isReadyToPlay
		{
			get { return true; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.clipLength = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return clip;
		}
	}
}
