// The "Level 1" scene (the tutorial), loaded additively over the main menu by Button Tutorial: only the objects that
// SceneManager/SceneManagerLevel0 (Initialize, StartGame), CameraManager.Initialize, CutSceneManager.Initialize and the
// intro cut-scene "Story: Intro" look up or reach through an Inspector reference, with the components they get from
// them and those Inspector fields set; the fields left unset get what Unity's loading gives them (Deserialized).
// Interface adds to the main menu's interface what only the level uses. No art, no decoration.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace FolkTale.Player
{
	public static class Level1
	{
		public const string Name = "Level 1";

		const string Terrain = "Terrain, Wind, Water, Sunlight, Occlusion Areas";

		static readonly List<GameObject> roots = new List<GameObject>();

		public static void Build()
		{
			roots.Clear();
			GameObject level = Root("Level_Tutorial");

			// Woken before the GameManager: its day/night cycle toggles the torches once there is a GameManager.
			Scenes.Add<AmbienceManager>(Root("AmbienceManager"), "");
			SceneManagerLevel0 scene = Scenes.Add<SceneManagerLevel0>(Root("SceneManagerLevel0"), "");
			// GameManager must be the scene manager's child: SceneManager.Initialize makes one where it finds none.
			Scenes.Add<GameManager>(scene, "GameManager");
			Scenes.Add<TerrainManager>(Root("TerrainManager"), "").environmentalFlowers = Scenes.Node(level, "Environmental Flowers");

			Scenes.Add<FOWSystem>(Root("Fog Of War"), "");
			Cameras(level);
			Ambience(level);
			Buildings();
			Quests();
			Taxi("Galleon_Prefab", new Vector3(150, 0, 300), new Vector3(60, 0, 360));
			Taxi("Goblin_Punt_Prefab", new Vector3(900, 0, 900), new Vector3(950, 0, 1000));
			SpawnPoint();

			scene.npcIronGolem = Actor<CharacterGolemGuardian>(Root("The Iron Golem"), "", new Vector3(700, 10, 700));
			scene.npcIronGolem.tag = "NPC";
			CutScenes();

			foreach (GameObject root in roots)
				Deserialized(root);
			Level1Ambience.Build();
			Level1Sound.Build();
			Level1Buildings.Build();
			Level1Controls.Build();
			Level1Combat.Build();
			Level1Work.Build();
			Level1Spells.Build();
			Level1Quests.Build();
		}

		// The parts of the interface (built with the main menu, under UI Root (2D)) that only the level uses: the camera
		// that draws the cut-scene overlay (on its own layer) while the interface cameras are off, the radar's pointer and
		// blips, and the active-quests panel's three quest slots.
		internal static void Interface(UserInterfaceManager ui)
		{
			GameObject root = ui.gameObject;
			ui.UICameras = new Camera[] { Scenes.Add<Camera>(root, "Camera") };
			Camera cutscene = ui.UICameraCutScene = Scenes.Add<Camera>(root, "Camera CutScene");
			cutscene.orthographic = true;
			cutscene.cullingMask = 1 << GameManager.LAYER_2D_UI_CUTSCENE;
			cutscene.enabled = false;

			Helpers.SetLayerRecursively(ui.cutscene.gameObject, GameManager.LAYER_2D_UI_CUTSCENE);

			ui.radar.pointerSprite = Scenes.Add<UISprite>(ui.radar, "Panel_Minimap/Sprite_Pointer").transform;
			ui.radar.blipContainer = Scenes.Node(ui.radar.gameObject, "Panel_Minimap/Blips").transform;

			ui.activeQuests.activeQuestSlots = new NGUITrackedQuest[3];
			for (int i = 0; i < 3; i++)
			{
				NGUITrackedQuest slot = ui.activeQuests.activeQuestSlots[i] = Scenes.Add<NGUITrackedQuest>(ui.activeQuests, "Quest " + i);
				Scenes.Add<UILabel>(slot, NGUITrackedQuest.CHILD_LABEL_GOAL);
				Scenes.Add<UILabel>(slot, NGUITrackedQuest.CHILD_LABEL_OBJECTIVES);
			}
			Level1Buildings.Interface(ui);
			Level1Controls.Interface(ui);
		}

		// The game camera under the CameraHolder that CameraManager moves, the cut-scene camera with the image effects
		// the cut-scenes set, and the character-portrait camera and lights.
		static void Cameras(GameObject level)
		{
			GameObject holder = Position(Root("CameraHolder"), new Vector3(130, 40, 330));
			CameraManager cameraManager = Scenes.Add<CameraManager>(holder, "");
			Camera main = Scenes.Add<Camera>(holder, "Main Camera");
			main.tag = "MainCamera";
			Scenes.Add<BloomAndLensFlares>(main, "");
			Scenes.Add<GFShaderPostProcessAntialiasingBrightnessGammeContrast>(main, "");

			GameObject cutscene = Root("CameraCutScene");
			Scenes.Add<Camera>(cutscene, "");
			Scenes.Add<BloomAndLensFlares>(cutscene, "");
			Scenes.Add<GFShaderPostProcessAntialiasingBrightnessGammeContrast>(cutscene, "");
			Scenes.Add<CC_BleachBypass>(cutscene, "");
			Scenes.Add<CC_HueSaturationValue>(cutscene, "");
			Scenes.Add<CC_PhotoFilter>(cutscene, "");
			Scenes.Add<DepthOfField34>(cutscene, "");
			Scenes.Add<GlobalFog>(cutscene, "");

			Scenes.Add<Camera>(level, "Character Portraits/CameraPortraits");
			Scenes.Add<Light>(level, "Character Portraits/Point light");
			Scenes.Add<Light>(level, "Character Portraits/Advisor/Point light");

			cameraManager.skycloudsLower = Scenes.Node(level, Terrain + "/SkyCloudsLower").transform;
			cameraManager.skycloudsUpper = Scenes.Node(level, Terrain + "/SkyCloudsUpper").transform;
		}

		static void Ambience(GameObject level)
		{
			GameObject terrain = Scenes.Node(level, Terrain);
			Scenes.Add<Light>(terrain, "Sunlight");
			Scenes.Add<WaterBase>(terrain, "Water/Water 4 Advanced").sharedMaterial = new Material("Shader \"FX/Water4\" { }");
			Scenes.Add<PlanarReflection>(terrain, "Water/Water 4 Advanced");
			Scenes.Add<MeshRenderer>(terrain, "SkyCloudsLower");
			Scenes.Add<MeshRenderer>(terrain, "SkyCloudsUpper");
			Scenes.Add<SkySphere>(terrain, "Skydome");

			AmbienceZone village = Scenes.Add<AmbienceZone>(Position(Root("AmbientZone_Village"), new Vector3(130, 5, 330)), "");
			SphereCollider trigger = village.GetComponent<SphereCollider>();
			trigger.isTrigger = true;
			trigger.radius = village.AmbientRadius;
		}

		// The buildings and resource sites StartGame initialises, at their places in the village and around it.
		static void Buildings()
		{
			Building<BuildingWarehouse>("Human Warehouse_Prefab", new Vector3(120, 5, 360));
			Building<BuildingCottage>("Human Cottage_Prefab ( Placed 1 )", new Vector3(110, 5, 330));
			Building<BuildingCottage>("Human Cottage_Prefab ( Placed 2 )", new Vector3(100, 5, 310));
			// The tavern hears the camera enter and leave its interior (its boundsCollider) from the time it wakes.
			BuildingTavern tavern = Building<BuildingTavern>("Human Tavern_Prefab ( USE THIS FOR PREFAB UPDATES )", new Vector3(140, 5, 380), false);
			tavern.boundsCollider = Interior(tavern);
			tavern.gameObject.SetActive(true);
			Building<BuildingWell>("Human Well_Prefab", new Vector3(130, 5, 350));
			Building<BuildingGoblinStorehouse>("Goblin Warehouse_Prefab", new Vector3(900, 5, 1100));
			Building<BuildingIronOreMine>("WorldResource_IronOre_HumanVillage", new Vector3(200, 5, 420));
			// Woken by Level1Buildings once its faction flag and ore are in.
			Building<BuildingIronOreMine>("WorldResource_IronOre_OgreMines", new Vector3(1300, 5, 600), false);
			Building<BuildingIronOreMine>("WorldResource_IronOre_Goblins_1", new Vector3(1000, 5, 1200));
			Building<BuildingIronOreMine>("WorldResource_IronOre_Goblins_2", new Vector3(1050, 5, 1250));
			Building<BuildingQuarry>("WorldResource_Stone_HumanVillage", new Vector3(220, 5, 300));
			Building<BuildingQuarry>("WorldResource_Stone_GoblinBarbican", new Vector3(800, 5, 1000));
			Building<BuildingQuarry>("WorldResource_Stone_GoblinSwamp", new Vector3(950, 5, 850));
			Building<BuildingLumberCamp>("WorldResource_Wood_OgreMines", new Vector3(1250, 5, 650));
			// Its faction flag (Level1Work) out of the reach of the goblins' camp at (600, 5, 480) (Level1Spells): they would take it.
			// Woken by Level1Work once its flag and trees are in.
			Building<BuildingLumberCamp>("WorldResource_Wood_StinkingSwamp", new Vector3(600, 5, 540), false);
		}

		static T Building<T>(string name, Vector3 position, bool awake = true) where T : Building
		{
			GameObject go = Position(Root(name), position);
			go.SetActive(awake);
			T building = Scenes.Add<T>(go, "");
			if (building is BuildingIronOreMine || building is BuildingQuarry || building is BuildingLumberCamp)
			{
				Scenes.Node(building.gameObject, "Collider");
				if (building is BuildingLumberCamp)
					Scenes.Node(building.gameObject, "Trees");
			}
			else if (typeof(T) != typeof(Building))
				Parts(building);
			return building;
		}

		// An interior that tells the camera it is inside (the camera holder is the radar's centre, Level1Quests).
		static Transform Interior(Building building)
		{
			GameObject interior = Scenes.Node(building.gameObject, "Interior");
			BoxCollider room = interior.AddComponent<BoxCollider>();
			room.isTrigger = true;
			room.size = new Vector3(18, 24, 14);
			room.center = new Vector3(0, 10, 0);
			interior.AddComponent<AIInteriorSpace>().building = building;
			return interior.transform;
		}

		// The parts of a village building that its SetConstructionState shows and hides for each state.
		internal static void Parts(Building building)
		{
			GameObject go = building.gameObject;
			building.cachedPlanningLOD0 = Scenes.Node(go, "LOD Planning 0").transform;
			building.cachedErectingLOD0 = Scenes.Node(go, "LOD Erecting 0").transform;
			building.cachedCompletedLOD0 = Scenes.Node(go, "LOD Completed 0").transform;
			building.cachedCompletedLOD1 = Scenes.Node(go, "LOD Completed 1").transform;
			building.cachedDestroyedLOD0 = Scenes.Node(go, "LOD Destroyed 0").transform;
			building.cachedDoors = Scenes.Node(go, "Doors").transform;
			building.cachedColliders = Scenes.Node(go, "Colliders").transform;
			Scenes.Add<MeshCollider>(go, "Colliders/Collider_Camera");
			building.cachedLighting = Scenes.Node(go, "Lighting").transform;
			building.cachedInteriorProps = Scenes.Node(go, "Interior Props").transform;
			building.cachedExteriorProps = Scenes.Node(go, "Exterior Props").transform;
			building.cachedNightWindows = Scenes.Add<MeshRenderer>(go, "Night Windows").transform;
			building.cachedConstructionPoints = Scenes.Node(go, "Construction Points").transform;
			building.cachedWorkPoints = Scenes.Node(go, "Work Points").transform;
			building.cachedParticles = Scenes.Node(go, "Particles").transform;
			Scenes.Add<ParticleSystem>(go, "Particles/Construction Dust Cloud Particle Emitter");
			Scenes.Add<ParticleSystem>(go, "Particles/Chimney Smoke Particle Emitter");
			Scenes.Node(go, "Particles/Flaming Torch Particle Emitter");
		}

		// The quest StartGame begins, and the one the intro's last event begins.
		static void Quests()
		{
			GameObject quests = Root("Quests");
			foreach (string name in new string[] { "Story: Grim Discovery Prelude", "Tutorial 1: Navigation" })
				Scenes.Add<Quest>(quests, name);
		}

		// A spawn point, found by its tag, that the level hides: the goblins' raid party, spawned when the story calls it.
		static void SpawnPoint()
		{
			GameObject go = Position(Root("Prefab SpawnPoint Goblin Raid Party"), new Vector3(300, 5, 450));
			go.tag = "SpawnPoint";
			Scenes.Add<MeshRenderer>(go, "");
			SpawnPoint spawn = Scenes.Add<SpawnPoint>(go, "");
			spawn.prefabName = "Goblin Warrior_Prefab";
			spawn.SpawnInstancesMax = 3;
			spawn.isManuallyTriggered = true;
		}

		// A spawn point, found by its tag: the units of its prefab come out around it when the zone it stands in is entered.
		internal static SpawnPoint Spawn(string name, string prefab, Vector3 position, int count, CharacterBase.Allegience allegience,
			float radius = 6f)
		{
			GameObject go = new GameObject(name);
			go.transform.position = position;
			go.tag = "SpawnPoint";
			go.AddComponent<MeshRenderer>();
			SpawnPoint point = go.AddComponent<SpawnPoint>();
			point.prefabName = prefab;
			point.SpawnInstancesMax = count;
			point.spawnRadius = radius;
			point.allegienceOnSpawn = allegience;
			Deserialized(go);
			return point;
		}

		// A boat with its trigger collider, sailing between two landings.
		static void Taxi(string name, Vector3 from, Vector3 to)
		{
			GameObject boat = Position(Root(name), from);
			Scenes.Add<BoxCollider>(boat, "").isTrigger = true;
			Taxi taxi = Scenes.Add<Taxi>(boat, "");
			GameObject route = Root(name + " Route");
			taxi.route = new Transform[] {
				Position(Scenes.Node(route, "Landing 1"), from).transform,
				Position(Scenes.Node(route, "Landing 2"), to).transform };
		}

		// CutScenes: the intro's camera paths, the rigs it plays (shown by the scene, hidden until then) and the cast.
		static void CutScenes()
		{
			GameObject root = Root("CutScenes");
			int i = 0;
			foreach (string node in new string[] { "1", "3", "4", "5", "6", "7a", "7b", "8", "9a", "9b", "9c", "9d", "9e", "10a", "10b", "10d" })
				Position(Scenes.Node(root, "Intro/MovePath/Intro_MovePoint_" + node), new Vector3(100 + 10 * i++, 30, 300));
			foreach (string node in new string[] { "1", "3", "5", "6", "7a", "7b", "8", "9", "10" })
				Position(Scenes.Node(root, "Intro/LookPath/Intro_LookPoint_" + node), new Vector3(100 + 10 * i++, 5, 400));

			GameObject storm = Scenes.Node(root, "Rigs/Rig_StormAtSea");
			const string sway = "Galleon/grp_Galleon_GlobalMove/grp_Galleon_Bones/bAux_Galleon_Root/bAux_Galleon_Sway/";
			foreach (string place in new string[] { "CabinWindow", "Crew_Shrouds", "Pilot", "CrowsNest", "Crew_MainDeck", "Crew_ForeCastle" })
				Scenes.Node(storm, sway + "bAux_Galleon_loc_" + place);
			for (int shot = 1; shot <= 5; shot++)
				Scenes.Node(storm, sway + "Camera Shot " + shot);
			Clips(Scenes.Add<Animation>(storm, "Galleon"), "cutscene_highseas_galleon");
			Clips(Scenes.Add<Animation>(storm, "Ocean"), "cutscene_highseas_ocean");
			Clips(Scenes.Add<Animation>(storm, "HighSeas_Template"), "cutscene_highseas_rig");
			Clips(Scenes.Add<Animation>(storm, "HighSeas_Template/grp_Locators/bAux_HighSeas_loc_Octopus/Octopus"), "cutscene_highseas_octopus");
			Scenes.Node(storm, "HighSeas_Template/grp_Locators/bAux_CamAttach_OctoCam/CameraPos");
			storm.SetActive(false);

			GameObject leap = Position(Scenes.Node(root, "Rigs/Rig_LeapOfFail"), new Vector3(125, 5, 370));
			Scenes.Node(leap, "loc_LOF_Jumper");
			Scenes.Node(leap, "msh_Barracks_LOF_Append");
			Clips(Scenes.Add<Animation>(leap, "loc_LOF_HandCart/Cart Hand Pulled"), "cutscene_intro_leapoffail");
			leap.SetActive(false);

			// The rigs and the barbican that CutSceneManager.Initialize looks up for the later scenes.
			Scenes.Node(root, "Rigs/Rig_Barbican").SetActive(false);
			Scenes.Node(root, "Rigs/Rig_SlaveCage").SetActive(false);
			Position(Root("Goblin Barbican_Prefab"), new Vector3(800, 5, 1050));

			// The cast stands off stage, out of sight, until a scene shows its actors; each has the clips that the intro
			// plays on it and that its class's Initialize sets up.
			GameObject actors = Position(Scenes.Node(root, "Actors"), new Vector3(0, -100, 0));
			Actor<CharacterHumanAdvisor>(actors, "Actor Advisor");
			Actor<CharacterHumanPeasantMale>(actors, "Actor Bernard", "walking_cheerful", "walking_unarmed_waving", "walking_unarmed_male", "cutscene_intro_leapoffail");
			Actor<CharacterHumanWizard>(actors, "Actor Camphry Mageflower", "cutscene_highseas_cabinwindow");
			Actor<CharacterHumanFarmer>(actors, "Actor Farmer", "cutscene_highseas_shrouds");
			Actor<CharacterGoblinArcher>(actors, "Actor Goblin Archer 1", "goblin_collapse");
			Actor<CharacterGoblinWarrior>(actors, "Actor Goblin Raid Captain");
			Actor<CharacterGoblinScout>(actors, "Actor Goblin Raid Scout");
			Actor<CharacterGoblinWarrior>(actors, "Actor Goblin Raid Sergeant");
			Actor<CharacterGoblinSapper>(actors, "Actor Goblin Sapper");
			Actor<CharacterGoblinSlavePole>(actors, "Actor Goblin Slave Spit Rig");
			Actor<CharacterGoblinWarrior>(actors, "Actor Goblin Warrior 1");
			Actor<CharacterGolemGuardian>(actors, "Actor Golem");
			Actor<CharacterHobbles>(actors, "Actor Hobbles");
			Actor<CharacterHumanKnight>(actors, "Actor Knight 1");
			Actor<CharacterHumanKnight>(actors, "Actor Knight 2");
			Actor<CharacterHumanMilitia>(actors, "Actor Militia");
			Actor<CharacterHumanMiner>(actors, "Actor Miner", "cutscene_highseas_pilot");
			Actor<CharacterOgreBodyguard>(actors, "Actor Ogre Bodyguard 1", "ogre_collapse");
			Actor<CharacterOgreBodyguard>(actors, "Actor Ogre Bodyguard 2", "ogre_collapse");
			Actor<CharacterHumanPeasantFemale>(actors, "Actor Peasant Female 1", "cutscene_highseas_crowsnest");
			Actor<CharacterHumanPeasantMale>(actors, "Actor Peasant Male 1", "cutscene_highseas_maindeck");
			Actor<CharacterGoblinWitchdoctor>(actors, "Actor Slavemaster Urzal");
			Actor<CharacterHumanStonecutter>(actors, "Actor Stonecutter", "cutscene_highseas_forecastle");
			Actor<CharacterHumanWoodcutter>(actors, "Actor Woodcutter");
		}

		static T Actor<T>(GameObject actors, string name, params string[] clips) where T : Character
		{
			T actor = Actor<T>(actors, name, actors.transform.position);
			Clips(actor.aiAnimation.animationRootObject.animation, clips);
			actor.gameObject.SetActive(false);
			return actor;
		}

		static void Clips(Animation animation, params string[] names)
		{
			foreach (string name in names)
				animation.AddClip(new AnimationClip(), name);
		}

		// A character: its collider, path seeker and level of detail, and its mesh, the animated object AIAnimation plays.
		internal static T Actor<T>(GameObject parent, string path, Vector3 position) where T : Character
		{
			T actor = Scenes.Add<T>(parent, path);
			Position(actor.gameObject, position);
			actor.characterCollider = Scenes.Add<CapsuleCollider>(actor, "");
			actor.seeker = Scenes.Add<Seeker>(actor, "");
			actor.lodGroup = Scenes.Add<LODGroup>(actor, "");
			actor.aiAnimation = Scenes.Add<AIAnimation>(actor, "");
			actor.aiAnimation.animationRootObject = Scenes.Add<Animation>(actor, "Mesh").transform;
			Props(actor);
			return actor;
		}

		// The props and helpers that the character's class names in the Inspector (tools, weapons, heads, effects: its
		// Initialize, HideAllTools and PropChange show and hide them), each an object of its own under the mesh.
		static void Props(Character actor)
		{
			for (Type t = actor.GetType(); t != typeof(Character); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(actor) != null && !(f.FieldType == typeof(Renderer[]) && ((Renderer[])f.GetValue(actor)).Length == 0))
						continue;
					string path = "Mesh/" + f.Name;
					if (f.FieldType == typeof(Renderer))
						f.SetValue(actor, Scenes.Add<MeshRenderer>(actor, path));
					else if (f.FieldType == typeof(ParticleSystem))
						f.SetValue(actor, Scenes.Add<ParticleSystem>(actor, path));
					else if (f.FieldType == typeof(Transform))
						f.SetValue(actor, Scenes.Node(actor.gameObject, path).transform);
					else if (f.FieldType == typeof(GameObject))
						f.SetValue(actor, Scenes.Node(actor.gameObject, path));
					else if (f.FieldType == typeof(Renderer[]))	// a prop in two parts (the scout's spyglass)
						f.SetValue(actor, new Renderer[] { Scenes.Add<MeshRenderer>(actor, path + " 0"), Scenes.Add<MeshRenderer>(actor, path + " 1") });
				}
		}

		internal static void Deserialized(GameObject root)
		{
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
				Deserialized(behaviour, 0);
		}

		// What Unity's loading of a scene (or prefab) gives the fields it serializes that the builder left unset: empty
		// arrays, lists and strings, and an instance of each [Serializable] class (to Unity's depth of 7).
		static void Deserialized(object target, int depth)
		{
			if (depth > 7)
				return;
			for (Type t = target.GetType(); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
						continue;
					Type type = f.FieldType;
					object value = f.GetValue(target);
					if (value == null)
					{
						if (type == typeof(string))
							value = "";
						else if (type.IsArray && type.GetArrayRank() == 1 && Element(type.GetElementType()))
							value = Array.CreateInstance(type.GetElementType(), 0);
						else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Element(type.GetGenericArguments()[0]))
							value = Activator.CreateInstance(type);
						else if (Serializable(type))
							value = Activator.CreateInstance(type, true);
						else
							continue;
						f.SetValue(target, value);
					}
					if (Serializable(type))
						Deserialized(value, depth + 1);
				}
		}

		// The element types of the arrays and lists Unity serializes.
		static bool Element(Type type)
		{
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(type)
				|| type.IsValueType && (type.Namespace == "UnityEngine" || type.IsDefined(typeof(SerializableAttribute), false)) || Serializable(type);
		}

		static bool Serializable(Type type)
		{
			return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(type)
				&& type.Namespace == null && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		// A root built inactive, that a later builder completes and activates (GameObject.Find does not see it).
		internal static GameObject Asleep(string name)
		{
			return roots.Find(delegate(GameObject root) { return root.name == name; });
		}

		static GameObject Root(string name)
		{
			GameObject root = new GameObject(name);
			roots.Add(root);
			return root;
		}

		static GameObject Position(GameObject go, Vector3 position)
		{
			go.transform.position = position;
			return go;
		}
	}
}
