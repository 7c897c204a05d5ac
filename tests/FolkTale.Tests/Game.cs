// Plays the game in this process as Player does (same scenes, same frame loop, same steps). Each test runs in its own
// fresh copy of the game, the stand-ins and Player, as Unity reloads the scripts for each play: every static starts anew.
// The copies run side by side, each on its own thread, with its own PlayerPrefs folder and its own console output.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using FolkTale.Player;
using UnityEngine;

namespace FolkTale.Tests
{
	// The tests that point the game at a web service through the process's environment run alone.
	[Xunit.CollectionDefinition("Environment", DisableParallelization = true)]
	public class EnvironmentCollection
	{
	}

	/// <summary>
	/// Every static here starts anew in each copy; only AppContext data and the Console are shared
	/// across copies.
	/// </summary>
	static class Game
	{
		/// <summary>
		/// AppContext data is process-wide, so the route setter and the PrefsDir folders are kept
		/// under these keys for every copy to find. Only the default context takes the lock.
		/// </summary>
		const string RouteKey = "FolkTale.Tests.Route";
		/// <summary>
		/// Per thread, so copies running side by side write to their own logs. Only the default
		/// context's fields are read by ThreadWriter; copies reach them through the delegate under
		/// RouteKey.
		/// </summary>
		[ThreadStatic] static TextWriter threadOut, threadError;
		/// <summary>
		/// Keyed by thread: a second copy run by Isolate on the same thread (a next start) finds
		/// the folder the first one made.
		/// </summary>
		static string PrefsKey
		{
			get { return "FolkTale.Tests.Prefs." + Environment.CurrentManagedThreadId; }
		}
		static StringWriter log;

		public static string PrefsDir
		{
			get { return Engine.PrefsFolder; }
		}

		// What the game writes to the console on this thread goes to the log, and its error output to errors.
		public static void Route(TextWriter errors)
		{
			((Action<TextWriter, TextWriter>)AppContext.GetData(RouteKey))(log, errors);
		}

		// Runs test.method in a fresh copy and returns true; returns false when already running in one.
		public static bool Isolate(object test, [CallerMemberName] string method = null)
		{
			Assembly tests = typeof(Game).Assembly;
			// A copy loads its own FolkTale.Tests, so code running there is never in the default
			// context.
			if (AssemblyLoadContext.GetLoadContext(tests) != AssemblyLoadContext.Default)
				return false;
			lock (RouteKey)
			{
				// The first test of the process installs the per-thread console writers once;
				// later tests only reuse them.
				if (AppContext.GetData(RouteKey) == null)
				{
					Console.SetOut(new ThreadWriter(Console.Out, false));
					Console.SetError(new ThreadWriter(Console.Error, true));
					AppContext.SetData(RouteKey, (Action<TextWriter, TextWriter>)delegate(TextWriter output, TextWriter error)
					{
						threadOut = output;
						threadError = error;
					});
				}
			}
			Copy copy = new Copy(Path.GetDirectoryName(tests.Location));
			try
			{
				// The test class is found by name in the copy and made there. NonPublic lets a
				// private method such as NextStart be run.
				object instance = Activator.CreateInstance(copy.LoadFromAssemblyName(tests.GetName()).GetType(test.GetType().FullName));
				instance.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(instance, null);
			}
			catch (TargetInvocationException e)
			{
				// The inner exception is rethrown with its own stack, so the runner reports the
				// assertion rather than the reflection wrapper.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			finally
			{
				// Unloading even after a failure frees the copy's assemblies; Copy is collectible.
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
				// In a fresh copy PrefsDir is null. A second Reset in the same copy deletes the
				// folder the first one made.
				if (PrefsDir != null)
					Directory.Delete(PrefsDir, true);
				Engine.PrefsFolder = Directory.CreateTempSubdirectory("folktale-").FullName;
				AppContext.SetData(PrefsKey, Engine.PrefsFolder);
			}
			else if (PrefsDir == null)
				Engine.PrefsFolder = (string)AppContext.GetData(PrefsKey);	// a next start in a fresh copy
			// A new log for each reset; Run returns everything printed since.
			log = new StringWriter();
			// A null error writer sends this thread's errors to the real console.
			Route(null);
		}

		public static void Start(bool newPrefs = true)
		{
			Reset(newPrefs);
			Program.Start();
		}

		// From the main menu's Tutorial button to the level's start (GameManager.isGameStarted), its intro playing.
		public static void StartLevel()
		{
			Start();
			Run("wait 30", "click Panel_MainMenu/Menu Options/Button Tutorial");
			for (int frame = 0; frame < 600 && !GameManager.isGameStarted; frame++)
				Run("wait 0.03");
		}

		// The Tutorials preference turned off from the pause menu (the construction menu's buttons stay locked while it is on).
		public static void TutorialsOff()
		{
			const string Prefs = "Panel_Preferences";
			Run("key Escape", "click Panel_PauseMenu/Pause Menu Options/Button Options", "click " + Prefs + "/Base/Tabs/Tab: Gameplay",
				"check " + Prefs + "/Settings Gameplay/Column Right/01 Checkbox_Tutorials false", "click " + Prefs + "/Base/Button Close",
				"click Panel_PauseMenu/Pause Menu Options/Button Resume");
		}

		// Runs the player's steps; returns everything printed so far.
		public static string Run(params string[] lines)
		{
			Steps steps = new Steps(log);
			foreach (string line in lines)
				steps.Run(line);
			return log.ToString();
		}

		class ThreadWriter : TextWriter
		{
			readonly TextWriter console;
			readonly bool error;

			public ThreadWriter(TextWriter console, bool error)
			{
				this.console = console;
				this.error = error;
			}

			public override System.Text.Encoding Encoding
			{
				get { return console.Encoding; }
			}

			TextWriter Target
			{
				// Threads never routed, and writers set to null, fall back to the real console.
				get { return (error ? threadError : threadOut) ?? console; }
			}

			public override void Write(char value)
			{
				Target.Write(value);
			}

			public override void Write(string value)
			{
				Target.Write(value);
			}

			public override void WriteLine(string value)
			{
				Target.WriteLine(value);
			}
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
				// These assemblies are loaded anew from the tests' folder for each copy, so their
				// statics restart. Any other name returns null and comes from the default context,
				// so Xunit's exception types stay the ones the runner knows.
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
