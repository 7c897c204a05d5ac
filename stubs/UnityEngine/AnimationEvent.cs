// Stand-in for UnityEngine.AnimationEvent (Unity 4): a named function called on the animated GameObject when a clip's time passes.
namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public AnimationEvent()
		{
			functionName = "";
			stringParameter = "";
		}

		public float time { get; set; }
		public string functionName { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public SendMessageOptions messageOptions { get; set; }
		public AnimationState animationState { get; internal set; }
	}
}
