// Stand-in for UnityEngine.GL (Unity 4): immediate-mode drawing calls; nothing is drawn. Host side: what the frame drew
// is kept (each Begin..End batch: its mode, colour and vertices) until the next frame starts, for the host to report.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GL
	{
		public const int LINES = 1;
		public const int QUADS = 7;

		// Host side: one Begin..End batch.
		public class Batch
		{
			public int mode;
			public Color color;
			public readonly List<Vector3> vertices = new List<Vector3>();
		}

		static readonly List<Batch> drawn = new List<Batch>();
		static Batch current;
		static Color color = UnityEngine.Color.white;

		static GL()
		{
			Engine.ResetHooks += NewFrame;
		}

		// Host side: the batches drawn this frame.
		public static IList<Batch> drawnThisFrame
		{
			get { return drawn.AsReadOnly(); }
		}

		internal static void NewFrame()
		{
			drawn.Clear();
			current = null;
		}

		public static void Begin(int mode)
		{
			current = new Batch();
			current.mode = mode;
			current.color = color;
		}

		public static void End()
		{
			if (current != null)
				drawn.Add(current);
			current = null;
		}

		public static void Vertex3(float x, float y, float z)
		{
			if (current != null)
				current.vertices.Add(new Vector3(x, y, z));
		}

		public static void Color(Color c)
		{
			color = c;
			if (current != null)
				current.color = c;
		}

		public static void PushMatrix()
		{
		}

		public static void PopMatrix()
		{
		}

		public static void LoadPixelMatrix(float left, float right, float bottom, float top)
		{
		}
	}
}
