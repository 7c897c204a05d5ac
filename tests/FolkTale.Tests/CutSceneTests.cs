// The story cut-scenes after the intro and the camera's fly-in outside them, played through Player's scenes,
// frames and steps: each scene from the debug key that plays it (the others come from their quests, QuestTests).
using System;
using FolkTale.Player;
using UnityEngine;
using Xunit;
using Type = ClassificationManager.ClassificationType;

namespace FolkTale.Tests
{
	public class CutSceneTests
	{
		/// <summary>
		/// A camera counts as showing only when the component is enabled and its object is active
		/// in the hierarchy; either one off hides it.
		/// </summary>
		static bool On(Camera camera)
		{
			return camera.enabled && camera.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// The counter of the statistic kept for this type, event and name. QuestTests and
		/// LevelStartTests read their statistics through it too.
		/// </summary>
		internal static int Statistic(Type type, StatisticsManager.GameEvent e, string name = "")
		{
			return StatisticsManager.instance.FindStatistic(type, e, name).counter;
		}

		// Each scene plays for a while (cut-scene camera, letterbox, the game's camera and interface off), then Escape
		// plays the rest of it at once: the game is given back, the scene counted as watched and its events' work done.
		[Fact]
		public void Each_story_scene_plays_its_events_and_Escape_skips_to_its_end()
		{
			// In the default context this runs the test in a fresh copy and returns true; inside
			// that copy it returns false and the test goes on.
			if (Game.Isolate(this))
				return;
			QuestTests.Play();
			CutSceneManager scenes = CutSceneManager.instance;
			Character golem = scenes.theIronGolem;
			// Each row holds the debug key, the scene's name (also the name its watched statistic
			// is kept under) and a check of its lasting effect, or null where none is checked.
			object[][] plays = {
				new object[] { "F2", "Story: Grim Discovery", (Func<bool>)delegate { return GameObject.Find("WorldEvents/Burning Village").GetComponent<WorldEventBurningVillage>().isTriggered; } },
				new object[] { "F3", "Story: Introducing Camphry Mageflower", (Func<bool>)delegate { return Statistic(Type.CharacterHeroCamphryMageflower, StatisticsManager.GameEvent.HeroMet) == 1; } },
				new object[] { "F4", "Story: The Monastery", null },
				new object[] { "F5", "Story: Iron Golem Prelude", (Func<bool>)delegate { return ((CharacterGolemGuardian)golem).wires.activeSelf; } },
				new object[] { "F6", "Story: Iron Golem Inserting The Gem", (Func<bool>)delegate { return Statistic(Type.CharacterGolemGuardian, StatisticsManager.GameEvent.ObjectDeactivated) == 1; } },
				new object[] { "F7", "Story: Iron Golem Frankenstein", (Func<bool>)delegate { return golem.allegience == CharacterBase.Allegience.ORDER && !GameObject.Find("Tesla Coil 1").GetComponent<WorldReactorTeslaCoil>().isActivated; } },
				new object[] { "F8", "Story: Breaching The Barbican", (Func<bool>)delegate { return scenes.goRigBarbican.transform.Find("Explosion Geometry").gameObject.activeSelf
					&& CharacterManager.FindCharacterByFullName("Camphry", "Mageflower", Type.CharacterHumanWizard).allegience == PlayerManager.allegience; } },
				new object[] { "F9", "Story: Slavemaster Urzal", (Func<bool>)delegate { return GameObject.Find("Prefab SpawnPoint Goblin Slavemaster Urzal").GetComponent<SpawnPoint>().SpawnInstancesCurrent == 1; } },
				new object[] { "F10", "Story: Reunion", (Func<bool>)delegate { return scenes.goRigSlaveCage.activeSelf; } } };
			// All scenes play in one level, one after another, so each starts from the state that
			// the earlier skips left.
			foreach (object[] play in plays)
			{
				// Three seconds let the scene get under way before its camera, letterbox and
				// interface are checked.
				Game.Run("key " + play[0], "wait 3");
				Assert.Equal(MouseManager.GameMode.CUTSCENE, MouseManager.instance.currentGameMode);
				Assert.True(On(CameraManager.camCutscene) && !On(CameraManager.cam) && !NGUITopbar.instance.isVisible, (string)play[1]);
				Assert.True(UserInterfaceManager.instance.cutscene.spriteShutterTop.gameObject.activeSelf);
				Game.Run("key Escape", "wait 1");
				Assert.Equal(MouseManager.GameMode.FREEPLAY, MouseManager.instance.currentGameMode);
				Assert.Empty(scenes.eq);
				Assert.True(On(CameraManager.cam) && !On(CameraManager.camCutscene) && NGUITopbar.instance.isVisible, (string)play[1]);
				Assert.False(UserInterfaceManager.instance.cutscene.spriteShutterTop.gameObject.activeSelf);
				// Exactly 1: skipping counts the scene as watched once, not once per frame or per
				// event.
				Assert.Equal(1, Statistic(Type.Cutscene, StatisticsManager.GameEvent.CutSceneWatched, (string)play[1]));
				// The effect is checked after the skip, so a scene's work must be done even when
				// most of its frames never played.
				Assert.True(play[2] == null || ((Func<bool>)play[2])(), (string)play[1]);
			}
		}

		// Outside the cut-scenes, the main menu's camera flies along its path for 90 s from the menu's showing (25 s in),
		// easing in and out.
		[Fact]
		public void The_main_menu_camera_flies_along_its_path()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			// The fly starts 25 s in and lasts 90 s, so it ends at 115 s. At 70 s it is 45 s in,
			// half its time, and easing in and out evenly puts it near half its distance (0.4 to
			// 0.6).
			Game.Run("wait 70");
			CutSceneCameraController fly = GameObject.Find("Level_MainMenu/CameraGameStart").GetComponent<CutSceneCameraController>();
			Vector3 from = fly.movePath[0].position, to = fly.movePath[1].position;
			Assert.True(fly.isMotion);
			Assert.InRange(Vector3.Distance(from, fly.transform.position) / Vector3.Distance(from, to), 0.4f, 0.6f);
			// At 120 s the fly is past its end at 115 s, so it has stopped on the path's second
			// point.
			Game.Run("wait 50");
			Assert.False(fly.isMotion);
			Assert.InRange(Vector3.Distance(fly.transform.position, to), 0f, 0.01f);
		}
	}
}
