// Stand-in for the Unity 4 legacy-animation enums PlayMode, QueueMode, WrapMode and AnimationCullingType.
namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer,
		StopAll
	}

	public enum QueueMode
	{
		PlayNow
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		ClampForever = 8
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate,
		BasedOnRenderers
	}
}
