// Stand-in for UnityEngine.Gizmos (Unity 4): editor scene-view drawing; nothing is drawn.
namespace UnityEngine
{
	public sealed class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawIcon(Vector3 center, string name)
		{
		}
	}
}
