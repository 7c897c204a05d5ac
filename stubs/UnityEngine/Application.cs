// Stand-in for UnityEngine.Application and RuntimePlatform (Unity 4): data folders, platform, scene loading through the host, quitting.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Application
	{
		static string levelName = "";
		static int levelIndex = -1;

		public static bool isPlaying
		{
			get { return true; }
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(dataPath, "StreamingAssets"); }
		}

		public static RuntimePlatform platform
		{
			get
			{
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
					return RuntimePlatform.WindowsPlayer;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
					return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static string loadedLevelName
		{
			get { return levelName; }
		}

		public static int loadedLevel
		{
			get { return levelIndex; }
		}

		public static void Quit()
		{
			Engine.RequestQuit();
		}

		public static void OpenURL(string url)
		{
			// Only logs the address; Unity opens it in the browser.
			Console.WriteLine("[Application] OpenURL " + url);
		}

		public static void CaptureScreenshot(string filename)
		{
			// Only logs the name; unlike Unity, no image file is written.
			Console.WriteLine("[Application] CaptureScreenshot " + filename);
		}

		public static void LoadLevel(string name)
		{
			Engine.LoadScene(name, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			return Engine.LoadSceneAsync(levelName);
		}

		internal static void SetLoadedLevel(string name, int index)
		{
			levelName = name;
			levelIndex = index;
		}

		internal static void Reset()
		{
			levelName = "";
			levelIndex = -1;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}
}
