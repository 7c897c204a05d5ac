// The start: dotnet run --project Player -- [script]. Hooks the scenes and prefabs into the engine stand-in, loads the
// first scene, then runs the player's steps from the script file (or standard input) until the game quits.
using System;
using System.IO;
using UnityEngine;

namespace FolkTale.Player
{
	public static class Program
	{
		// What Unity's player does at start: the host builds the scenes and prefabs, the first scene is loaded.
		public static void Start()
		{
			Engine.SceneBuilder = Scenes.Build;
			Engine.PrefabProvider = Prefabs.Get;
			Application.LoadLevel(Scenes.First);
		}

		public static int Main(string[] args)
		{
			TextReader script = Console.In;
			if (args.Length > 0)
			{
				if (!File.Exists(args[0]))
				{
					Console.Error.WriteLine("No script " + args[0]);
					return 2;
				}
				script = File.OpenText(args[0]);
			}
			Start();
			Steps steps = new Steps(Console.Out);
			string line;
			using (script)
				while ((line = script.ReadLine()) != null)
					if (!steps.Run(line))
						break;
			// The end of the script closes the game's window: the game quits (its threads end with it).
			if (!Engine.quitRequested)
			{
				Application.Quit();
				Engine.RunUntilQuit(1);
			}
			return 0;
		}
	}
}
