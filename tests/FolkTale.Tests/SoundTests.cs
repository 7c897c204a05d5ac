// The sound jobs (issue 16, notes A1–A16), each played through Player's scenes, frames and steps. The clips are blank
// placeholders (1 s long): nothing is heard, the game's sound state shows what plays.
using System.Collections.Generic;
using FolkTale.Player;
using UnityEngine;
using Xunit;

namespace FolkTale.Tests
{
	public class SoundTests
	{
		const string Audio = "Panel_Preferences/Settings Audio/Column ";

		// The pooled sound effect playing the clip whose name starts so, or null.
		static ObjectPoolSoundEffect Heard(string clip)
		{
			foreach (ObjectPoolSoundEffect effect in Object.FindObjectsOfType(typeof(ObjectPoolSoundEffect)))
				if (effect.gameObject.activeInHierarchy && effect.lastClipName != null && effect.lastClipName.StartsWith(clip))
					return effect;
			return null;
		}

		// The tutorial level from the main menu, its intro skipped: free play.
		static void Play()
		{
			Game.Start();
			Game.Run("wait 30", "click Panel_MainMenu/Menu Options/Button Tutorial");
			for (int i = 0; i < 600 && !GameManager.isGameStarted; i++)
				Game.Run("wait 0.1");
			Game.Run("wait 1", "key Escape");
			for (int i = 0; i < 100 && MouseManager.instance.currentGameMode != MouseManager.GameMode.FREEPLAY; i++)
				Game.Run("wait 0.1");
			Assert.Equal(MouseManager.GameMode.FREEPLAY, MouseManager.instance.currentGameMode);
		}

		[Fact]
		public void The_sound_library_loads_at_start()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30");
			Assert.True(SoundManager.isInitialized);
			Assert.Equal(1332, SoundManager.instance.sfxClips.Count);
			Assert.Equal("event_dialog_open(Clone)", ((AudioClip)SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_open"]).name);
			Assert.Equal(145, SoundManager.groups.Count);
			Assert.Equal(19, SoundManager.clipDurations.Count);
		}

		[Fact]
		public void The_mixing_desk_streams_the_soundtrack_and_fades_it_in()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			while (!SoundManager.isInitialized || SoundManager.instance.currentTrack == null)
				Game.Run("wait 0.03");
			Game.Run("wait 0.03");
			SoundManager sound = SoundManager.instance;
			Assert.Equal(new string[] { "Human", "Goblin", "Lava", "Snow Mountains", "Tavern", "Monastery" }, sound.tracks.ConvertAll(t => t.name).ToArray());
			MixerChannel neutral = sound.currentTrack.channels[0];
			Assert.Equal("Soundtrack_Human_Neutral", neutral.source.clip.name);
			Assert.Contains(neutral.source.GetComponent<ObjectPoolSoundEffect>(), SoundManager.streamingSounds);
			Assert.InRange(neutral.source.volume, 0f, 0.2f);
			Game.Run("wait 1");
			Assert.Equal(0.3f, neutral.source.volume, 3);
			Assert.True(neutral.isPlaying);
			Assert.False(sound.currentTrack.channels[1].isPlaying);
		}

		[Fact]
		public void A_clip_plays_at_the_effects_volume_and_its_sound_object_goes_back_to_the_pool()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30", "click Panel_MainMenu/Menu Options/Button Options", "click Panel_Preferences/Base/Tabs/Tab: Audio",
				"slider " + Audio + "Left/02 Slider_Audio_SoundEffectsVolume 0.5", "click Panel_Preferences/Base/Button Close");
			SoundManager sound = SoundManager.instance;
			AudioClip clip = (AudioClip)sound.sfxClips["chest_open"];
			int pooled = ObjectPoolManager.instance.pooledObjects[0].Count;
			ObjectPoolSoundEffect effect = sound.Play(clip, new Vector3(10, 0, 20), 0.8f, 1.2f, false, -1, 75f, false, 64);
			bool played = false;
			effect.Played += delegate { played = true; };
			Assert.Equal(new Vector3(10, 0, 20), effect.transform.position);
			Assert.Equal(0.4f, effect.audioSource.volume, 3);
			Assert.Equal(1.2f, effect.audioSource.pitch);
			Assert.Equal(75f, effect.audioSource.maxDistance);
			Assert.Equal(64, effect.audioSource.priority);
			Assert.True(effect.audioSource.isPlaying);
			// a monophonic play of a clip that is playing is refused, and accepted again once it has ended
			Assert.Null(sound.Play(clip, Vector3.zero, 1f, true));
			Game.Run("wait 1.1");
			Assert.True(played);
			Assert.False(effect.gameObject.activeSelf);
			Assert.Equal(pooled, ObjectPoolManager.instance.pooledObjects[0].Count);
			Assert.NotNull(sound.Play(clip, Vector3.zero, 1f, true));
		}

		[Fact]
		public void The_soundtrack_starts_again_when_its_clip_has_run_out()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			while (!SoundManager.isInitialized || SoundManager.instance.currentTrack == null)
				Game.Run("wait 0.03");
			MixerChannel neutral = SoundManager.instance.currentTrack.channels[0];
			Game.Run("wait 136.4");
			Assert.False(neutral.source.isPlaying);
			Game.Run("wait 0.4");
			Assert.True(neutral.isPlaying);
			Assert.True(neutral.source.isPlaying);
			Assert.Equal("Soundtrack_Human_Neutral", neutral.source.clip.name);
			Assert.Equal(0.3f, neutral.source.volume, 3);
			Assert.Equal(7, ObjectPoolManager.instance.pooledObjects[0].Count);
			// the restarted channel fades as before: 1/5 of full volume a second for a 5 s crossfade
			SoundManager.instance.ChangeSoundtrackTheme(SoundManager.Mood.Battle, 5);
			Game.Run("wait 0.5");
			Assert.Equal(0.2f, neutral.volume, 2);
		}

		[Fact]
		public void The_audio_preferences_set_the_soundtrack_volume_and_mute()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30", "click Panel_MainMenu/Menu Options/Button Options", "click Panel_Preferences/Base/Tabs/Tab: Audio",
				"slider " + Audio + "Left/01 Slider_Audio_SoundtrackVolume 0.5", "wait 0.2");
			MixerChannel neutral = SoundManager.instance.currentTrack.channels[0];
			Assert.Equal(0.15f, neutral.source.volume, 3);
			Game.Run("check " + Audio + "Right/01 Checkbox_Mute true");
			Assert.Equal(0f, AudioListener.volume);
		}

		[Fact]
		public void A_voice_group_plays_one_line_at_a_time_each_once_a_round_in_one_shuffled_order()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30");
			SoundGroup farmer = SoundManager.groups["Farmer Selection"];
			List<string> heard = new List<string>();
			for (int i = 0; i < 8; i++)
			{
				farmer.Play("", Vector3.zero);
				ObjectPoolSoundEffect line = Heard("human-farmer-selection-");
				farmer.Play("", Vector3.zero);
				Assert.Same(line, Heard("human-farmer-selection-"));
				Assert.True(SoundGroup.isMediumPrioritySpeaking);
				heard.Add(line.lastClipName);
				Game.Run("wait 1.1");
				Assert.False(SoundGroup.isMediumPrioritySpeaking);
			}
			Assert.Equal(4, new HashSet<string>(heard.GetRange(0, 4)).Count);
			Assert.Equal(heard.GetRange(0, 4), heard.GetRange(4, 4));
		}

		[Fact]
		public void A_high_priority_voice_silences_the_others_and_halves_the_other_groups_until_it_ends()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30");
			int finished = 0;
			SoundGroup.AdvisorFinished += delegate { finished++; };
			SoundManager.groups["Human Beeyard"].Play("", Vector3.zero);
			ObjectPoolSoundEffect bees = Heard("amb_bees_buzz");
			Assert.Equal(0.25f, bees.audioSource.volume);
			SoundManager.groups["Human Advisor Resource Lost"].Play("", Vector3.zero);
			Assert.NotNull(Heard("human-advisor-resource-lost-"));
			SoundManager.groups["Farmer Selection"].Play("", Vector3.zero);
			Assert.Null(Heard("human-farmer-selection-"));
			Game.Run("wait 0.5");
			Assert.Equal(0.125f, bees.audioSource.volume, 3);
			Game.Run("wait 1");
			Assert.Equal(1, finished);
			Assert.False(SoundGroup.isHighPrioritySpeaking);
			Assert.Equal(0.25f, bees.audioSource.volume, 3);
			// a fade to silence stops the group's sounds
			SoundManager.groups["Human Beeyard"].Fade(0f, 1f);
			Game.Run("wait 1.1");
			Assert.False(bees.gameObject.activeSelf);
		}

		[Fact]
		public void An_advisor_line_plays_from_its_asset_bundle_for_its_length()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30");
			int finished = 0;
			SoundGroup.AdvisorFinished += delegate { finished++; };
			NGUIAdvisor.instance.Speak("en/voiceacting-quests.unity3d", "tutorial-2-windmill", new string[] { "TUTORIAL_2" }, new float[] { 13.06f });
			Game.Run("wait 0.1");
			Assert.True(AssetBundleManager.instance.cache.ContainsKey("en/voiceacting-quests.unity3d"));
			ObjectPoolSoundEffect line = Heard("tutorial-2-windmill");
			Assert.Equal("tutorial-2-windmill", line.audioSource.clip.name);
			Assert.Contains(line, SoundManager.streamingSounds);
			// while the advisor speaks, the villagers' voices wait
			Assert.True(SoundGroup.isHighPrioritySpeaking);
			SoundManager.groups["Farmer Selection"].Play("", Vector3.zero);
			Assert.Null(Heard("human-farmer-selection-"));
			Game.Run("wait 12.9");
			Assert.Equal(0, finished);
			Game.Run("wait 0.2");
			Assert.Equal(1, finished);
			Assert.False(line.gameObject.activeSelf);
			Assert.DoesNotContain(line, SoundManager.streamingSounds);
		}

		[Fact]
		public void A_streamed_sound_stopped_by_name_fades_out_and_goes_back_to_the_pool()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30");
			SoundManager.groups["Human Advisor Quests"].Play("tutorial-3-wheat", Vector3.zero, "en/voiceacting-quests.unity3d", 128);
			Game.Run("wait 0.1");
			ObjectPoolSoundEffect line = Heard("tutorial-3-wheat");
			SoundManager.instance.StopSound("tutorial-3-wheat");
			Game.Run("wait 0.5");
			Assert.InRange(line.audioSource.volume, 0.4f, 0.6f);
			Game.Run("wait 0.6");
			Assert.False(line.gameObject.activeSelf);
			Assert.DoesNotContain(line, SoundManager.streamingSounds);
		}

		[Fact]
		public void Shuffled_picks_never_repeat_the_last_sound_nor_come_back_empty()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30");
			List<string> two = new List<string> { "ambient/animal/amb_owl_01", "ambient/animal/amb_owl_02" };
			string last = "";
			for (int i = 0; i < 200; i++)
			{
				string next = SoundManager.GetRandomSoundName(two, last);
				Assert.Contains(next, two);
				Assert.NotEqual(last, next);
				last = next;
			}
			// RoundRobinShuffle: every sound once a round, a new order each round
			SoundGroup ghost = SoundManager.groups["Impacts Ghost"];
			List<string> heard = new List<string>();
			for (int i = 0; i < 12; i++)
			{
				ghost.Play("", Vector3.zero);
				heard.Add(Heard("ghost_attack_0").lastClipName);
				Game.Run("wait 1.1");
			}
			for (int round = 0; round < 3; round++)
				Assert.Equal(4, new HashSet<string>(heard.GetRange(round * 4, 4)).Count);
			Assert.NotEqual(heard.GetRange(0, 4), heard.GetRange(4, 4));
			Assert.NotEqual(heard[3], heard[4]);
			Assert.NotEqual(heard[7], heard[8]);
		}

		// The river's bed loops at its volume times the preference times its probe's influence, which falls off with the
		// camera's distance from the probe (nothing outside its radius); the fire bed, whose cottage probes are off, is silent.
		[Fact]
		public void Ambient_emitters_loop_as_loud_as_their_probes_and_muffled_indoors()
		{
			if (Game.Isolate(this))
				return;
			Play();
			AudioSource river = GameObject.Find(Level1Sound.Emitters + Level1Sound.River).GetComponent<AmbientSFX>().audioSource;
			AudioSource fire = GameObject.Find(Level1Sound.Emitters + Level1Sound.Fire).GetComponent<AmbientSFX>().audioSource;
			Transform probe = GameObject.Find(Level1Sound.RiverProbe).transform;
			Assert.Equal("amb_river(Clone)", river.clip.name);
			Assert.True(river.isPlaying && river.loop);
			Assert.Equal(0f, river.volume);
			Game.Run("hold W 2", "wait 2");
			float d = Vector3.Distance(CameraManager.activeCameraTransform.position, probe.position);
			Assert.InRange(d, 20f, 90f);
			Assert.Equal(0.5f * (1f - d * d / (100f * 100f)), river.volume, 3);
			Assert.Equal(0f, fire.volume);
			Assert.Equal(22000f, river.GetComponent<AudioLowPassFilter>().cutoffFrequency);
			Game.Run("key V");
			Assert.Equal(1000f, river.GetComponent<AudioLowPassFilter>().cutoffFrequency);
		}
	}
}
