// Level 1's special abilities and spells. The village's ambience zone spawns (at StartGame) a wizard, a monk and
// a militiaman in front of the camera, away from everyone else; in the northern field ("hold A 4") a knight and a wizard
// with the goblin warriors they fight, a goblins' hidden trap and, out of their radar, a witchdoctor; east, a knight by
// the golem guardian's lair and a goblins' camp beyond the golem's reach. The object pool gets the units and what their
// spells take from it: the freeze that grows on a frozen enemy, the shield and dazed effects, the particle rigs. Every
// class plays the clips its code names; a clip is one asset shared by all who play it, the cut-scene's actors included
// (each class adds its animation events to the first character initialised). The golem guardian starts a quest by name
// when it shuts down. No art.
using System.Collections.Generic;
using UnityEngine;

namespace FolkTale.Player
{
	public static class Level1Spells
	{
		public const string Wizard = "Human Wizard_Prefab";
		public const string Monk = "Human Monk_Prefab";
		public const string Knight = "Human Knight_Prefab";
		public const string Militia = "Human Militia_Prefab";
		public const string Witchdoctor = "Goblin Witchdoctor_Prefab";
		public const string Goblin = "Goblin Warrior_Prefab";
		public const string GolemQuest = "Story: Iron Golem Inserting The Gem";

		// CharacterHumanWizard respawns a fallen wizard at the spawn point of this name.
		public const string WizardSpawn = "Prefab SpawnPoint Human Wizard - Camphry Mageflower";

		public static readonly Vector3 Village = new Vector3(160, 5, 355);
		public static readonly Vector3 Field = new Vector3(190, 5, 600);
		public static readonly Vector3 Lair = new Vector3(525, 5, 588);
		public static readonly Vector3 Camp = new Vector3(600, 5, 480);

		/// <summary>
		/// Keyed by the class's short type name, so a subclass that is not listed gets no clips.
		/// </summary>
		static readonly Dictionary<string, string[]> classClips = new Dictionary<string, string[]>
		{
			{ "CharacterHumanWizard", new string[] { "human_wizard_idle_0", "human_wizard_idle_1", "human_wizard_walking", "human_wizard_running",
				"human_wizard_melee_staff_attack_0", "human_wizard_melee_staff_attack_1", "human_wizard_melee_staff_attack_2",
				"human_wizard_melee_staff_attack_3", "human_wizard_ranged_magic_attack_1", "human_wizard_ranged_magic_attack_2",
				"human_wizard_ranged_magic_attack_3", "human_wizard_ranged_magic_attack_4", "human_wizard_melee_staff_idle",
				"human_wizard_collapse", "human_wizard_spell_mageshield", "human_wizard_spell_detecttraps", "human_wizard_spell_fireball",
				"human_wizard_spell_freeze", "human_wizard_spell_searinglight", "human_wizard_drink_potion", "human_wizard_sense" } },
			{ "CharacterHumanMonk", new string[] { "idle_0", "idle_1", "idle_2", "walking", "running", "melee_staff_attack_0",
				"melee_staff_attack_1", "melee_staff_attack_2", "melee_staff_attack_3", "melee_staff_idle", "collapse", "spell_healing_full" } },
			{ "CharacterHumanKnight", new string[] { "human_knight_idle_0", "human_knight_idle_1", "human_knight_idle_2", "human_knight_idle_3",
				"human_knight_walking", "human_knight_running", "human_knight_melee_attack_0", "human_knight_melee_attack_1",
				"human_knight_melee_attack_2", "human_knight_melee_attack_3", "human_knight_melee_idle", "human_knight_collapse",
				"human_knight_dazed", "human_knight_knockdown", "human_knight_special_shieldbash", "human_knight_special_taunt_0",
				"human_knight_special_taunt_1", "human_knight_special_taunt_2" } },
			{ "CharacterHumanMilitia", new string[] { "spell_healing_full" } },
			{ "CharacterGoblinWitchdoctor", new string[] { "goblin_idle_0", "goblin_walking", "goblin_running", "goblin_melee_attack_0",
				"goblin_magic_attack_0", "goblin_melee_idle", "goblin_collapse", "goblin_knockdown", "goblin_dazed", "spell_ensnare" } },
			{ "CharacterSpellFreeze", new string[] { "growing", "idle", "melee_attack_0", "collapse" } },
			{ "CharacterGolemGuardian", new string[] { "golem_idle_0", "golem_walking", "golem_running", "golem_melee_attack_0",
				"golem_melee_attack_1", "golem_melee_attack_2", "golem_melee_attack_3", "golem_melee_idle", "golem_collapse",
				"golem_special_poundground", "golem_special_shock", "golem_shutdown" } },
		};

		// The abilities' clips that last longer than their last event (the queue cuts an ability's clip short by its
		// cross-fade when another ability waits): their length in seconds, marked by an event nothing receives.
		static readonly Dictionary<string, float> lengths = new Dictionary<string, float>
		{
			{ "human_knight_special_shieldbash", 2f }, { "human_wizard_spell_detecttraps", 2f }, { "human_wizard_spell_fireball", 2f },
			{ "human_wizard_drink_potion", 4.2f }, { "golem_special_shock", 7.2f }, { "golem_special_poundground", 3.8f },
			{ "spell_healing_full", 4.8f },
		};

		// One clip per name for the whole run, as one asset.
		static readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

		// After the rest of the level: the spawn points (the level finds them by their tag), the clips of the golem and of
		// the cut-scene's actors of these classes (the golem's quest is a story quest: Level1Quests).
		public static void Build()
		{
			// This wizard stands at (160, 5, 345), 10 back in z from the village point. The
			// militiaman stands 10 forward, at (160, 5, 365).
			Level1.Spawn(WizardSpawn, Wizard, Village + new Vector3(0, 0, -10), 1, CharacterBase.Allegience.ORDER);
			Level1.Spawn("Prefab SpawnPoint Human Monk", Monk, Village, 1, CharacterBase.Allegience.ORDER);
			Level1.Spawn("Prefab SpawnPoint Human Militia Village", Militia, Village + new Vector3(0, 0, 10), 1, CharacterBase.Allegience.ORDER);
			Level1.Spawn("Prefab SpawnPoint Human Knight", Knight, Field, 1, CharacterBase.Allegience.ORDER);
			Level1.Spawn("Prefab SpawnPoint Human Wizard Field", Wizard, Field + new Vector3(0, 0, -12), 1, CharacterBase.Allegience.ORDER);
			// Two goblins stand at (220, 5, 600), 30 along x from the field's knight.
			Level1.Spawn("Prefab SpawnPoint Goblin Warrior Field", Goblin, Field + new Vector3(30, 0, 0), 2, CharacterBase.Allegience.CHAOS);
			Level1.Spawn("Prefab SpawnPoint Human Knight Lair", Knight, Lair, 1, CharacterBase.Allegience.ORDER);
			Level1.Spawn("Prefab SpawnPoint Goblin Warrior Camp", Goblin, Camp, 2, CharacterBase.Allegience.CHAOS);
			// The witchdoctor stands at (190, 5, 770), 170 along z beyond the field.
			Level1.Spawn("Prefab SpawnPoint Goblin Witchdoctor", Witchdoctor, Field + new Vector3(0, 0, 170), 1, CharacterBase.Allegience.CHAOS);

			// A goblins' trap by the field, hidden by the trap manager until the wizard detects it.
			GameObject trap = new GameObject("Goblin Trap");
			// The trap sits at (160, 5, 630).
			trap.transform.position = Field + new Vector3(-30, 0, 30);
			trap.AddComponent<MeshRenderer>();
			Level1.Deserialized(trap.AddComponent<Trap>().gameObject);

			Clips(GameObject.Find("The Iron Golem").GetComponent<Character>());
			// The true argument includes inactive children, so cut-scene actors not yet shown also
			// get their clips.
			foreach (Character actor in GameObject.Find("CutScenes").GetComponentsInChildren<Character>(true))
				Clips(actor);
		}

		// The pool's prefabs, each with the copies the pool makes at start. The militiaman and the goblins are the combat
		// helper's prefabs when the pool has them already: they get the copies and the clips these jobs add.
		public static void AddToPool(List<GameObject> prefabs, List<int> buffers)
		{
			Add(prefabs, buffers, Wizard, 3, delegate { return Unit<CharacterHumanWizard>(Wizard); });	// and the combat's
			Add(prefabs, buffers, Monk, 1, delegate { return Unit<CharacterHumanMonk>(Monk); });
			Add(prefabs, buffers, Knight, 2, delegate { return Unit<CharacterHumanKnight>(Knight); });
			Add(prefabs, buffers, Militia, 1, delegate { return Unit<CharacterHumanMilitia>(Militia); });
			Add(prefabs, buffers, Goblin, 4, delegate { return Unit<CharacterGoblinWarrior>(Goblin); });
			Add(prefabs, buffers, Witchdoctor, 1, delegate { return Unit<CharacterGoblinWitchdoctor>(Witchdoctor); });
			Add(prefabs, buffers, "Spell_Freeze_Prefab", 4, delegate { return Unit<CharacterSpellFreeze>("Spell_Freeze_Prefab"); });
			Add(prefabs, buffers, "Spell_MageShield_Prefab", 2, delegate { return Effect("Spell_MageShield_Prefab"); });
			Add(prefabs, buffers, "Spell_Dazed_Prefab", 4, delegate { return Effect("Spell_Dazed_Prefab", "dazed", "shock"); });
			Add(prefabs, buffers, "SpellEffectRig_Freeze_Prefab", 2, delegate { return Rig<ParticleFX>("SpellEffectRig_Freeze_Prefab"); });
			Add(prefabs, buffers, "SpellEffectRig_ArcaneSparkle_Prefab", 2, delegate { return Rig<ParticleFX>("SpellEffectRig_ArcaneSparkle_Prefab"); });
			Add(prefabs, buffers, "SpellEffectRig_Freeze_IceShardShatter_Prefab", 4,
				delegate { return Rig<ParticleFXIceShardShatter>("SpellEffectRig_Freeze_IceShardShatter_Prefab"); });
		}

		/// <summary>
		/// Called only when the pool has no prefab of that name, so nothing is built twice.
		/// </summary>
		delegate GameObject Make();

		static void Add(List<GameObject> prefabs, List<int> buffers, string name, int copies, Make make)
		{
			// prefabs and buffers run in step: buffers[i] is the copy count of prefabs[i].
			for (int i = 0; i < prefabs.Count; i++)
				if (prefabs[i].name == name)
				{
					// A prefab already in the pool keeps its own count and gets these copies on
					// top. A pool entry of 2 becomes 5 with the wizard's 3.
					buffers[i] += copies;
					Character character = prefabs[i].GetComponent<Character>();
					// Effects and rigs have no Character and get no clips.
					if (character != null)
						Clips(character);
					return;
				}
			// Appended to both lists together so their indices stay matched.
			prefabs.Add(make());
			buffers.Add(copies);
		}

		// A unit as the level's characters are built, tagged as the mouse picks units, with its class's clips.
		static GameObject Unit<T>(string name) where T : Character
		{
			GameObject prefab = Engine.NewPrefab(name);
			prefab.tag = "NPC";
			T unit = Level1.Actor<T>(prefab, "", Vector3.zero);
			Clips(unit);
			CharacterHumanWizard wizard = unit as CharacterHumanWizard;
			if (wizard != null)	// the staff's orb, the freeze's casting rig follows it
				Scenes.Node(wizard.staff.gameObject, "Wizard Staff Orb Particle Emitter");
			return prefab;
		}

		/// <summary>
		/// Adds each listed clip that the character's Animation lacks, taking the run's shared
		/// asset of that name.
		/// </summary>
		internal static void Clips(Character character)
		{
			string[] names;
			// A class without an entry keeps only the clips it already has.
			if (!classClips.TryGetValue(character.GetType().Name, out names))
				return;
			Animation animation = character.aiAnimation.animationRootObject.animation;
			foreach (string name in names)
			{
				// A clip already on the model under this name is left in place, not swapped for
				// the shared one.
				if (animation[name] != null)
					continue;
				AnimationClip shared;
				if (!clips.TryGetValue(name, out shared))
				{
					// Made on first request only. Every later character gets this same instance,
					// so animation events one class adds reach everyone who plays it.
					clips[name] = shared = new AnimationClip();
					float length;
					if (lengths.TryGetValue(name, out length))
					{
						// The end event is added once, when the asset is made, so later characters
						// never double it.
						AnimationEvent end = new AnimationEvent();
						end.time = length;
						end.functionName = "ClipEnd";
						// No receiver is required, so nothing errors when no component handles
						// ClipEnd.
						end.messageOptions = SendMessageOptions.DontRequireReceiver;
						shared.AddEvent(end);
					}
				}
				animation.AddClip(shared, name);
			}
		}

		// A spell's visible part on its target (SpellEffect, with the clips it plays), pooled.
		static GameObject Effect(string name, params string[] effectClips)
		{
			GameObject prefab = Engine.NewPrefab(name);
			prefab.AddComponent<ObjectBase>();
			prefab.AddComponent<SpellEffect>();
			// Only effects that play clips get an Animation. The mage shield gets none.
			if (effectClips.Length > 0)
			{
				Animation animation = prefab.AddComponent<Animation>();
				foreach (string clip in effectClips)
					animation.AddClip(new AnimationClip(), clip);
			}
			return prefab;
		}

		// A particle rig (ParticleFX) with its emitter, pooled.
		static GameObject Rig<T>(string name) where T : ParticleFX
		{
			GameObject prefab = Engine.NewPrefab(name);
			prefab.AddComponent<ObjectBase>();
			prefab.AddComponent<T>();
			Scenes.Add<ParticleSystem>(prefab, "Particles");
			return prefab;
		}
	}
}
