// Ambience, lighting, pooling, memory and the visual helpers, each played through Player's scenes, frames and steps.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using FolkTale.Player;
using UnityEngine;
using Xunit;

namespace FolkTale.Tests
{
	public class AmbienceTests
	{
		const string Menu = "Panel_MainMenu/Menu Options";
		const string Prefs = "Panel_Preferences";
		const string Graphics = Prefs + "/Settings Graphics/Column ";
		const string Lanterns = "Level_MainMenu/Main Menu Scene/Lanterns/";
		const string Torch = Level1Ambience.Torch + "/" + Level1Ambience.TorchFlame;

		// The tutorial level, started from the main menu, once its intro cut-scene (skipped to its end: night, then day,
		// forced) has given the player the village.
		static void Level()
		{
			Game.Start();
			Game.Run("wait 30", "click " + Menu + "/Button Tutorial");
			Until(MouseManager.GameMode.CUTSCENE);
			Game.Run("key Escape");
			Until(MouseManager.GameMode.FREEPLAY);
		}

		static void Until(MouseManager.GameMode mode)
		{
			for (int i = 0; i < 300 && MouseManager.instance.currentGameMode != mode; i++)
				Game.Run("wait 1");
		}

		// The ambience blends on its own thread every 50 ms of real time: frames run on until it has caught up.
		static void Until(Func<bool> done)
		{
			for (int i = 0; i < 300 && !done(); i++)
			{
				Game.Run("wait 0.1");
				Thread.Sleep(15);
			}
			Assert.True(done());
		}

		static bool Near(Color a, Color b)
		{
			return Mathf.Abs(a.r - b.r) < 0.01f && Mathf.Abs(a.g - b.g) < 0.01f && Mathf.Abs(a.b - b.b) < 0.01f;
		}

		// The menu's lamps are night lights: they flicker; Low lighting turns the advanced one off, High on; shadows follow.
		[Fact]
		public void Night_lights_flicker_and_follow_the_lighting_quality_and_shadows()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30");
			Light tavern = Steps.Find(Lanterns + "Lantern Tavern").light;
			Light well = Steps.Find(Lanterns + "Lantern Well").light;
			float before = tavern.intensity;
			Game.Run("wait 1");
			Assert.NotEqual(before, tavern.intensity);
			Assert.InRange(tavern.intensity, 1f, 1.5f);
			Assert.Equal(LightRenderMode.ForcePixel, well.renderMode);
			Game.Run("click " + Menu + "/Button Options", "slider " + Graphics + "Left/04 Slider_Graphics_Lighting_Quality 0",
				"slider " + Graphics + "Right/01 Slider_Graphics_Shadows_GeometryShadowQuality 0");
			Assert.False(well.enabled);
			Assert.True(tavern.enabled);
			Assert.Equal(LightShadows.None, Steps.Find("Level_MainMenu/Main Menu Scene/Directional Sunlight").light.shadows);
			Game.Run("slider " + Graphics + "Left/04 Slider_Graphics_Lighting_Quality 1");
			Assert.True(well.enabled);
		}

		// Closing the credits asks for a collection: the next frames raise Collecting with the message, then with "".
		[Fact]
		public void Garbage_is_collected_after_the_credits_close()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30", "click Panel_MainMenu/AnchorBottomLeft/Button Credits");
			List<string> said = new List<string>();
			MemoryManager.Collecting += said.Add;
			Game.Run("click Panel_Credits/Base/Button Close", "wait 0.2");
			Assert.Equal(new string[] { "Collecting Garbage", "" }, said);
		}

		// The cache holds every clip under its own name.
		[Fact]
		public void Animation_cache_holds_the_shared_clips_under_their_names()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30");
			Assert.Equal(10, AnimationManager.cache.Count);
			foreach (KeyValuePair<string, AnimationClip> entry in AnimationManager.cache)
				Assert.Equal(entry.Key + "(Clone)", entry.Value.name);
		}

		// A new window size gives the render manager a render texture of that size.
		[Fact]
		public void Render_texture_follows_the_window_size()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30", "click " + Menu + "/Button Options",
				"select " + Graphics + "Right/06 List_Resolutions 1366 x 768", "wait 0.2");
			RenderTexture texture = (RenderTexture)typeof(RenderManager).GetField("mRenderTexture", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Assert.Equal(1366, texture.width);
			Assert.Equal(768, texture.height);
		}

		// The river's flow map moves by speed × time within its phase; the window glow flickers between its alphas.
		[Fact]
		public void Flow_water_and_glowing_window_animate_their_materials()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30");
			Material river = Steps.Find("Level_MainMenu/Main Menu Scene/River").renderer.material;
			Color offset = river.GetColor("_FlowMapOffset");
			Assert.InRange(offset.r, 0f, 0.5f);
			Assert.Equal((offset.r + 0.25f) % 0.5f, offset.g, 3);
			Assert.Equal(0.25f, river.GetFloat("_PhaseLength"));
			Game.Run("wait 1");
			Assert.NotEqual(offset, river.GetColor("_FlowMapOffset"));
			GameObject glow = Steps.Find("Level_MainMenu/Main Menu Scene/Monastery Window Glow");
			AnimateMaterialAlpha alpha = glow.GetComponent<AnimateMaterialAlpha>();
			Assert.InRange(glow.renderer.material.color.a, alpha.minAlpha, alpha.maxAlpha);
		}

		// The menu's logo pulses and turns.
		[Fact]
		public void Menu_logo_pulses_and_spins()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 34");
			UITexture logo = Steps.Find("Panel_MainMenu/AnchorTopLeft/Texture (Logo-loading.png)").GetComponent<UITexture>();
			Assert.InRange(logo.color.a, 0f, 0.99f);
			Assert.NotEqual(Quaternion.identity, logo.transform.rotation);
		}

		// By day: fog, sunlight, ambient light, water and camera background take the nearest zone's day values, the
		// village's where the intro leaves the camera, the swamp's once the camera has flown east into it, the default
		// zone's once it has flown on beyond every zone.
		[Fact]
		public void Ambience_takes_the_nearest_zones_values()
		{
			if (Game.Isolate(this))
				return;
			Level();
			AmbienceZone zone = GameObject.Find("AmbientZone_Village").GetComponent<AmbienceZone>();
			Until(() => Near(RenderSettings.fogColor, zone.FogColorDay));
			Game.Run("hold W 10");
			zone = GameObject.Find(Level1Ambience.Swamp).GetComponent<AmbienceZone>();
			Until(() => Near(RenderSettings.fogColor, zone.FogColorDay) && Near(AmbienceManager.instance.goSunlight.light.color, zone.SunlightDay));
			Assert.True(Near(RenderSettings.ambientLight, zone.AmbientLightDay));
			Assert.True(Near(AmbienceManager.instance.water4base.sharedMaterial.GetColor("_BaseColor"), zone.WaterDay));
			Assert.True(Near(CameraManager.cam.backgroundColor, zone.FogColorDay * 1.02f));
			// Beyond every zone's influence the default zone's values hold, not black.
			Game.Run("hold W 40");
			Until(() => Near(RenderSettings.fogColor, Helpers.GetColorFromRGBA(123, 127, 152, 140)));
		}

		// The camera flying into the swamp's region changes the soundtrack to the region's (the goblins'), and flying
		// back into the village's to the village's.
		[Fact]
		public void Entering_a_region_plays_its_soundtrack()
		{
			if (Game.Isolate(this))
				return;
			Level();
			Assert.Equal("Human", SoundManager.instance.currentTrack.name);
			Game.Run("hold W 10");
			Assert.Equal(1, SoundManager.currentSoundtrackIndex);
			Assert.Equal("Goblin", SoundManager.instance.currentTrack.name);
			Game.Run("hold S 10");
			Assert.Equal(0, SoundManager.currentSoundtrackIndex);
			Assert.Equal("Human", SoundManager.instance.currentTrack.name);
		}

		// Every 180 s day turns to night: the torches light, night lights and fog take the zone's night values.
		[Fact]
		public void Night_falls_after_three_minutes()
		{
			if (Game.Isolate(this))
				return;
			Level();
			Light torch = GameObject.Find(Torch + "/Point light").light;
			Assert.False(AmbienceManager.isNighttime);
			Assert.Equal(0f, torch.intensity);
			Game.Run("wait 190");
			Assert.True(AmbienceManager.isNighttime);
			Assert.Equal(1.02f, torch.intensity);
			Assert.True(GameObject.Find(Torch).GetComponent<ParticleEmitter>().emit);
			AmbienceZone village = GameObject.Find("AmbientZone_Village").GetComponent<AmbienceZone>();
			AnimateLight lantern = GameObject.Find(Level1Ambience.TavernLantern).GetComponent<AnimateLight>();
			Until(() => Mathf.Abs(lantern.dampening - village.NightlightIntensityNight) < 0.01f && Near(RenderSettings.fogColor, village.FogColorNight));
		}

		// N forces the night: the cycle starts again from then, so the night lasts its full 180 s.
		[Fact]
		public void Forced_night_lasts_a_whole_cycle()
		{
			if (Game.Isolate(this))
				return;
			Level();
			Game.Run("wait 100", "key N");
			Assert.True(AmbienceManager.isNighttime);
			Assert.Equal(1.02f, GameObject.Find(Torch + "/Point light").light.intensity);
			Game.Run("wait 175");
			Assert.True(AmbienceManager.isNighttime);
		}

		// The portrait and advisor lights take the zone's portrait intensity, within 10 units.
		[Fact]
		public void Portrait_lights_follow_the_ambience()
		{
			if (Game.Isolate(this))
				return;
			Level();
			Until(() => Mathf.Abs(LightingManager.characterPortraitLight.intensity - 0.9f) < 0.01f);
			Assert.Equal(LightingManager.characterPortraitLight.intensity, LightingManager.characterAdvisorLight.intensity);
			Assert.Equal(10f, LightingManager.characterAdvisorLight.range);
		}

		// Props show their near model close to the camera, the far one further off, nothing beyond the culling range.
		[Fact]
		public void Props_switch_level_of_detail_and_cull_with_distance()
		{
			if (Game.Isolate(this))
				return;
			Level();
			string[] props = { "Cart", "Mill Pond Reeds", "Old Watchtower" };
			bool[,] shown = { { true, false }, { false, true }, { false, false } };
			for (int i = 0; i < props.Length; i++)
			{
				ObjectCulling prop = GameObject.Find("Village Props/" + props[i]).GetComponent<ObjectCulling>();
				Assert.Equal(shown[i, 0], prop.LOD0[0].enabled);
				Assert.Equal(shown[i, 1], prop.LOD1[0].enabled);
				Assert.Equal(i == 2, prop.isCulled);
			}
		}

		// Billboards turn to the camera: the pine about its trunk only, the signpost fully.
		[Fact]
		public void Billboards_face_the_camera()
		{
			if (Game.Isolate(this))
				return;
			Level();
			Transform cam = CameraManager.activeCameraTransform;
			Transform pine = GameObject.Find("Village Props/Billboard Pine").transform;
			Vector3 toCamera = cam.position - pine.position;
			toCamera.y = 0;
			Assert.True(Vector3.Angle(pine.forward, toCamera) < 1f);
			Assert.Equal(0f, pine.forward.y, 3);
			Transform sign = GameObject.Find("Village Props/Billboard Signpost").transform;
			Assert.True(Vector3.Angle(sign.forward, -cam.forward) < 1f);
		}

		// I opens and closes the inventory: ten dialog sounds borrow pooled effects, and every one goes back to the pool
		// once its clip has played (or is lent again).
		[Fact]
		public void Object_pool_lends_sound_effects_and_takes_every_one_back()
		{
			if (Game.Isolate(this))
				return;
			Level();
			List<GameObject> pool = ObjectPoolManager.instance.pooledObjects[0];
			for (int i = 0; i < 10; i++)
				Game.Run("key I");
			List<GameObject> dialog = new List<GameObject>();
			foreach (ObjectPoolSoundEffect effect in UnityEngine.Object.FindObjectsOfType(typeof(ObjectPoolSoundEffect)))
				if (effect.audioSource.clip != null && effect.audioSource.clip.name.StartsWith("event_dialog"))
					dialog.Add(effect.gameObject);
			Assert.Equal(10, dialog.Count);
			Game.Run("wait 2");
			Assert.All(dialog, effect => Assert.True(pool.Contains(effect) || effect.activeSelf));
		}

		// The intro's cut-scene camera takes over culling and the audio listener; afterwards the game camera has them back.
		[Fact]
		public void Culling_and_listening_follow_the_active_camera()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30", "click " + Menu + "/Button Tutorial");
			Until(MouseManager.GameMode.CUTSCENE);
			Game.Run("wait 1");
			Assert.Same(CameraManager.camCutscene.transform, ObjectCullingManager.instance.camTransform);
			Assert.Same(CameraManager.camCutscene.transform, SoundManager.audioListenerHolder.parent);
			Game.Run("key Escape");
			Until(MouseManager.GameMode.FREEPLAY);
			Assert.Same(CameraManager.cam.transform, ObjectCullingManager.instance.camTransform);
			Assert.Same(CameraManager.cam.transform, SoundManager.audioListenerHolder.parent);
		}

		// Dragging the mouse draws the selection rectangle: a faint quad and its four edges; releasing ends it.
		[Fact]
		public void Drag_selection_draws_the_rectangle_and_its_outline()
		{
			if (Game.Isolate(this))
				return;
			Level();
			Game.Run("drag 200 150 600 450");
			IList<GL.Batch> drawn = GL.drawnThisFrame;
			Assert.Equal(2, drawn.Count);
			Assert.Equal(new Vector3(600, 450, 0), drawn[0].vertices[2]);
			Vector3[] corners = { new Vector3(200, 150, 0), new Vector3(600, 150, 0), new Vector3(600, 450, 0), new Vector3(200, 450, 0) };
			for (int edge = 0; edge < 4; edge++)
			{
				Assert.Equal(corners[edge], drawn[1].vertices[2 * edge]);
				Assert.Equal(corners[(edge + 1) % 4], drawn[1].vertices[2 * edge + 1]);
			}
			Game.Run("release");
			Assert.Empty(GL.drawnThisFrame);
		}

		// The ambience manager going away stops its blending thread and waits for it.
		[Fact]
		public void Ambience_thread_ends_with_its_manager()
		{
			if (Game.Isolate(this))
				return;
			Level();
			Thread blending = AmbienceManager.activeThread;
			Assert.True(blending.IsAlive);
			UnityEngine.Object.Destroy(AmbienceManager.instance.gameObject);
			Game.Run("wait 0.1");
			Assert.False(blending.IsAlive);
			Assert.Null(AmbienceManager.activeThread);
		}
	}
}
