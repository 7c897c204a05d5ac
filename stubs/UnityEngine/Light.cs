// Stand-in for UnityEngine.Light (Unity 4): holds its settings; lights nothing.
namespace UnityEngine
{
	/// <summary>
	/// Unity's Light has more settings, such as type and spotAngle.
	/// </summary>
	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public int cullingMask { get; set; } = -1;
		public LightRenderMode renderMode { get; set; } = LightRenderMode.Auto;
		public LightShadows shadows { get; set; } = LightShadows.None;
		public float shadowStrength { get; set; } = 1f;
	}
}
