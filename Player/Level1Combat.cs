// Level 1's objects for combat, loot, keys and the player's items, east of the village in the view the camera
// gives when drawn back ("hold X 1"): the village's ambience zone spawns (at StartGame) three militiamen and a wizard of
// the player's and, at the goblins' camp, the witchdoctor and an archer, and south of it a goblin sapper, out of each
// other's radar until sent at one another; keys and a potion lie in the grass by a chest that wants the bronze key, the
// monastery's strongbox with the dwarven key, the dwarven portcullis and its lock, the slave cage, the Tesla coil and the
// dwarven rune. The object pool gets what these jobs take from it: the characters, their missiles and the sapper's
// bombs, the aggressor records, the corpse's loot emitter and the enemy's floating name (the wizard is the spells'
// helper's prefab). A clip is one asset shared by every character that plays it, the cut-scene's actors included: each
// class adds its animation events to the first character initialised. No art.
using System.Collections.Generic;
using UnityEngine;

namespace FolkTale.Player
{
	public static class Level1Combat
	{
		public const string Militia = "Human Militia_Prefab";
		public const string Archer = "Goblin Archer_Prefab";
		public const string Witchdoctor = "Goblin Witchdoctor_Prefab";
		public const string Wizard = "Human Wizard_Prefab";	// Level1Spells builds it
		public const string Sapper = "Goblin Sapper_Prefab";
		public const string Bomb = "GoblinSapper_Bomb_Prefab";
		public const string Corpse = "Corpse Loot Emitter";
		public const string Aggressor = "AIAggressor_Prefab";

		public const string ChestName = "Loot Chest";
		public const string StrongboxName = "Monastery Strongbox";
		public const string LockName = "Dwarven Portcullis Lock";
		public const string PortcullisName = "Dwarven Portcullis";
		public const string CageName = "Slave Cage";
		public const string Coil = "Tesla Coil";
		public const string Rune = "Dwarven Rune";

		public const string MilitiaSpawn = "Prefab SpawnPoint Human Militia";
		public const string ArcherSpawn = "Prefab SpawnPoint Goblin Archer";
		public const string WitchdoctorSpawn = "Prefab SpawnPoint Goblin Witchdoctor Camp";
		public const string WizardSpawn = "Prefab SpawnPoint Human Wizard East";
		public const string SapperSpawn = "Prefab SpawnPoint Goblin Sapper";

		static readonly string[] militiaClips = {
			"human_militia_idle_0", "human_militia_idle_1", "human_militia_idle_2", "human_militia_walking", "human_militia_running",
			"human_militia_melee_attack_0", "human_militia_melee_attack_1", "human_militia_melee_attack_2", "human_militia_melee_attack_3",
			"human_militia_melee_idle", "human_militia_collapse", "human_dazed_polearm", "human_knockdown_polearm" };

		static readonly string[] goblinClips = {
			"goblin_idle_0", "goblin_walking", "goblin_running", "goblin_melee_attack_0", "goblin_melee_attack_1", "goblin_melee_attack_2",
			"goblin_melee_attack_3", "goblin_melee_idle", "goblin_collapse", "goblin_knockdown", "goblin_dazed",
			"goblin_ranged_attack_0", "goblin_ranged_idle", "goblin_magic_attack_0" };

		// The sapper's clips; its class adds the bomb's release to its throw ("lobbing").
		static readonly string[] sapperClips = {
			"goblin_idle_0", "goblin_walking", "goblin_running", "goblin_melee_idle", "goblin_collapse", "goblin_knockdown", "goblin_dazed",
			"lobbing" };

		// One clip per name for the whole run, as one asset.
		static readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

		// After the rest of the level.
		public static void Build()
		{
			Level1.Spawn(MilitiaSpawn, Militia, new Vector3(330, 5, 300), 3, CharacterBase.Allegience.ORDER);
			Level1.Spawn(WizardSpawn, Wizard, new Vector3(340, 5, 340), 1, CharacterBase.Allegience.ORDER);
			Level1.Spawn(WitchdoctorSpawn, Witchdoctor, new Vector3(480, 5, 300), 1, CharacterBase.Allegience.CHAOS);
			Level1.Spawn(ArcherSpawn, Archer, new Vector3(480, 5, 420), 1, CharacterBase.Allegience.CHAOS);
			Level1.Spawn(SapperSpawn, Sapper, new Vector3(460, 5, 180), 1, CharacterBase.Allegience.CHAOS);

			Pickup("Loot Key Bronze", ClassificationManager.ClassificationType.ItemKeyBronze, new Vector3(350, 5, 265));
			Pickup("Loot Key Slaver", ClassificationManager.ClassificationType.ItemKeySlaver, new Vector3(356, 5, 268));
			Pickup("Loot Potion Health", ClassificationManager.ClassificationType.ItemPotionHealth, new Vector3(344, 5, 262));
			Chest(new Vector3(365, 5, 255));
			Strongbox(new Vector3(375, 5, 275));
			Lock(new Vector3(385, 5, 245));
			Cage(new Vector3(345, 5, 240));
			Trigger<WorldInteractionObject>(Coil, new Vector3(355, 5, 228), ClassificationManager.ClassificationType.ItemQuest, "Tessla Coils");
			Trigger<WorldInteractionObjectDwarvenRune>(Rune, new Vector3(372, 5, 228), ClassificationManager.ClassificationType.CharacterGolemGuardian, "")
				.worldAnnouncementText = "The rune sleeps while the golem stands guard";

			// The cut-scene's actors play the same clips as the pooled characters of their class.
			foreach (Character actor in GameObject.Find("CutScenes").GetComponentsInChildren<Character>(true))
				Clips(actor);
		}

		// A key or potion lying on the ground (Loot.type, serialized though hidden in the Inspector): a click picks it up.
		static void Pickup(string name, ClassificationManager.ClassificationType type, Vector3 position)
		{
			GameObject go = Clickable(Inactive(name), position);
			go.tag = "Loot";
			go.AddComponent<Loot>().type = type;
			Live(go);
		}

		// A collider the mouse picks, on the layer the MouseManager ranks above the ground (the corpses' layer).
		static GameObject Clickable(GameObject go, Vector3 position)
		{
			go.transform.position = position;
			go.layer = 2;
			go.AddComponent<BoxCollider>().size = new Vector3(3, 3, 3);
			return go;
		}

		// A chest that opens with a bronze key: the lid, particles, light and coins it shows, and in front of it the point a
		// unit is sent to (its collider is what the player clicks), whose interaction makes the chest react.
		static void Chest(Vector3 position)
		{
			GameObject root = Inactive(ChestName);
			root.transform.position = position;
			LootChest chest = root.AddComponent<LootChest>();
			chest.keyRequired = ClassificationManager.ClassificationType.ItemKeyBronze;
			chest.chestLid = Scenes.Node(root, "Lid").transform;
			chest.particles = Scenes.Node(root, "Particles");
			chest.pointLight = Scenes.Add<Light>(root, "Point light").gameObject;
			chest.goldCoins = Scenes.Node(root, "Gold Coins");
			WorldInteractionObject point = Interaction<WorldInteractionObject>(Scenes.Node(root, "Interaction Point"), position);
			point.reactorObject = root.transform;
			point.animationNameActor = "work_pickup";
			chest.worldInteractionObject = point;
			Live(root);
		}

		// The object whose interaction point is itself, clickable, working for a second.
		static T Interaction<T>(GameObject go, Vector3 position) where T : WorldInteractionObject
		{
			Clickable(go, position);
			T point = go.AddComponent<T>();
			point.interactionPoint = go.transform;
			point.interactionDuration = 1f;
			return point;
		}

		// A box in the monastery holding the dwarven key (its loot profile), opened where it stands.
		static void Strongbox(Vector3 position)
		{
			GameObject go = Inactive(StrongboxName);
			Interaction<WorldInteractionObjectPickup>(go, position).classificationType = ClassificationManager.ClassificationType.LootProfileMonasteryDwarvenKey;
			Live(go);
		}

		// The dwarven portcullis (a portal closing the way, shut at start) and the lock that opens it with the dwarven key.
		static void Lock(Vector3 position)
		{
			GameObject portcullis = Inactive(PortcullisName);
			portcullis.transform.position = position + new Vector3(0, 0, -8);
			portcullis.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
			portcullis.AddComponent<AIPortal>().enabledOnStartup = true;
			Live(portcullis);

			GameObject go = Inactive(LockName);
			WorldInteractionObjectLock lockObject = Interaction<WorldInteractionObjectLock>(go, position);
			lockObject.keyType = ClassificationManager.ClassificationType.ItemKeyDwarven;
			lockObject.lockType = ClassificationManager.ClassificationType.AchievementDwarvenPortcullis;
			lockObject.gameEvent = StatisticsManager.GameEvent.ObjectActivated;
			lockObject.consumesKeyOnUnlock = true;
			lockObject.worldAnnouncementText = "The Dwarven Portcullis opens";
			lockObject.portalToUnlock = portcullis.GetComponent<AIPortal>();
			Live(go);
		}

		// The goblins' cage with a villager in it; its door swings open.
		static void Cage(Vector3 position)
		{
			GameObject go = Inactive(CageName);
			WorldInteractionObjectSlaveCage cage = Interaction<WorldInteractionObjectSlaveCage>(go, position);
			cage.slave = Scenes.Node(go, "Slave");
			cage.animationRootObject = Scenes.Node(go, "Door").transform;
			Live(go);
		}

		// An object the player clicks (the Tesla coil's lever, the dwarven rune) whose interaction point beside it is an event
		// trigger: the unit sent there sets off the statistic the quests wait for.
		static T Trigger<T>(string name, Vector3 position, ClassificationManager.ClassificationType type, string eventName) where T : WorldInteractionObject
		{
			GameObject go = Clickable(Inactive(name), position);
			T clicked = go.AddComponent<T>();
			WorldInteractionObjectEventTrigger trigger = Scenes.Add<WorldInteractionObjectEventTrigger>(go, "Interaction Point");
			trigger.transform.position = position + new Vector3(4, 0, 0);
			trigger.interactionPoint = trigger.transform;
			trigger.interactionDuration = 1f;
			trigger.classificationType = type;
			trigger.gameEvent = StatisticsManager.GameEvent.ObjectActivated;
			trigger.eventName = eventName;
			clicked.interactionPoint = trigger.transform;
			Live(go);
			return clicked;
		}

		// Built inactive, woken (Awake) once its Inspector fields are set, as a scene loads.
		static GameObject Inactive(string name)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			return go;
		}

		static void Live(GameObject go)
		{
			Level1.Deserialized(go);
			go.SetActive(true);
		}

		// The prefabs these jobs take from the object pool, each with the copies the pool makes at start.
		public static void AddToPool(List<GameObject> prefabs, List<int> buffers)
		{
			Add(prefabs, buffers, Character<CharacterHumanMilitia>(Militia), 6);	// and the controls' squad
			Add(prefabs, buffers, Character<CharacterGoblinArcher>(Archer), 2);
			Add(prefabs, buffers, Character<CharacterGoblinWarrior>(Level1Spells.Goblin), 0);	// the spells' helper adds its copies
			GameObject witchdoctor = Character<CharacterGoblinWitchdoctor>(Witchdoctor);
			witchdoctor.GetComponent<Character>().ammoSpawnPosition = Scenes.Node(witchdoctor, "Mesh/Ammo Spawn Position").transform;
			Add(prefabs, buffers, witchdoctor, 1);
			GameObject sapper = Character<CharacterGoblinSapper>(Sapper);
			sapper.GetComponent<Character>().ammoSpawnPosition = Scenes.Node(sapper, "Mesh/Ammo Spawn Position").transform;
			sapper.GetComponent<Character>().ammoSpawnPosition.localPosition = new Vector3(0, 5, 1);
			Add(prefabs, buffers, sapper, 1);
			Add(prefabs, buffers, SapperBomb(), 4);
			Add(prefabs, buffers, Ammo("GoblinArcher_Arrow_Prefab", null), 8);
			Add(prefabs, buffers, Ammo("Prefab Ammo Poison", "Impact Particle Emitter"), 8);
			Add(prefabs, buffers, Ammo("Prefab Ammo Searing Light", null), 8);
			Add(prefabs, buffers, Ammo("Prefab Ammo Fireball", "Explosion Cloud Particle Emitter"), 4);
			Add(prefabs, buffers, Engine.NewPrefab(Aggressor).AddComponent<AIAggressor>().gameObject, 16);
			Add(prefabs, buffers, CorpseEmitter(), 8);	// the level's fallen loot droppers lie a minute
			Add(prefabs, buffers, EnemyStatus(), 4);
		}

		static void Add(List<GameObject> prefabs, List<int> buffers, GameObject prefab, int copies)
		{
			foreach (GameObject other in prefabs)
				if (other.name == prefab.name)
					return;
			prefabs.Add(prefab);
			buffers.Add(copies);
		}

		// A character the MouseManager picks by its tag, with the clips its class plays.
		static GameObject Character<T>(string name) where T : Character
		{
			GameObject prefab = Engine.NewPrefab(name);
			prefab.tag = "NPC";
			Clips(Level1.Actor<T>(prefab, "", Vector3.zero));
			return prefab;
		}

		static void Clips(Character character)
		{
			string[] names = character is CharacterHumanMilitia ? militiaClips
				: character is CharacterGoblinSapper ? sapperClips
				: character is CharacterGoblinArcher || character is CharacterGoblinWitchdoctor || character is CharacterGoblinWarrior ? goblinClips
				: null;
			if (names == null)
				return;
			Animation animation = character.aiAnimation.animationRootObject.animation;
			foreach (string clip in names)
			{
				AnimationClip shared;
				if (!clips.TryGetValue(clip, out shared))
					clips[clip] = shared = new AnimationClip();
				animation.AddClip(shared, clip);
			}
		}

		// The name, level and health shown over an enemy the pointer is on.
		static GameObject EnemyStatus()
		{
			GameObject prefab = Engine.NewPrefab("Panel_EnemyStatus");
			Scenes.Add<UILabel>(prefab, NGUI_EnemyStatus.CHILD_LABEL_NAME);
			Scenes.Add<UILabel>(prefab, NGUI_EnemyStatus.CHILD_LABEL_LEVEL);
			Scenes.Add<UISlider>(prefab, NGUI_EnemyStatus.CHILD_SLIDER_HEALTH);
			Scenes.Add<UISprite>(prefab, NGUI_EnemyStatus.CHILD_SPRITE_TOUGHNESS);
			prefab.AddComponent<NGUI_EnemyStatus>();
			return prefab;
		}

		// A missile the ranged attackers take from the pool, with its trail and the impact emitter their code looks up by name.
		static GameObject Ammo(string name, string impactEmitter)
		{
			GameObject prefab = Engine.NewPrefab(name);
			prefab.AddComponent<TrailRenderer>();
			prefab.AddComponent<AmmoRangedStraight>();
			if (impactEmitter != null)
				Scenes.Add<ParticleEmitter>(prefab, impactEmitter);
			return prefab;
		}

		// The sapper's bomb: thrown, its drag brings it down near the foe; it bursts on what it first hits, hurting the thrower's
		// foes around, its mesh hidden and its cloud emitting, and goes back to the pool three seconds later.
		static GameObject SapperBomb()
		{
			GameObject prefab = Engine.NewPrefab(Bomb);
			prefab.AddComponent<Rigidbody>().drag = 1f;
			prefab.AddComponent<SphereCollider>().radius = 0.5f;
			Scenes.Add<ParticleEmitter>(prefab, "Explosion Cloud Particle Emitter");
			ExplodeOnCollision bomb = prefab.AddComponent<ExplodeOnCollision>();
			bomb.projectileRenderer = Scenes.Add<MeshRenderer>(prefab, "Mesh").transform;
			bomb.damageMin = 10;
			bomb.damageMax = 20;
			bomb.damageType = ClassificationManager.DamageType.Fire;
			bomb.hideOnImpact = true;
			return prefab;
		}

		// The loot a dead character leaves: its collider is where the player double-clicks.
		static GameObject CorpseEmitter()
		{
			GameObject prefab = Engine.NewPrefab(Corpse);
			prefab.AddComponent<CapsuleCollider>();
			prefab.AddComponent<ParticleSystem>();
			prefab.AddComponent<global::Corpse>();
			return prefab;
		}
	}
}
