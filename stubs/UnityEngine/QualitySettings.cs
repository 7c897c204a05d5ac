// Stand-in for UnityEngine.QualitySettings (Unity 4): the quality settings the game sets, held; reset by Engine.Reset.
namespace UnityEngine
{
	public sealed class QualitySettings : Object
	{
		static QualitySettings()
		{
			Engine.ResetHooks += ResetValues;
			ResetValues();
		}

		QualitySettings()
		{
		}

		/// <summary>
		/// These values are only held here, whereas Unity applies them to rendering.
		/// </summary>
		public static float lodBias { get; set; }
		public static int masterTextureLimit { get; set; }
		public static int shadowCascades { get; set; }
		public static float shadowDistance { get; set; }
		public static bool softVegetation { get; set; }
		public static int vSyncCount { get; set; }

		static void ResetValues()
		{
			lodBias = 1f;
			masterTextureLimit = 0;
			shadowCascades = 1;
			shadowDistance = 150f;
			softVegetation = false;
			vSyncCount = 1;
		}
	}
}
