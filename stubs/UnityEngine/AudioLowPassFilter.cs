// Stand-in for UnityEngine.AudioLowPassFilter (Unity 4): holds its cutoff frequency; nothing is heard.
namespace UnityEngine
{
	public sealed class AudioLowPassFilter : Behaviour
	{
		public AudioLowPassFilter()
		{
			cutoffFrequency = 5000f;
		}

		public float cutoffFrequency { get; set; }
	}
}
