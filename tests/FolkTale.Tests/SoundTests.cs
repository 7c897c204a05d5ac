// The sound jobs through Player's scenes, frames and steps. The clips are 1 s blank
// placeholders: nothing is heard, the game's sound state shows what plays.
using System.Collections.Generic;
using FolkTale.Player;
using UnityEngine;
using Xunit;

namespace FolkTale.Tests
{
	public class SoundTests
	{
		const string Audio = "Panel_Preferences/Settings Audio/Column ";
		const string Quests = "en/voiceacting-quests.unity3d";

		// The active pooled sound effect whose clip name starts so, or null.
		static ObjectPoolSoundEffect Heard(string clip)
		{
			// Pooled effects stay in the scene once they go back to the pool, only deactivated, so
			// activeInHierarchy keeps finished sounds out. StartsWith lets a caller name a family
			// of numbered clips, and the first active match found is returned.
			foreach (ObjectPoolSoundEffect effect in Object.FindObjectsOfType(typeof(ObjectPoolSoundEffect)))
				if (effect.gameObject.activeInHierarchy && effect.lastClipName != null && effect.lastClipName.StartsWith(clip))
					return effect;
			return null;
		}

		// The main menu, once the soundtrack has started.
		static void Menu()
		{
			Game.Start();
			// This waits at most 600 steps of 0.1 s, a minute, for the manager and its first
			// track. The loop ends either way, so a game that never starts fails an assert later
			// instead of hanging.
			for (int i = 0; i < 600 && (!SoundManager.isInitialized || SoundManager.instance.currentTrack == null); i++)
				Game.Run("wait 0.1");
			// These two seconds let the soundtrack's fade-in, about a second long in the first
			// test, finish before tests read its volume of 0.3.
			Game.Run("wait 2");
		}

		// The tutorial level from the main menu, its intro skipped: free play.
		static void Play()
		{
			Menu();
			Game.Run("wait 10", "click Panel_MainMenu/Menu Options/Button Tutorial");
			for (int i = 0; i < 600 && !GameManager.isGameStarted; i++)
				Game.Run("wait 0.1");
			// Escape skips the level's intro. The loop after it allows up to 10 s for free play.
			Game.Run("wait 1", "key Escape");
			for (int i = 0; i < 100 && MouseManager.instance.currentGameMode != MouseManager.GameMode.FREEPLAY; i++)
				Game.Run("wait 0.1");
		}

		[Fact]
		public void At_start_the_library_loads_and_the_mixing_desk_streams_the_soundtrack_and_fades_it_in()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			// This polls in 0.03 s steps, not Menu's 0.1 s and 2 s, so the fade-in is caught near
			// its start: at most 0.2 here and 0.3 a second later.
			while (!SoundManager.isInitialized || SoundManager.instance.currentTrack == null)
				Game.Run("wait 0.03");
			Game.Run("wait 0.03");
			SoundManager sound = SoundManager.instance;
			// These counts pin the loaded library, so adding or removing a clip, group or track
			// changes them.
			Assert.Equal(1332, sound.sfxClips.Count);
			Assert.Equal(145, SoundManager.groups.Count);
			Assert.Equal(6, sound.tracks.Count);
			MixerChannel neutral = sound.currentTrack.channels[0];
			Assert.Equal("Soundtrack_Human_Neutral", neutral.source.clip.name);
			Assert.Contains(neutral.source.GetComponent<ObjectPoolSoundEffect>(), SoundManager.streamingSounds);
			Assert.InRange(neutral.source.volume, 0f, 0.2f);
			Game.Run("wait 1");
			Assert.Equal(0.3f, neutral.source.volume, 3);
			// At start only the neutral channel plays. Channel 1 holds the battle theme, as the
			// fight test shows.
			Assert.False(sound.currentTrack.channels[1].isPlaying);
		}

		// The preferences: soundtrack volume and mute at once; the effects volume at the next sound, which goes back to
		// the pool when its clip has played. A monophonic play of a clip that plays is refused, not once it has ended.
		[Fact]
		public void The_audio_preferences_set_the_volumes_and_a_clip_plays_and_goes_back_to_the_pool()
		{
			if (Game.Isolate(this))
				return;
			Menu();
			Game.Run("click Panel_MainMenu/Menu Options/Button Options", "click Panel_Preferences/Base/Tabs/Tab: Audio",
				"slider " + Audio + "Left/01 Slider_Audio_SoundtrackVolume 0.5", "slider " + Audio + "Left/02 Slider_Audio_SoundEffectsVolume 0.5", "wait 0.2");
			SoundManager sound = SoundManager.instance;
			// The full soundtrack volume of 0.3 times the slider's 0.5 gives 0.15.
			Assert.Equal(0.15f, sound.currentTrack.channels[0].source.volume, 3);
			Game.Run("check " + Audio + "Right/01 Checkbox_Mute true");
			Assert.Equal(0f, AudioListener.volume);

			AudioClip clip = (AudioClip)sound.sfxClips["chest_open"];
			int pooled = ObjectPoolManager.instance.pooledObjects[0].Count;
			ObjectPoolSoundEffect effect = sound.Play(clip, Vector3.zero, 0.8f, 1.2f, false, -1, 75f);
			// While muted, Play still returns an effect, at volume 0.
			Assert.Equal(0f, effect.audioSource.volume);
			Game.Run("check " + Audio + "Right/01 Checkbox_Mute false");
			effect = sound.Play(clip, Vector3.zero, 0.8f, 1.2f, false, -1, 75f);
			// Play's 0.8 times the effects slider's 0.5 gives 0.4. Pitch 1.2 and max distance 75
			// are taken from the call.
			Assert.Equal(0.4f, effect.audioSource.volume, 3);
			Assert.Equal(1.2f, effect.audioSource.pitch);
			Assert.Equal(75f, effect.audioSource.maxDistance);
			// With the last argument true, Play returns null while the same clip still plays. The
			// same call succeeds once the 1 s clip has ended.
			Assert.Null(sound.Play(clip, Vector3.zero, 1f, true));
			// 1.1 s is longer than the 1 s clips, so both effects have ended and returned to the
			// pool, which is back to the count taken before the first Play.
			Game.Run("wait 1.1");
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
			// The two waits bracket the clip's end. The source is stopped at 136.4 s and playing
			// again at full volume 0.4 s later, so a longer first wait would miss the gap.
			Game.Run("wait 136.4");
			Assert.False(neutral.source.isPlaying);
			Game.Run("wait 0.4");
			Assert.True(neutral.isPlaying && neutral.source.isPlaying);
			Assert.Equal(0.3f, neutral.source.volume, 3);
			// the restarted channel fades as before: 1/5 of full volume a second for a 5 s crossfade
			SoundManager.instance.ChangeSoundtrackTheme(SoundManager.Mood.Battle, 5);
			Game.Run("wait 0.5");
			Assert.Equal(0.2f, neutral.volume, 2);
		}

		// A villager's voice group: one line at a time, every line once a round in one shuffled order. A high-priority
		// voice silences the medium ones and halves the lower groups until it ends.
		[Fact]
		public void Voice_groups_take_turns_and_a_high_priority_voice_ducks_the_others()
		{
			if (Game.Isolate(this))
				return;
			Menu();
			SoundGroup farmer = SoundManager.groups["Farmer Selection"];
			List<string> heard = new List<string>();
			// Eight plays spaced 1.1 s apart, so each 1 s line has ended, make two rounds of the
			// group's four lines.
			for (int i = 0; i < 8; i++)
			{
				farmer.Play("", Vector3.zero);
				ObjectPoolSoundEffect line = Heard("human-farmer-selection-");
				// A second Play while the line still runs is dropped and starts no other line.
				farmer.Play("", Vector3.zero);
				Assert.Same(line, Heard("human-farmer-selection-"));
				heard.Add(line.lastClipName);
				Game.Run("wait 1.1");
			}
			Assert.Equal(4, new HashSet<string>(heard.GetRange(0, 4)).Count);
			// The second round repeats the first round's order: this group keeps one shuffled
			// order, unlike Impacts Ghost.
			Assert.Equal(heard.GetRange(0, 4), heard.GetRange(4, 4));

			int finished = 0;
			SoundGroup.AdvisorFinished += delegate { finished++; };
			SoundManager.groups["Human Beeyard"].Play("", Vector3.zero);
			ObjectPoolSoundEffect bees = Heard("amb_bees_buzz");
			// 0.25 is the beeyard's undimmed volume.
			Assert.Equal(0.25f, bees.audioSource.volume);
			SoundManager.groups["Human Advisor Resource Lost"].Play("", Vector3.zero);
			farmer.Play("", Vector3.zero);
			// A medium-priority voice is refused outright while the advisor speaks, not queued.
			Assert.Null(Heard("human-farmer-selection-"));
			Game.Run("wait 0.5");
			// The lower-priority beeyard is halved, 0.25 to 0.125, until the advisor's line ends.
			// Its volume is restored by the time AdvisorFinished has fired once.
			Assert.Equal(0.125f, bees.audioSource.volume, 3);
			Game.Run("wait 1");
			Assert.Equal(1, finished);
			Assert.Equal(0.25f, bees.audioSource.volume, 3);
		}

		// The advisor speaks (as Quest.Begin has it): the line comes from the quests' asset bundle and plays for its
		// length, while the villagers' voices wait.
		[Fact]
		public void An_advisor_line_plays_from_its_asset_bundle_for_its_length()
		{
			if (Game.Isolate(this))
				return;
			Menu();
			int finished = 0;
			SoundGroup.AdvisorFinished += delegate { finished++; };
			// The last argument gives the line's length, 13.06 s, which decides when it ends.
			NGUIAdvisor.instance.Speak(Quests, "tutorial-2-windmill", new string[] { "TUTORIAL_2" }, new float[] { 13.06f });
			Game.Run("wait 0.1");
			Assert.True(AssetBundleManager.instance.cache.ContainsKey(Quests));
			ObjectPoolSoundEffect line = Heard("tutorial-2-windmill");
			Assert.Equal("tutorial-2-windmill", line.audioSource.clip.name);
			Assert.Contains(line, SoundManager.streamingSounds);
			Assert.True(SoundGroup.isHighPrioritySpeaking);
			SoundManager.groups["Farmer Selection"].Play("", Vector3.zero);
			Assert.Null(Heard("human-farmer-selection-"));
			// 0.1 + 12.9 = 13.0 s is still under 13.06, so nothing has finished. 0.2 s more passes
			// it.
			Game.Run("wait 12.9");
			Assert.Equal(0, finished);
			Game.Run("wait 0.2");
			Assert.Equal(1, finished);
			Assert.False(line.gameObject.activeSelf);
		}

		// The player closes the advisor: its line fades out in a second and stops. A line stopped by its name
		// (SoundManager.StopSound, which nothing in the game calls) fades out at one volume unit a second.
		[Fact]
		public void An_advisor_line_closed_or_stopped_by_name_fades_out()
		{
			if (Game.Isolate(this))
				return;
			Menu();
			NGUIAdvisor.instance.Speak(Quests, "tutorial-3-wheat", new string[] { "TUTORIAL_3" }, new float[] { 16.62f });
			Game.Run("wait 2");
			ObjectPoolSoundEffect line = Heard("tutorial-3-wheat");
			Game.Run("click Panel_Advisor/Button Close", "wait 0.2");
			// 0.2 s into a one-second fade the volume is between 0.5 and 0.95. At 0.2 + 0.9 = 1.1
			// s the line has stopped.
			Assert.InRange(line.audioSource.volume, 0.5f, 0.95f);
			Game.Run("wait 0.9");
			Assert.False(line.gameObject.activeSelf);
			Assert.False(SoundGroup.isHighPrioritySpeaking);

			NGUIAdvisor.instance.Speak(Quests, "tutorial-4-farmer", new string[] { "TUTORIAL_4" }, new float[] { 6.8f });
			Game.Run("wait 0.1");
			line = Heard("tutorial-4-farmer");
			SoundManager.instance.StopSound("tutorial-4-farmer");
			Game.Run("wait 0.5");
			// From volume 1 at one unit a second, 0.5 s leaves about 0.5. At 1.1 s in all the line
			// is stopped and gone from streamingSounds.
			Assert.InRange(line.audioSource.volume, 0.4f, 0.6f);
			Game.Run("wait 0.6");
			Assert.False(line.gameObject.activeSelf);
			Assert.DoesNotContain(line, SoundManager.streamingSounds);
		}

		// A random pick never repeats the last name (after five unlucky tries it gives none); RoundRobinShuffle plays every sound once a
		// round, in a new order each round.
		[Fact]
		public void Shuffled_picks_never_repeat_the_last_sound()
		{
			if (Game.Isolate(this))
				return;
			Menu();
			List<string> two = new List<string> { "ambient/animal/amb_owl_01", "ambient/animal/amb_owl_02" };
			string last = "";
			for (int i = 0; i < 200; i++)
			{
				string next = SoundManager.GetRandomSoundName(two, last);
				// An empty string is the give-up result after five unlucky tries. It is skipped
				// and last is kept, so the no-repeat check still holds.
				if (next == "")
					continue;
				Assert.Contains(next, two);
				Assert.NotEqual(last, next);
				last = next;
			}
			SoundGroup ghost = SoundManager.groups["Impacts Ghost"];
			List<string> heard = new List<string>();
			// Twelve plays make three rounds of the group's four sounds.
			for (int i = 0; i < 12; i++)
			{
				ghost.Play("", Vector3.zero);
				heard.Add(Heard("ghost_attack_0").lastClipName);
				Game.Run("wait 1.1");
			}
			for (int round = 0; round < 3; round++)
				Assert.Equal(4, new HashSet<string>(heard.GetRange(round * 4, 4)).Count);
			Assert.NotEqual(heard.GetRange(0, 4), heard.GetRange(4, 4));
			// A new round never opens with the sound the previous round ended on.
			Assert.NotEqual(heard[3], heard[4]);
		}

		// The river's bed loops as loud as its probe says: volume × (1 − d²/r²) with d the camera's distance from the
		// probe, nothing outside its radius; muffled indoors (V). The fire bed, whose cottage probes are off, is silent.
		[Fact]
		public void Ambient_emitters_loop_as_loud_as_their_probes_and_muffled_indoors()
		{
			if (Game.Isolate(this))
				return;
			Play();
			AudioSource river = GameObject.Find(Level1Sound.Emitters + Level1Sound.River).GetComponent<AmbientSFX>().audioSource;
			AudioSource fire = GameObject.Find(Level1Sound.Emitters + Level1Sound.Fire).GetComponent<AmbientSFX>().audioSource;
			Assert.True(river.isPlaying && river.loop);
			// At the start the camera is outside the probe's radius, so the bed loops at volume 0.
			Assert.Equal(0f, river.volume);
			Game.Run("hold W 2", "wait 2");
			float d = Vector3.Distance(CameraManager.activeCameraTransform.position, GameObject.Find(Level1Sound.RiverProbe).transform.position);
			// Keeping d inside the radius of 100 keeps the formula in force. For example, d = 60
			// gives 0.5 × (1 − 3600/10000) = 0.32.
			Assert.InRange(d, 20f, 90f);
			Assert.Equal(0.5f * (1f - d * d / (100f * 100f)), river.volume, 3);
			Assert.Equal(0f, fire.volume);
			// The low-pass filter is open at 22000 Hz outdoors, and V drops its cutoff to 1000 Hz.
			Assert.Equal(22000f, river.GetComponent<AudioLowPassFilter>().cutoffFrequency);
			Game.Run("key V");
			Assert.Equal(1000f, river.GetComponent<AudioLowPassFilter>().cutoffFrequency);
		}

		// The knight and the goblins in the northern field fight, within 500 of the camera: each swing's animation event
		// plays a sword swing by name; the soundtrack turns to battle (its channel fades in, the neutral one out and
		// stops) and back once the fight is over.
		[Fact]
		public void A_fight_plays_swings_and_turns_the_soundtrack_to_battle_and_back()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Track track = SoundManager.instance.currentTrack;
			List<ObjectPoolSoundEffect> swings = new List<ObjectPoolSoundEffect>();
			// This runs up to 10 s, until the mood is battle and at least one swing has been
			// heard. Each new active swing effect is collected once.
			for (int i = 0; i < 100 && (SoundManager.currentMood != SoundManager.Mood.Battle || swings.Count == 0); i++)
			{
				Game.Run("wait 0.1");
				ObjectPoolSoundEffect swing = Heard("weapon_Swordswing0");
				if (swing != null && !swings.Contains(swing))
					swings.Add(swing);
			}
			Assert.NotEmpty(swings);
			foreach (ObjectPoolSoundEffect swing in swings)
			{
				// Swings get a varied volume and pitch, so only their ranges are checked.
				Assert.InRange(swing.audioSource.volume, 0.6f, 0.8f);
				Assert.InRange(swing.audioSource.pitch, 0.9f, 1.1f);
			}
			// Two seconds let the crossfade finish: battle at 0.3 and the neutral channel stopped.
			Game.Run("wait 2");
			Assert.Equal("Soundtrack_Human_Battle", track.channels[1].source.clip.name);
			Assert.Equal(0.3f, track.channels[1].source.volume, 3);
			Assert.False(track.channels[0].isPlaying);
			for (int i = 0; i < 60 && SoundManager.currentMood == SoundManager.Mood.Battle; i++)
				Game.Run("wait 1");
			Game.Run("wait 2");
			Assert.Equal(0.3f, track.channels[0].source.volume, 3);
			Assert.False(track.channels[1].isPlaying);
		}

		// The tavern's track while the camera (flown low through its door) is inside it, then the one before; the old
		// track fades out and stops.
		[Fact]
		public void Entering_the_tavern_plays_its_track_and_leaving_it_the_one_before()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Track human = SoundManager.instance.currentTrack;
			Game.Run("hold Z 10", "hold S 0.6", "wait 1");
			// Still outside the tavern, the track has not changed.
			Assert.Same(human, SoundManager.instance.currentTrack);
			Game.Run("hold A 1.5");
			Track inn = SoundManager.instance.currentTrack;
			Assert.Equal("Tavern", inn.name);
			Game.Run("wait 3");
			Assert.Equal("Soundtrack_Ambient_Tavern", inn.channels[inn.activeChannel].source.clip.name);
			Assert.Equal(0.3f, inn.channels[inn.activeChannel].volume, 3);
			Assert.False(human.channels[0].isPlaying || human.channels[1].isPlaying);
			// Flying back out hands the track to the one before, and 3 s later the tavern's
			// channels have stopped.
			Game.Run("hold A 0.5", "wait 2");
			Assert.Same(human, SoundManager.instance.currentTrack);
			Game.Run("wait 3");
			Assert.Equal(0.3f, human.channels[human.activeChannel].volume, 3);
			Assert.False(inn.channels[0].isPlaying || inn.channels[1].isPlaying);
		}
	}
}
