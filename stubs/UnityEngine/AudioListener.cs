// Stand-in for UnityEngine.AudioListener (Unity 4): holds the global volume; nothing is heard.
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
		static float globalVolume = 1f;

		public static float volume
		{
			get { return globalVolume; }
			set { globalVolume = value; }
		}

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void HookEngine()
		{
			Engine.ResetHooks += delegate { globalVolume = 1f; };
		}
	}
}
