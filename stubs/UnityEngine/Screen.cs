// Stand-in for UnityEngine.Screen and UnityEngine.Resolution (Unity 4): a 1280x720 window whose size SetResolution changes.
namespace UnityEngine
{
	public static class Screen
	{
		static int screenWidth = 1280;
		static int screenHeight = 720;
		static bool full;

		public static int width
		{
			get { return screenWidth; }
		}

		public static int height
		{
			get { return screenHeight; }
		}

		public static bool fullScreen
		{
			get { return full; }
			set { full = value; }
		}

		public static Resolution currentResolution
		{
			get { return new Resolution(screenWidth, screenHeight, 60); }
		}

		public static Resolution[] resolutions
		{
			get
			{
				return new Resolution[] {
					new Resolution(1024, 768, 60), new Resolution(1280, 720, 60), new Resolution(1366, 768, 60),
					new Resolution(1600, 900, 60), new Resolution(1920, 1080, 60)
				};
			}
		}

		/// <summary>
		/// The new size and mode take effect at once in this stub, whereas Unity applies a
		/// resolution switch only after the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			screenWidth = width;
			screenHeight = height;
			full = fullscreen;
		}

		internal static void Reset()
		{
			screenWidth = 1280;
			screenHeight = 720;
			full = false;
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;

		internal Resolution(int width, int height, int refreshRate)
		{
			this.width = width;
			this.height = height;
			this.refreshRate = refreshRate;
		}
	}
}
