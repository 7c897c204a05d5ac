// The start of the tutorial level: loading it from the main menu, the intro cut-scene and the pause menu, each
// played through Player's scenes, frames and steps.
using System;
using System.Collections.Generic;
using FolkTale.Player;
using UnityEngine;
using Xunit;

namespace FolkTale.Tests
{
	/// <summary>
	/// Each test returns at once when Game.Isolate(this) returns true; otherwise it drives the game
	/// through Game.Run step strings and checks the managers' static state afterwards.
	/// </summary>
	public class LevelStartTests
	{
		const string Tutorial = "click Panel_MainMenu/Menu Options/Button Tutorial";
		/// <summary>
		/// Ends in a space so that a button name can be appended, e.g. Pause + "Resume" gives
		/// "Panel_PauseMenu/Pause Menu Options/Button Resume".
		/// </summary>
		const string Pause = "Panel_PauseMenu/Pause Menu Options/Button ";

		// The main menu, then Button Tutorial: frames run (each seen by look) until the level's game has started.
		static void Level(Action look = null)
		{
			Game.Start();
			// Thirty seconds of game time pass on the main menu before the Tutorial step clicks
			// its button.
			Game.Run("wait 30", Tutorial);
			Started(look);
		}

		/// <summary>
		/// Polls in 0.03 s steps and stops as soon as the game has started, calling look after
		/// every step, including the last one. A level that has not started in time fails the
		/// assert here, not in a later check.
		/// </summary>
		static void Started(Action look = null)
		{
			// At most 600 × 0.03 = 18 s of game time are waited for the start.
			for (int frame = 0; frame < 600 && !GameManager.isGameStarted; frame++)
			{
				Game.Run("wait 0.03");
				if (look != null)
					look();
			}
			Assert.True(GameManager.isGameStarted);
		}

		// The level, its intro skipped: free play.
		static void Play()
		{
			Level();
			// Escape one second into the level skips the intro, as
			// Escape_skips_the_intro_to_its_end checks; the extra second lets free play settle
			// before the assert.
			Game.Run("wait 1", "key Escape", "wait 1");
			Assert.Equal(MouseManager.GameMode.FREEPLAY, MouseManager.instance.currentGameMode);
		}

		/// <summary>
		/// A camera counts as on only when both the component is enabled and its object is active
		/// in the hierarchy, so an enabled camera under an inactive parent is off.
		/// </summary>
		static bool On(Camera camera)
		{
			return camera.enabled && camera.gameObject.activeInHierarchy;
		}

		[Fact]
		public void Tutorial_button_loads_the_level_and_starts_the_game()
		{
			if (Game.Isolate(this))
				return;
			// Only changes of the label are recorded: a text seen over many frames is added once,
			// but one that comes back after another text is added again.
			List<string> shown = new List<string>();
			bool pathfinding = false;
			// Subscribed before Level is called, so the event cannot fire during loading without
			// being seen.
			TerrainManager.PathfindingLoadingComplete += delegate { pathfinding = true; };
			Level(delegate
			{
				string text = NGUIMainMenu.instance.labelLoadingProgress.text;
				if (shown.Count == 0 || shown[shown.Count - 1] != text)
					shown.Add(text);
			});
			Game.Run("wait 1");
			List<string> steps = new List<string>();
			// The expected list is ten "... Initialization...Complete" lines and then four fixed
			// lines. Assert.Equal on the lists checks both count and order, so the label must show
			// exactly these 14 texts in this sequence.
			foreach (string manager in new string[] { "ClassificationManager", "CameraManager", "AmbientSFXManager", "LightingManager",
				"PreferenceManager", "ObjectCullingManager", "ParticleFXManager", "WorkPointManager", "QuestManager", "TrapManager" })
				steps.Add(manager + " Initialization...Complete");
			steps.AddRange(new string[] { "GameManager.Start called", "Finished initializing Managers", "Finished adding actors",
				"CharacterManager Initialization...Complete" });
			Assert.Equal(steps, shown);
			Assert.True(pathfinding);
			Assert.False(GameManager.isGamePaused);
			Assert.NotNull(GameObject.Find("Human_Warehouse_Prefab_DOCKS_1"));
			Assert.NotEmpty(GameManager.instance.spawnPoints);
			// Every spawn point in the level must have its renderer hidden.
			Assert.All(GameManager.instance.spawnPoints, delegate(SpawnPoint point) { Assert.False(point.renderer.enabled); });
			Assert.False(Steps.Find("Panel_MainMenu").activeInHierarchy);
			Assert.False(MainMenuManager.instance.mainMenuScene.activeSelf);
			// The swamp's lumber camp, the village's from the start, counts as captured.
			Assert.Equal(1, CutSceneTests.Statistic(ClassificationManager.ClassificationType.WorldResourceWood, StatisticsManager.GameEvent.ResourceCaptured));
		}

		[Fact]
		public void Intro_plays_its_events_at_their_times_and_gives_back_the_interface()
		{
			if (Game.Isolate(this))
				return;
			Level();
			CutSceneManager scenes = CutSceneManager.instance;
			UILabel subtitles = UserInterfaceManager.instance.cutscene.labelSubtitles;
			List<string> lines = new List<string>();
			List<float> times = new List<float>();
			bool shown = false, walked = false;
			// Runs at most 3000 × 0.03 = 90 s, ending early once free play returns at the intro's
			// end.
			for (int frame = 0; frame < 3000 && MouseManager.instance.currentGameMode != MouseManager.GameMode.FREEPLAY; frame++)
			{
				Game.Run("wait 0.03");
				// An inactive subtitle label counts as empty, so hidden text is never recorded.
				string line = subtitles.gameObject.activeSelf ? subtitles.text : "";
				// Records each new non-empty line once, with its time in seconds since the
				// cut-scene started.
				if (line != "" && (lines.Count == 0 || lines[lines.Count - 1] != line))
				{
					lines.Add(line);
					times.Add(Time.time - scenes.cutSceneStartedAtTime);
				}
				// The |= latches shown to true if on any single frame all four conditions hold
				// together; later frames cannot clear it.
				shown |= UserInterfaceManager.instance.cutscene.spriteShutterTop.gameObject.activeSelf && scenes.goRigStormAtSea.activeSelf
					&& On(CameraManager.camCutscene) && !On(CameraManager.cam);
				walked |= scenes.actorBernard.currentState == CharacterBase.State.STATE_WALKING
					&& scenes.actorBernard.transform.position.x < 150f && scenes.actorBernard.transform.position.z > 311f;
			}
			float[] at = { 1.5f, 8.5f, 14f, 18.5f, 24.5f, 31f, 38.2f, 45.5f, 47.2f, 48.6f, 49.9f, 56.1f, 63.4f, 70.4f };
			Assert.Equal(at.Length, lines.Count);
			for (int i = 0; i < at.Length; i++)
			{
				// The format "00" pads the index, so 0 gives CUTSCENE_INTRO_00 and 13 gives
				// CUTSCENE_INTRO_13.
				Assert.Equal("[ffffff]CUTSCENE_INTRO_" + i.ToString("00"), lines[i]);
				Assert.InRange(times[i] - at[i], 0f, Engine.FrameTime + 0.001f);
			}
			Assert.True(shown && walked);
			Assert.Equal("Intro_MovePoint_10d", scenes.camControllerCutScene.movePath[2].name);
			// The loop ended when free play returned, which must fall between 77 and 77.1 s after
			// the intro began.
			Assert.InRange(Time.time - scenes.cutSceneStartedAtTime, 77f, 77.1f);
			Assert.True(On(CameraManager.cam) && UserInterfaceManager.instance.UICameras[0].enabled);
			Assert.False(On(CameraManager.camCutscene) || UserInterfaceManager.instance.UICameraCutScene.enabled);
			Assert.True(NGUITopbar.instance.isVisible);
			Assert.False(scenes.goRigStormAtSea.activeSelf);
			Game.Run("wait 4.5");
			Assert.Equal(Quest.State.COMPLETED, QuestManager.instance.Find("Tutorial 1: Navigation").state);
		}

		[Fact]
		public void Escape_skips_the_intro_to_its_end()
		{
			if (Game.Isolate(this))
				return;
			Level();
			Game.Run("wait 5");
			// Five seconds in, the intro is still playing; one Escape then ends it within the same
			// step.
			Assert.Equal(MouseManager.GameMode.CUTSCENE, MouseManager.instance.currentGameMode);
			Game.Run("key Escape");
			Assert.Equal(MouseManager.GameMode.FREEPLAY, MouseManager.instance.currentGameMode);
			Assert.Empty(CutSceneManager.instance.eq);
			Assert.True(NGUITopbar.instance.isVisible);
			Assert.True(On(CameraManager.cam));
			Assert.False(On(CameraManager.camCutscene));
			Assert.False(CutSceneManager.instance.actorBernard.gameObject.activeSelf);
		}

		[Fact]
		public void Escape_pauses_and_Resume_resumes()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Game.Run("key Escape");
			Assert.True(GameManager.isGamePaused);
			// A time scale below 0.001 is taken as stopped.
			Assert.True(Time.timeScale < 0.001f);
			Assert.True(NGUIPauseMenu.instance.isVisible && Steps.Find("Panel_PauseMenu").activeInHierarchy);
			Game.Run("click " + Pause + "Resume");
			Assert.False(GameManager.isGamePaused);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Steps.Find("Panel_PauseMenu").activeInHierarchy);
			Assert.Equal(MouseManager.GameMode.FREEPLAY, MouseManager.instance.currentGameMode);
		}

		[Fact]
		public void Options_from_the_pause_menu_return_to_it()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Game.Run("key Escape", "click " + Pause + "Options");
			Assert.True(Steps.Find("Panel_Preferences").activeInHierarchy);
			Assert.False(Steps.Find("Panel_PauseMenu").activeInHierarchy);
			Game.Run("click Panel_Preferences/Base/Button Close");
			Assert.False(Steps.Find("Panel_Preferences").activeInHierarchy);
			Assert.True(Steps.Find("Panel_PauseMenu").activeInHierarchy);
			// Closing Options leads back to the pause menu, and the game stays paused.
			Assert.True(GameManager.isGamePaused);
		}

		[Fact]
		public void Space_closes_the_open_popups()
		{
			if (Game.Isolate(this))
				return;
			Play();
			// With both the pause menu and Options open, a single Space closes both and unpauses.
			Game.Run("key Escape", "click " + Pause + "Options", "key Space");
			Assert.False(Steps.Find("Panel_Preferences").activeInHierarchy);
			Assert.False(Steps.Find("Panel_PauseMenu").activeInHierarchy);
			Assert.False(GameManager.isGamePaused);
			Assert.Equal(MouseManager.GameMode.FREEPLAY, MouseManager.instance.currentGameMode);
		}

		[Fact]
		public void Quit_from_the_pause_menu_quits()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Game.Run("key Escape", "click " + Pause + "Quit");
			Assert.True(Engine.quitRequested);
			Assert.False(SceneManager.isRunning);
			Assert.Null(GameObject.Find("SceneManagerLevel0"));
		}

		[Fact]
		public void Escape_before_the_game_has_started_is_ignored()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			// Escape comes 0.2 s after the click: GameManager already exists but the game has not
			// started. The later asserts show the key was neither acted on nor kept for after the
			// start.
			Game.Run("wait 30", Tutorial, "wait 0.2", "key Escape");
			Assert.NotNull(GameManager.instance);
			Assert.False(GameManager.isGameStarted);
			Assert.False(NGUIPauseMenu.instance.isVisible);
			Started();
			Assert.False(GameManager.isGamePaused);
			Assert.False(NGUIPauseMenu.instance.isVisible);
		}
	}
}
