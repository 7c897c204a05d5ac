// Stand-in for UnityEngine.SystemInfo (Unity 4): a fixed mid-range graphics card; the machine's real memory size.
using System;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		// Megabytes of video memory.
		public static int graphicsMemorySize
		{
			get { return 1024; }
		}

		// Megapixels a second.
		public static int graphicsPixelFillrate
		{
			get { return 8000; }
		}

		// Megabytes of main memory.
		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}
	}
}
