// Stand-in for the Unity 4 audio enums AudioRolloffMode and AudioType.
namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Linear
	}

	public enum AudioType
	{
		MPEG,
		OGGVORBIS,
		WAV
	}
}
