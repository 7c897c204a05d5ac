// Plays the game in this process as Player does (same scenes, same frame loop, same steps). Each test runs in its own
// fresh copy of the game, the stand-ins and Player, as Unity reloads the scripts for each play: every static starts anew.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using FolkTale.Player;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FolkTale.Tests
{
	static class Game
	{
		static StringWriter log;

		public static string PrefsDir
		{
			get { return Environment.GetEnvironmentVariable("FOLKTALE_PREFS_DIR"); }
		}

		// Runs test.method in a fresh copy and returns true; returns false when already running in one.
		public static bool Isolate(object test, [CallerMemberName] string method = null)
		{
			Assembly tests = typeof(Game).Assembly;
			if (AssemblyLoadContext.GetLoadContext(tests) != AssemblyLoadContext.Default)
				return false;
			Copy copy = new Copy(Path.GetDirectoryName(tests.Location));
			try
			{
				object instance = Activator.CreateInstance(copy.LoadFromAssemblyName(tests.GetName()).GetType(test.GetType().FullName));
				instance.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(instance, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			finally
			{
				copy.Unload();
			}
			return true;
		}

		// A clean engine and a new PlayerPrefs folder (or the last test's, for a next start); the game's output is kept.
		public static void Reset(bool newPrefs = true)
		{
			Engine.Reset();
			if (newPrefs)
			{
				string last = PrefsDir;
				if (last != null && Path.GetFileName(last).StartsWith("folktale-") && last.StartsWith(Path.GetTempPath()))
					Directory.Delete(last, true);
				Environment.SetEnvironmentVariable("FOLKTALE_PREFS_DIR", Directory.CreateTempSubdirectory("folktale-").FullName);
			}
			log = new StringWriter();
			Console.SetOut(log);
		}

		public static void Start(bool newPrefs = true)
		{
			Reset(newPrefs);
			Program.Start();
		}

		// Runs the player's steps; returns everything printed so far.
		public static string Run(params string[] lines)
		{
			Steps steps = new Steps(log);
			foreach (string line in lines)
				steps.Run(line);
			return log.ToString();
		}

		class Copy : AssemblyLoadContext
		{
			readonly string dir;

			public Copy(string dir) : base(true)
			{
				this.dir = dir;
			}

			protected override Assembly Load(AssemblyName name)
			{
				switch (name.Name)
				{
					case "Assembly-CSharp":
					case "UnityEngine":
					case "NGUI":
					case "Plugins":
					case "Player":
					case "FolkTale.Tests":
						return LoadFromAssemblyPath(Path.Combine(dir, name.Name + ".dll"));
				}
				return null;
			}
		}
	}
}
