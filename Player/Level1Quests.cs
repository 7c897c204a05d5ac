// Level 1's quests and world events, as Quest, QuestPart, QuestManager, QuestGiver and QuestCompletionPoint
// read them: the chain from the level's first quest (exploring to the bridge, where Grim Discovery plays and then begins
// the barracks tutorial the advisor speaks), the story quests the quest givers west of the village and the golem guardian
// begin (each plays its cut-scene; the reunion's leads to the victory), the trigger at Urzal's temple, a door and the
// interior of the tavern, the hawk, the barbican's explosion and rockfall, the village's chickens and the training dummy.
// Quest texts are localization keys (the language database has none of them: the key shows). No art.
using System.Collections.Generic;
using UnityEngine;
using Type = ClassificationManager.ClassificationType;
using Event = StatisticsManager.GameEvent;

namespace FolkTale.Player
{
	/// <summary>
	/// Names, positions and the Quests root shared by this level's quest setup. quests is set by
	/// Build and used by every helper that makes or finds a quest.
	/// </summary>
	public static class Level1Quests
	{
		public const string Urzal = "Goblin Slavemaster Urzal_Prefab";
		public const string Camphry = "Hero Camphry Mageflower_Prefab";
		public const string Chicken = "Animal Chicken_Prefab";
		public const string Dummy = "Training Dummy_Prefab";

		public const string Explore = "Tutorial 19: Explore";
		public const string Barracks = "Tutorial 17: Barracks";
		public const string Marker = "Quest Marker Bridge";
		public const string Tavern = "Human Tavern_Prefab ( USE THIS FOR PREFAB UPDATES )";
		public const string HawkName = "Hawk";
		public static readonly Vector3 Bridge = new Vector3(270, 5, 450);

		// The quest givers north-west of the village, off the villagers' ways, where the player sends them.
		public static readonly Vector3 GiverCamphry = new Vector3(90, 5, 440);
		public static readonly Vector3 GiverTesla = new Vector3(110, 5, 470);
		public static readonly Vector3 GiverCage = new Vector3(130, 5, 500);
		// Urzal's temple, further off: a unit that comes within its radar's range of it sets it off.
		public static readonly Vector3 Temple = new Vector3(40, 5, 600);

		static GameObject quests;

		// After the rest of the level: the Quests object with the level's first quests, the CutScenes object, the
		// buildings and the camera are there.
		public static void Build()
		{
			// Must come first. World() reads the barbican rig's "Explode" clip, and the barracks
			// part below finds the portal "Portals/Portal: Barbican"; both are made by the
			// cut-scenes' Build.
			Level1CutScenes.Build();
			quests = GameObject.Find("Quests");

			// Exploring: the camera flies to the marker at the bridge; then Grim Discovery plays, whose end begins the
			// barracks tutorial.
			// Grim Discovery, once watched, opens the barracks on the construction menu.
			Quest grim = Story("Story: Grim Discovery", Event.CutSceneWatched, null);
			// Story has already activated the quest, so the default search, which skips inactive
			// children, finds its single part.
			grim.GetComponentInChildren<QuestPart>().buttonsToActivateOnCompletion = new string[] { "Barracks" };
			Quest explore = NewQuest(Explore, "QUEST_TUTORIAL19_GOAL", grim);
			explore.isTutorial = true;
			// The statistic is the quest's own name. The bridge part is done once a QuestCompleted
			// count for Explore is over 0.
			QuestPart bridge = Part(explore, "QUEST_TUTORIAL19_PART_BRIDGE", Type.Quest, Event.QuestCompleted, Explore);
			bridge.worldLocation = Bridge;
			// Both objects are created inactive; this part shows them when exploring begins.
			bridge.activeObjects = new Transform[] { CompletionPoint(explore, Bridge).transform, Rockfall().transform };
			Live(explore);

			// No next quests passes an empty array, so barracks chains to nothing.
			Quest barracks = NewQuest(Barracks, "QUEST_TUTORIAL17_GOAL");
			barracks.isTutorial = true;
			barracks.isVisibleInQuestLog = true;
			barracks.voiceoverSfxName = "tutorial-17-barracks";
			barracks.advisorDialogueLines = new string[] { "QUEST_TUTORIAL17_ADVISOR_0", "QUEST_TUTORIAL17_ADVISOR_1" };
			barracks.advisorDuration = new float[] { 4f, 5f };
			QuestPart build = Part(barracks, "QUEST_TUTORIAL17_PART_BUILD", Type.BuildingHumanBarracks, Event.BuildingCompleted, "");
			build.portals = new AIPortal[] { GameObject.Find("Portals/Portal: Barbican").GetComponent<AIPortal>() };
			Volunteer(build);
			Live(barracks);

			// The level's first quest leads to the exploring.
			Find("Story: Grim Discovery Prelude").nextChainQuests = new Quest[] { explore };

			// The story quests that the quest givers begin.
			Giver("Quest Giver Camphry", GiverCamphry, Story("Story: Introducing Camphry Mageflower", Event.HeroMet, null));
			Giver("Quest Giver Tesla Coils", GiverTesla, Story("Tesla Coil Array", Event.CutSceneWatched, null));
			// The argument is built first, so the victory quest exists before the reunion chains
			// to it.
			Giver("Quest Giver Slave Cage", GiverCage, Story("Story: Reunion", Event.CutSceneWatched, Story("Story: Victory", Event.CutSceneWatched, null)));
			// The golem guardian begins its own when it shuts down.
			Story(Level1Spells.GolemQuest, Event.CutSceneWatched, null);

			// Urzal's temple: whoever walks in (not the camera) sets off his scene.
			GameObject temple = World("WorldEvents/Slavemaster Urzal", Temple);
			temple.AddComponent<SphereCollider>().isTrigger = true;
			// The trigger only fires within 6 units of the temple point.
			temple.GetComponent<SphereCollider>().radius = 6f;
			temple.AddComponent<WorldEventSlavemasterUrzal>().cutsceneName = "Story: Slavemaster Urzal";

			World();
			Chickens();

			// Camphry Mageflower, the hero the barbican's scene recruits: he waits by the tavern, not yet on the
			// player's side, and comes when the village's zone is first entered.
			GameObject camphrySpawn = World("Prefab SpawnPoint Hero Camphry Mageflower", new Vector3(140, 5, 395));
			// The tag is set before Spawn registers the spawn point.
			camphrySpawn.tag = "SpawnPoint";
			SpawnPoint camphry = Spawn(camphrySpawn, Camphry, 1);
			camphry.allegienceOnSpawn = CharacterBase.Allegience.NEUTRAL;
		}

		// The world around the quests: the tavern's door and interior, the hawk, the barbican's explosion.
		static void World()
		{
			// The tavern's front door opens for whoever comes through it (a villager, or the camera flying in: the camera
			// holder is the radar's centre), and its interior (Level1.Interior) tells the camera it is inside.
			GameObject.Find("CameraHolder").tag = "RadarCenter";
			GameObject tavern = GameObject.Find(Tavern);
			GameObject door = Scenes.Node(tavern, "Doors/Door Front");
			door.transform.localPosition = new Vector3(0, 0, -8);
			// Off while its components go on: a component added to an inactive object doesn't wake
			// until the object is activated, so AIDoor wakes with doorGeometry already set.
			door.SetActive(false);
			door.AddComponent<BoxCollider>().size = new Vector3(18, 16, 6);
			door.AddComponent<AIDoor>().doorGeometry = Scenes.Node(door, "Door_Geometry").transform;
			door.SetActive(true);

			// A hawk circles over the village, flapping and gliding in turn.
			GameObject hawk = World(HawkName, new Vector3(130, 90, 330));
			// Deactivated for the same reason as the door: Hawk wakes with its animation root and
			// bone already assigned.
			hawk.SetActive(false);
			Hawk bird = hawk.AddComponent<Hawk>();
			bird.aiAnimationRoot = Scenes.Add<Animation>(hawk, "Mesh");
			Clips(bird.aiAnimationRoot, "flapping", "idle");
			bird.bn_Root = Scenes.Node(hawk, "Mesh/bn_Root").transform;
			hawk.SetActive(true);

			// The barbican's gate blows up as its rig plays "Explode" (Breaching The Barbican): the clip's event sets off
			// the explosion, whose wreckage and fire show.
			GameObject barbican = GameObject.Find("CutScenes").transform.Find("Rigs/Rig_Barbican").gameObject;
			// The clip was added empty by the cut-scenes' Build. The event is sent to components
			// on the rig's own object, which is why the explosion is added to that same object.
			AddEvent(barbican.animation["Explode"].clip, "Trigger");
			WorldEventExplosion explosion = barbican.AddComponent<WorldEventExplosion>();
			explosion.explosionGeometry = Scenes.Node(barbican, "Explosion Geometry").transform;
			explosion.explosionParticles = Scenes.Node(barbican, "Explosion Particles").transform;
			Scenes.Add<ParticleSystem>(barbican, "Explosion Particles/Fire");
			explosion.explosionProps = Scenes.Node(barbican, "Explosion Props").transform;
			// The wreckage and particles stay hidden until the event sets off the explosion.
			explosion.explosionGeometry.gameObject.SetActive(false);
			explosion.explosionParticles.gameObject.SetActive(false);
		}

		// The rocks that tumble onto the road to the bridge as the exploring begins (its part shows them): their clip's
		// event sets off the rockfall, the boulders fall for 4 s, then rest, and the fallen rocks block the way.
		static GameObject Rockfall()
		{
			GameObject rig = World("WorldEvents/Rockfall", new Vector3(240, 5, 500));
			// Inactive until the exploring part, which lists this rig among its active objects,
			// shows it.
			rig.SetActive(false);
			Animation animation = rig.AddComponent<Animation>();
			Clips(animation, "Rockfall");
			// Made the animation's default clip.
			animation.clip = animation["Rockfall"].clip;
			AddEvent(animation.clip, "Trigger");
			WorldEventRockfall rockfall = rig.AddComponent<WorldEventRockfall>();
			rockfall.boulders = Scenes.Node(rig, "Boulders").transform;
			for (int i = 1; i <= 3; i++)
			{
				Rigidbody boulder = Scenes.Add<Rigidbody>(rig, "Boulders/Boulder " + i);
				// The three boulders hang 20 units up, at x -4, 0 and 4. While kinematic, gravity
				// does not move them.
				boulder.transform.localPosition = new Vector3(4 * i - 8, 20, 0);
				boulder.isKinematic = true;
				Scenes.Add<SphereCollider>(boulder, "").radius = 1.5f;
			}
			foreach (string cube in new string[] { "Cube1", "Cube2" })
			{
				Scenes.Add<BoxCollider>(rig, cube).size = new Vector3(4, 4, 4);
				// Each cube gets its collider first and is then hidden.
				rig.transform.Find(cube).gameObject.SetActive(false);
			}
			return rig;
		}

		/// <summary>
		/// A single event, 0.05 s into the clip, calls the named method on the components of the
		/// animation's object.
		/// </summary>
		static void AddEvent(AnimationClip clip, string function)
		{
			AnimationEvent e = new AnimationEvent();
			e.functionName = function;
			e.time = 0.05f;
			clip.AddEvent(e);
		}

		static void Chickens()
		{
			// The village's chickens wander about their coop, and a straw dummy stands for the militia to train on.
			Spawn(World("Prefab SpawnPoint Animal Chicken", new Vector3(95, 5, 345)), Chicken, 2).allegienceOnSpawn = CharacterBase.Allegience.NEUTRAL;
			Spawn(World("Prefab SpawnPoint Training Dummy", new Vector3(60, 5, 250)), Dummy, 1).allegienceOnSpawn = CharacterBase.Allegience.CHAOS;
			GameObject.Find("Prefab SpawnPoint Animal Chicken").tag = "SpawnPoint";
			GameObject.Find("Prefab SpawnPoint Training Dummy").tag = "SpawnPoint";
		}

		/// <summary>
		/// Unlike the cut-scenes' Clips, this adds every name without checking for one already
		/// there.
		/// </summary>
		static void Clips(Animation animation, params string[] names)
		{
			foreach (string name in names)
				animation.AddClip(new AnimationClip(), name);
		}

		// A story quest: it plays the cut-scene of its name, and is done when the scene's statistic is counted (the
		// scene watched, or the hero met at its end); then the next one begins.
		static Quest Story(string name, Event done, Quest next)
		{
			// The goal key comes from the name: "Story: Grim Discovery" gives
			// "QUEST_GRIMDISCOVERY_GOAL" and "Tesla Coil Array" gives "QUEST_TESLACOILARRAY_GOAL".
			// Upper-casing comes first, so the "STORY: " prefix matches.
			Quest quest = NewQuest(name, "QUEST_" + name.ToUpper().Replace("STORY: ", "").Replace(" ", "") + "_GOAL", next);
			quest.hasCutScene = true;
			// A HeroMet quest counts Camphry's class under an empty name. Every other story quest
			// counts the cut-scene under the quest's name.
			if (done == Event.HeroMet)
				Part(quest, "", Type.CharacterHeroCamphryMageflower, done, "");
			else
				Part(quest, "", Type.Cutscene, done, name);
			Live(quest);
			return quest;
		}

		static Quest Find(string name)
		{
			// Searches only the direct children of Quests, and throws if no quest has that name.
			return quests.transform.Find(name).GetComponent<Quest>();
		}

		// A quest being loaded: inactive until its parts and values are in, as Unity wakes it after deserializing.
		static Quest NewQuest(string name, string goal, params Quest[] next)
		{
			// Deactivated before the Quest is added, so the quest doesn't wake until Live.
			GameObject go = Scenes.Node(quests, name);
			go.SetActive(false);
			Quest quest = go.AddComponent<Quest>();
			quest.goalSummary = goal;
			// A null next, as in Story(..., null), gives an empty chain, as does no argument at
			// all. Passing grim gives { grim }.
			quest.nextChainQuests = next.Length == 1 && next[0] == null ? new Quest[0] : next;
			return quest;
		}

		// A part done when the statistic (type, event, name) is over 0.
		static QuestPart Part(Quest quest, string goal, Type type, Event done, string statistic)
		{
			// The quest object is still inactive, so the count includes inactive parts: the first
			// part is "Part 0", the next "Part 1".
			QuestPart part = Scenes.Add<QuestPart>(quest.gameObject, "Part " + quest.GetComponentsInChildren<QuestPart>(true).Length);
			part.goalSummary = goal;
			part.conditionClassificationTypes = new Type[] { type };
			part.conditionStatisticsGameEvents = new Event[] { done };
			part.conditionStatisticNames = new string[] { statistic };
			part.conditionOperands = new QuestPart.ConditionOperand[] { QuestPart.ConditionOperand.GREATERTHAN };
			part.conditionStatisticValues = new int[] { 0 };
			return part;
		}

		static void Live(Quest quest)
		{
			// Deserialized comes before activation, so the quest wakes only after its values are
			// in.
			Level1.Deserialized(quest.gameObject);
			quest.gameObject.SetActive(true);
		}

		// The marker the camera flies into to complete the quest; its part shows it when the quest begins.
		static QuestCompletionPoint CompletionPoint(Quest quest, Vector3 position)
		{
			GameObject go = World(Marker, position);
			go.SetActive(false);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			// A tall 40 × 120 × 40 box, so the camera holder flying in at height still enters it.
			box.size = new Vector3(40, 120, 40);
			Scenes.Node(go, "Quest_QuestionMark");
			QuestCompletionPoint point = go.AddComponent<QuestCompletionPoint>();
			point.quest = quest;
			point.colliderRequiredForCompletion = GameObject.Find("CameraHolder").transform;
			return point;
		}

		// A villager comes to help when the barracks tutorial begins.
		static void Volunteer(QuestPart part)
		{
			GameObject go = Scenes.Node(part.gameObject, "Prefab SpawnPoint Human Peasant Volunteer");
			go.transform.position = new Vector3(150, 5, 300);
			SpawnPoint point = Spawn(go, Level1Controls.Peasant, 1);
			point.isManuallyTriggered = true;
			point.allegienceOnSpawn = CharacterBase.Allegience.ORDER;
		}

		static SpawnPoint Spawn(GameObject go, string prefab, int count)
		{
			go.AddComponent<MeshRenderer>();
			SpawnPoint point = go.AddComponent<SpawnPoint>();
			point.prefabName = prefab;
			// The number of instances this point spawns: 1 for Camphry, 2 for the chickens.
			point.SpawnInstancesMax = count;
			Level1.Deserialized(go);
			return point;
		}

		// A quest giver: a villager of the player's who walks into it begins its quest; its question mark shows until then.
		static void Giver(string name, Vector3 position, Quest quest)
		{
			GameObject go = World(name, position);
			go.SetActive(false);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(8, 10, 8);
			Scenes.Node(go, "Quest_QuestionMark");
			go.AddComponent<QuestGiver>().quests = new List<Quest> { quest };
			go.SetActive(true);
		}

		// A scene object by its '/'-path from the top, placed.
		internal static GameObject World(string path, Vector3 position)
		{
			// Only the first '/' splits. "WorldEvents/Rockfall" gives the root "WorldEvents" and
			// the child "Rockfall". "Hawk" has no '/', so the root itself is placed, and it is
			// created if missing.
			string[] parts = path.Split(new char[] { '/' }, 2);
			// The leading '/' makes Find match root objects only.
			GameObject top = GameObject.Find("/" + parts[0]);
			if (top == null)
				top = new GameObject(parts[0]);
			GameObject go = parts.Length == 1 ? top : Scenes.Node(top, parts[1]);
			go.transform.position = position;
			return go;
		}

		// The pool's prefabs: the quest parts' location blip, the status bar over a highlighted building, Camphry, the
		// chickens, the training dummy and Urzal.
		public static void AddToPool(List<GameObject> prefabs, List<int> buffers)
		{
			GameObject bar = Engine.NewPrefab("Panel_BuildingStatus");
			Scenes.Add<UILabel>(bar, NGUI_BuildingStatus.CHILD_LABEL_NAME);
			Scenes.Add<UILabel>(bar, NGUI_BuildingStatus.CHILD_LABEL_LEVEL);
			Scenes.Add<UISlider>(bar, NGUI_BuildingStatus.CHILD_SLIDER_HEALTH);
			Scenes.Add<UILabel>(bar, NGUI_BuildingStatus.CHILD_LABEL_SPECIALISTS);
			bar.AddComponent<NGUI_BuildingStatus>();
			// The bar is skipped if a prefab of its name is already listed. The prefabs after it
			// are appended unchecked, each with its own count.
			if (!prefabs.Exists(delegate(GameObject p) { return p.name == bar.name; }))
			{
				prefabs.Add(bar);
				buffers.Add(3);
			}

			GameObject blip = Engine.NewPrefab("Sprite_Minimap_BlipLocation");
			Scenes.Add<UITexture>(blip, "Texture");
			Scenes.Add<NGUIRadarItem>(blip, "");
			prefabs.Add(blip);
			buffers.Add(4);

			GameObject camphry = Engine.NewPrefab(Camphry);
			camphry.tag = "NPC";
			CharacterHumanWizard wizard = Level1.Actor<CharacterHumanWizard>(camphry, "", Vector3.zero);
			wizard.firstName = "Camphry";
			wizard.lastName = "Mageflower";
			Level1Spells.Clips(wizard);	// the wizards' clips: the first wizard initialised adds the class's events to them
			prefabs.Add(camphry);
			buffers.Add(1);

			GameObject chicken = Engine.NewPrefab(Chicken);
			chicken.tag = "NPC";
			// The chicken's three clips are added empty under the names idle, walking and running.
			Clips(Level1.Actor<CharacterLivestock>(chicken, "", Vector3.zero).aiAnimation.animationRootObject.animation, "idle", "walking", "running");
			prefabs.Add(chicken);
			buffers.Add(2);

			// The dummy's class names no clips: its prefab gives the idle pose it stands in.
			GameObject dummy = Engine.NewPrefab(Dummy);
			dummy.tag = "NPC";
			CharacterTrainingDummy straw = Level1.Actor<CharacterTrainingDummy>(dummy, "", Vector3.zero);
			straw.animationNamesIdle = new string[] { "idle" };
			straw.animationNamesCollapse = new string[] { "collapse" };	// knocked down in training (Character.Collapse)
			// Its class never swaps combat mode: the prefab's is idle, or the soundtrack's mood monitor hears a fight by it.
			straw.currentCombatMode = CharacterBase.CombatMode.IDLE;
			Clips(straw.aiAnimation.animationRootObject.animation, "idle", "collapse");
			prefabs.Add(dummy);
			buffers.Add(1);

			GameObject urzal = Engine.NewPrefab(Urzal);
			urzal.tag = "NPC";
			Level1.Actor<CharacterGoblinWitchdoctor>(urzal, "", Vector3.zero);
			prefabs.Add(urzal);
			buffers.Add(1);
		}
	}
}
