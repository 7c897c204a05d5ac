// Stand-in for UnityEngine.RenderSettings (Unity 4): the scene's fog and ambient settings, held; reset by Engine.Reset.
namespace UnityEngine
{
	public sealed class RenderSettings : Object
	{
		static RenderSettings()
		{
			Engine.ResetHooks += ResetValues;
			ResetValues();
		}

		RenderSettings()
		{
		}

		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static FogMode fogMode { get; set; }
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static Color ambientLight { get; set; }
		public static float haloStrength { get; set; }

		static void ResetValues()
		{
			fog = false;
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogMode = FogMode.ExponentialSquared;
			fogDensity = 0.01f;
			fogStartDistance = 0f;
			fogEndDistance = 300f;
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
			haloStrength = 0.5f;
		}
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3
	}
}
