// Level 1's objects for the villagers' work: the work points the workers look up (by tag, under a building's
// "Work Points" or through a building's Inspector reference), with the Inspector values a work point carries (its tag,
// resource, animations, how many animation events finish it, where its load goes, its faction and states); the
// storehouses' drop-off and merchant points; the trees, ore and stone of the resource sites; the workers: their spawn
// points in the village's ambience zone (StartGame's trigger of the zone spawns them) and their pooled prefabs. Every
// worker class plays the clips its code names; a clip is one asset shared by all the villagers that play it, the
// cut-scene's actors included (a class adds its animation events to the clips of the first one initialised). No art.
using System;
using System.Collections.Generic;
using UnityEngine;
using Type = ClassificationManager.ClassificationType;
using Resource = WorkPointManager.ResourceType;
using Faction = AIFactionBias.Faction;

namespace FolkTale.Player
{
	public static class Level1Work
	{
		/// <summary>
		/// GameObject.Find matches the whole name, suffix included.
		/// </summary>
		public const string Tavern = "Human Tavern_Prefab ( USE THIS FOR PREFAB UPDATES )";
		public const string GoblinStorehouse = "Goblin Warehouse_Prefab";
		public const string Trees = "WorldResource_Wood_StinkingSwamp/Trees";

		// The clips each worker class plays: standing, walking, running, its work and what it carries.
		static readonly Dictionary<System.Type, string[]> classClips = new Dictionary<System.Type, string[]>
		{
			{ typeof(CharacterHumanPeasantMale), new string[] { "idle_0", "walking_cheerful", "running_unarmed_male", "work_hammering", "work_milking",
				"work_sleeping_laydown", "work_sleeping_breathing", "work_sleeping_wakeup", "work_sitting_sitdown", "work_sitting_chillin",
				"work_sitting_cold", "work_sitting_lounging", "work_sitting_thinker", "work_sitting_standup",
				"work_well_handlecrank", "walking_carrybucket", "work_bucketdowse" } },
			{ typeof(CharacterHumanPeasantFemale), new string[] { "idle_0", "walking_unarmed_female", "running_unarmed_female", "work_hammering",
				"work_milking", "walking_carryfront", "work_well_handlecrank", "walking_carrybucket", "work_bucketdowse" } },
			{ typeof(CharacterHumanWoodcutter), new string[] { "idle_0", "walking_unarmed_male", "running_unarmed_male", "work_chopping",
				"walking_carryshoulder_log", "work_lumber_pushing", "work_lever_pull", "work_pickup", "walking_carryfront_planks" } },
			{ typeof(CharacterHumanFarmer), new string[] { "idle_0", "walking_pitchfork", "running_unarmed_male", "work_tilling",
				"work_scattering", "work_reaping", "walking_carryshoulder_wheat", "work_milling", "walking_carryshoulder_sack" } },
			{ typeof(CharacterHumanMiner), new string[] { "idle_0", "walking_toolonshoulder", "running_unarmed_male", "work_mining",
				"walking_unarmed_male", "work_forging_smelting_oretoss", "work_forging_smelting_pickup", "work_forging_anvilstrike",
				"work_forging_waterdunk", "walking_carryfront_hotbar" } },
			{ typeof(CharacterHumanStonecutter), new string[] { "idle_0", "walking_unarmed_male", "running_unarmed_male", "work_chiselling",
				"walking_carryfront", "work_stonecarving_intro", "work_stonecarving_loop", "work_stonecarving_outro", "walking_carrybucket" } },
			{ typeof(CharacterHumanMonk), new string[] { "idle_0", "walking", "running", "work_harvestinghoney", "work_pray" } },
			{ typeof(CharacterHumanInnkeeper), new string[] { "idle_0", "walking_unarmed_female", "running_unarmed_female",
				"work_tavernconversation", "work_taverntablecleaning", "walking_carrytankardcluster" } },
			{ typeof(CharacterGoblinMiner), new string[] { "goblin_idle_0", "goblin_walking", "goblin_running", "goblin_work_mining" } },
			{ typeof(CharacterGoblinWoodcutter), new string[] { "goblin_idle_0", "goblin_walking", "goblin_running", "goblin_work_chopping",
				"goblin_walking_carryshoulder_log" } },
			{ typeof(CharacterGoblinStonecutter), new string[] { "goblin_idle_0", "goblin_walking", "goblin_running", "goblin_work_chiselling",
				"goblin_walking_carryfront" } },
			{ typeof(CharacterLivestock), new string[] { "idle", "walking", "running" } },
		};

		// One clip asset per name for the whole run: the villagers' models share their animations (the peasant woman's
		// hammering repairs with the events the peasant man's class adds to it).
		static readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

		// The workers' spawn points: prefab, place, how many, allegiance. The specialists stay idle until a building of
		// their trade is constructed (Character.HousingCheck makes it their residence).
		struct Workers
		{
			public string prefab;
			public Vector3 place;
			public int count;
			public CharacterBase.Allegience allegience;

			public Workers(string prefab, Vector3 place, int count, CharacterBase.Allegience allegience)
			{
				this.prefab = prefab;
				this.place = place;
				this.count = count;
				this.allegience = allegience;
			}
		}

		static readonly Workers[] workers =
		{
			new Workers("Human Innkeeper_Prefab", new Vector3(150, 5, 385), 1, CharacterBase.Allegience.ORDER),
			new Workers("Human Peasant Male_Prefab", new Vector3(175, 5, 305), 2, CharacterBase.Allegience.ORDER),
			new Workers("Human Peasant Female_Prefab", new Vector3(150, 5, 300), 2, CharacterBase.Allegience.ORDER),
			new Workers("Human Woodcutter_Prefab", new Vector3(165, 5, 290), 1, CharacterBase.Allegience.ORDER),
			new Workers("Human Miner_Prefab", new Vector3(170, 5, 280), 1, CharacterBase.Allegience.ORDER),
			new Workers("Human Stonecutter_Prefab", new Vector3(160, 5, 280), 1, CharacterBase.Allegience.ORDER),
			new Workers("Human Farmer_Prefab", new Vector3(185, 5, 275), 1, CharacterBase.Allegience.ORDER),
			new Workers("Human Monk_Prefab", new Vector3(150, 5, 330), 1, CharacterBase.Allegience.ORDER),
			// The goblins' gatherers come out at the zone's edge towards their storehouse.
			new Workers("Goblin Miner_Prefab", new Vector3(470, 5, 670), 1, CharacterBase.Allegience.CHAOS),
			new Workers("Goblin Woodcutter_Prefab", new Vector3(475, 5, 660), 1, CharacterBase.Allegience.CHAOS),
			new Workers("Goblin Stonecutter_Prefab", new Vector3(465, 5, 675), 1, CharacterBase.Allegience.CHAOS),
		};

		// After the rest of the level: the buildings StartGame initialises are there.
		public static void Build()
		{
			Storehouse(GameObject.Find("Human Warehouse_Prefab"));
			TavernPoints(GameObject.Find(Tavern).GetComponent<BuildingTavern>());
			Needs();
			Resources();
			GoblinPoints();
			foreach (Workers w in workers)
				Spawn(w);

			// The cut-scene's actors of the worker classes have the same clip assets.
			foreach (Character actor in GameObject.Find("CutScenes").GetComponentsInChildren<Character>(true))
				Clips(actor);
		}

		// The workers' prefabs, the egg the chicken coop lays, and the work points of the buildings the construction menu
		// places (their prefabs come before: Level1BuildingPrefabs).
		public static void AddToPool(List<GameObject> prefabs, List<int> buffers)
		{
			Worker<CharacterHumanPeasantMale>(prefabs, buffers, "Human Peasant Male_Prefab", 3);
			Worker<CharacterHumanPeasantFemale>(prefabs, buffers, "Human Peasant Female_Prefab", 2);
			Worker<CharacterHumanWoodcutter>(prefabs, buffers, "Human Woodcutter_Prefab", 2);	// each specialist: and one trained
			Worker<CharacterHumanFarmer>(prefabs, buffers, "Human Farmer_Prefab", 2);	// and one trained at the windmill
			Worker<CharacterHumanMiner>(prefabs, buffers, "Human Miner_Prefab", 2);
			Worker<CharacterHumanStonecutter>(prefabs, buffers, "Human Stonecutter_Prefab", 2);
			Worker<CharacterHumanMonk>(prefabs, buffers, "Human Monk_Prefab", 2);
			Worker<CharacterHumanInnkeeper>(prefabs, buffers, "Human Innkeeper_Prefab", 1);
			Worker<CharacterGoblinMiner>(prefabs, buffers, "Goblin Miner_Prefab", 1);
			Worker<CharacterGoblinWoodcutter>(prefabs, buffers, "Goblin Woodcutter_Prefab", 1);
			Worker<CharacterGoblinStonecutter>(prefabs, buffers, "Goblin Stonecutter_Prefab", 1);
			Worker<CharacterLivestock>(prefabs, buffers, "Chicken_Prefab", 3);
			// Three eggs, as many as the coop's egg spawn point spawns. Both lists grow together
			// to keep their indices matched.
			prefabs.Add(Egg());
			buffers.Add(3);

			// Storehouse returns early once a drop-off point exists. The scene's storehouse and
			// the prefab therefore each get their points only once.
			GameObject storehouse = Find(prefabs, "Human Warehouse_Prefab");
			if (storehouse != null)
				Storehouse(storehouse);
			// Each of these returns without change when its prefab is not in the pool.
			Lodge(Find(prefabs, "Human Woodcutters Lodge_Prefab"));
			Windmill(Find(prefabs, "Human Windmill_Prefab"));
			Field(Find(prefabs, "Human Farmers Field_Prefab"));
			Smelt(Find(prefabs, "Human Smelt_Prefab"));
			StonecutterLodge(Find(prefabs, "Human Stonecutters Lodge_Prefab"));
			CowPasture(Find(prefabs, "Human Cow Pasture_Prefab"));
			ChickenCoup(Find(prefabs, "Human Chicken Coup_Prefab"));
			BeeYard(Find(prefabs, "Human Bee Yard_Prefab"));
			Monastery(Find(prefabs, "Human Monastery_Prefab"));
		}

		/// <summary>
		/// Returns the first prefab with that name, or null when there is none.
		/// </summary>
		static GameObject Find(List<GameObject> prefabs, string name)
		{
			foreach (GameObject prefab in prefabs)
				if (prefab.name == name)
					return prefab;
			return null;
		}

		// The worker's prefab (made here unless the pool has it already) with its class's clips.
		static void Worker<T>(List<GameObject> prefabs, List<int> buffers, string name, int copies) where T : Character
		{
			GameObject prefab = Find(prefabs, name);
			// IndexOf finds the same first entry that Find returned.
			if (prefab != null)
				buffers[prefabs.IndexOf(prefab)] += copies;
			else
			{
				prefab = Engine.NewPrefab(name);
				prefab.tag = "NPC";
				Level1.Actor<T>(prefab, "", Vector3.zero);
				prefabs.Add(prefab);
				buffers.Add(copies);
			}
			// This runs on both paths, so a prefab the pool already had also gets the clips.
			Clips(prefab.GetComponent<T>());
		}

		// The class's clips, added where missing; every clip of the character becomes the asset of that name.
		static void Clips(Character character)
		{
			string[] names;
			System.Type type = character.GetType();
			if (!classClips.TryGetValue(type, out names))
				return;
			Animation animation = character.aiAnimation.animationRootObject.animation;
			foreach (string name in names)
				if (animation[name] == null)
					animation.AddClip(Clip(name), name);
			// Every state name, the model's own included, is then given the shared asset of that
			// name.
			foreach (AnimationState state in animation)
				animation.AddClip(Clip(state.name), state.name);
		}

		static AnimationClip Clip(string name)
		{
			AnimationClip clip;
			if (!clips.TryGetValue(name, out clip))
			{
				clip = new AnimationClip();
				clip.name = name;
				clips[name] = clip;
			}
			return clip;
		}

		static void Spawn(Workers w)
		{
			// The spawn point's name is built from the prefab's: "Human Innkeeper_Prefab" gives
			// "Prefab SpawnPoint Human Innkeeper".
			Level1.Spawn("Prefab SpawnPoint " + w.prefab.Replace("_Prefab", ""), w.prefab, w.place, w.count, w.allegience, 4f);
		}

		// ---- work points ----

		// A work point of one faction at path below parent, placed at offset from it, finished by one animation event.
		static T Point<T>(GameObject parent, string path, string tag, Resource type, Vector3 offset, Faction faction) where T : WorkPoint
		{
			T point = Scenes.Add<T>(parent, path);
			point.tag = tag;
			point.resourceType = type;
			// The offset is local to the parent. Tree sets a world position afterwards.
			point.transform.localPosition = offset;
			point.faction = faction;
			point.stateAtStartup = WorkPoint.State.Enabled;
			point.progressMode = WorkPoint.ProgressMode.Finite;
			// One event finishes the point unless a caller sets progressMax afterwards.
			point.progressMax = 1;
			return point;
		}

		static WorkPoint Point(GameObject parent, string path, string tag, Resource type, Vector3 offset)
		{
			return Point<WorkPoint>(parent, path, tag, type, offset, Faction.Human);
		}

		// A point worked with one animation (finished after progressMax of its events), its load carried off with the
		// delivery animation to the nearest storehouse.
		static WorkPoint Task(GameObject parent, string path, string tag, Resource type, Vector3 offset, string animation, int progressMax,
			string delivery = "")
		{
			WorkPoint point = Point(parent, path, tag, type, offset);
			point.animationLoop = animation;
			point.progressMax = progressMax;
			point.deliveryAnimation = delivery;
			// Task points are human only: human faction, delivering to the human storehouse.
			point.associatedBuildingType = Type.BuildingHumanStorehouse;
			return point;
		}

		// A gathering point: it stays open for the next worker (stateOnCancel) when the worker takes its load away.
		static T Gathering<T>(GameObject parent, string path, string tag, Resource type, Vector3 offset, Faction faction,
			string animation, string delivery, int progressMax) where T : WorkPoint
		{
			T point = Point<T>(parent, path, tag, type, offset, faction);
			point.animationLoop = animation;
			point.deliveryAnimation = delivery;
			point.progressMax = progressMax;
			point.stateOnCancel = WorkPoint.State.Enabled;
			// Goblin gatherers carry to the goblin storehouse. Every other faction carries to the
			// human one.
			point.associatedBuildingType = faction == Faction.Goblin ? Type.BuildingGoblinStorehouse : Type.BuildingHumanStorehouse;
			return point;
		}

		// A tree of a lumber camp: felled after five loads (its meshes hidden, ObjectCulling off).
		static WorkPointTree Tree(GameObject camp, string name, Vector3 position, Faction faction)
		{
			WorkPointTree tree = Gathering<WorkPointTree>(camp, "Trees/" + name, "Tree", Resource.Wood, Vector3.zero, faction,
				"work_chopping", "walking_carryshoulder_log", 2);
			// The world position is set after Point, which left the tree at the camp's local zero.
			tree.transform.position = position;
			// GetComponent gives null for a camp without a BuildingLumberCamp.
			tree.lumberCamp = camp.GetComponent<BuildingLumberCamp>();
			tree.inventoryType = Type.ItemLog;
			tree.IsDestroyedOnHarvesting = true;
			Scenes.Add<MeshRenderer>(tree, "mesh_tree");
			Scenes.Add<MeshRenderer>(tree, "mesh_tree_leaves");
			tree.gameObject.AddComponent<ObjectCulling>();
			BoxCollider trunk = tree.gameObject.AddComponent<BoxCollider>();	// the player clicks a tree (WorkPointTree.OnClick)
			// The collider is 2 by 12 by 2 with its centre 6 up, so it spans from the tree's base
			// to 12 above it.
			trunk.size = new Vector3(2, 12, 2);
			trunk.center = new Vector3(0, 6, 0);
			return tree;
		}

		// The storehouse's drop-off point, where the workers' loads reach the stock, its merchant and its rally point.
		static void Storehouse(GameObject go)
		{
			BuildingWarehouse storehouse = go.GetComponent<BuildingWarehouse>();
			// A storehouse that already has a drop-off point is left as it is, and Deserialized is
			// not run for it.
			if (storehouse.dropOffPoint != null)
				return;
			storehouse.dropOffPoint = Point(go, "Work Points/DropOffPoint", "DropOffPoint", Resource.DropOffPoint, new Vector3(0, 0, -6));
			storehouse.workPointMerchant = Point(go, "Work Points/Merchant", "Merchant", Resource.Merchant, new Vector3(4, 0, -6));
			if (storehouse.rallyPoint == null)
			{
				// A rally point is made only when none is set. It sits 12 back in z from the
				// storehouse.
				storehouse.rallyPoint = Scenes.Node(go, "Rally Point").transform;
				storehouse.rallyPoint.localPosition = new Vector3(0, 0, -12);
			}
			Level1.Deserialized(go);
		}

		// The innkeeper's tavern: a table to clean and a guest to talk to; the bar where the empty tankards go.
		static void TavernPoints(BuildingTavern tavern)
		{
			GameObject go = tavern.gameObject;
			Point(go, "Work Points/TavernTableCleaning", "TavernTableCleaning", Resource.TavernTableCleaning, new Vector3(3, 0, 2))
				.animationLoop = "work_taverntablecleaning";
			Point(go, "Work Points/TavernConversation", "TavernConversation", Resource.TavernConversation, new Vector3(-3, 0, 2))
				.animationLoop = "work_tavernconversation";
			tavern.dropOffPoint = Point(go, "Work Points/DropOffPoint", "DropOffPoint", Resource.DropOffPoint, new Vector3(0, 0, 4));
			// The bar is the drop-off point itself.
			tavern.bar = tavern.dropOffPoint.transform;
			Level1.Deserialized(go);
		}

		// Where the villagers' basic needs send them: a bed in each cottage (and the rally point the sleeper leaves to), a
		// bench in the tavern. Hunger sends them to the storehouse's merchant, faith to the monastery's altar.
		static void Needs()
		{
			// These are the same two cottages that Level1Sound gives fire probes.
			foreach (string name in new string[] { "Human Cottage_Prefab ( Placed 1 )", "Human Cottage_Prefab ( Placed 2 )" })
			{
				GameObject cottage = GameObject.Find(name);
				WorkPoint bed = Point(cottage, "Work Points/Sleep", "Sleep", Resource.Sleep, new Vector3(2, 0, 2));
				bed.animationIntro = "work_sleeping_laydown";
				bed.animationLoop = "work_sleeping_breathing";
				bed.animationOutro = "work_sleeping_wakeup";
				// The sleeper works through five animation events before the bed is finished.
				bed.progressMax = 5;
				// The bed is Enabled again on cancel, ready for the next sleeper.
				bed.stateOnCancel = WorkPoint.State.Enabled;
				Building building = cottage.GetComponent<Building>();
				if (building.rallyPoint == null)
				{
					building.rallyPoint = Scenes.Node(cottage, "Rally Point").transform;
					building.rallyPoint.localPosition = new Vector3(0, 0, -8);
				}
				Level1.Deserialized(cottage);
			}
			GameObject tavern = GameObject.Find(Tavern);
			WorkPoint bench = Point(tavern, "Work Points/Sitting", "Sitting", Resource.Sitting, new Vector3(-4, 0, -3));
			bench.animationIntro = "work_sitting_sitdown";
			bench.animationLoop = "work_sitting_?";
			bench.stateOnCancel = WorkPoint.State.Enabled;
			Level1.Deserialized(tavern);
		}

		// The village's resource sites: iron ore, stone, and trees of the swamp's lumber camp, by the build plots.
		static void Resources()
		{
			GameObject mine = GameObject.Find("WorldResource_IronOre_HumanVillage");
			// Offsets are local to the site: this ore point sits at (-30, 0, -85) from the mine.
			Gathering<WorkPoint>(mine, "IronOre 1", "IronOre", Resource.IronOre, new Vector3(-30, 0, -85), Faction.Human,
				"work_mining", "carrying_ironore", 2);
			Level1.Deserialized(mine);

			GameObject quarry = GameObject.Find("WorldResource_Stone_HumanVillage");
			Gathering<WorkPoint>(quarry, "Stone 1", "Stone", Resource.Stone, new Vector3(15, 0, 0), Faction.Human,
				"work_chiselling", "walking_carryfront", 2);
			Level1.Deserialized(quarry);

			// The swamp's lumber camp is the village's: its faction flag (nobody's at start, with a flag for each faction) has
			// the camp open its trees to the player's faction (PlayerManager's) when StartGame initialises it. The camp
			// finds its flag and trees as it wakes, so it wakes once they are there.
			GameObject camp = Level1.Asleep("WorldResource_Wood_StinkingSwamp");
			BuildingLumberCamp lumberCamp = camp.GetComponent<BuildingLumberCamp>();
			Tree(camp, "Tree 1", new Vector3(176, 5, 284), Faction.Human);
			Tree(camp, "Tree 2", new Vector3(183, 5, 279), Faction.Human);
			// Only a camp without a flag gets one, and with it the human faction and a bias of 1.
			if (lumberCamp.factionFlag == null)
			{
				lumberCamp.factionFlag = Flag(camp);
				lumberCamp.faction = Faction.Human;
				lumberCamp.factionBias = 1f;
			}
			Level1.Deserialized(camp);
			camp.SetActive(true);
			// The camp takes the player's faction from a PlayerManager when StartGame initialises
			// it. One is made here if the scene has none.
			if (UnityEngine.Object.FindObjectOfType(typeof(PlayerManager)) == null)
				new GameObject("PlayerManager").AddComponent<PlayerManager>();
		}

		static AIFactionBiasFlag Flag(GameObject site)
		{
			GameObject go = Scenes.Node(site, "Faction Flag");
			// The flag stays inactive while its parts are added and wakes after Deserialized, as
			// the camp does.
			go.SetActive(false);
			go.AddComponent<SphereCollider>().isTrigger = true;
			AIFactionBiasFlag flag = go.AddComponent<AIFactionBiasFlag>();
			flag.radius = 20f;
			flag.rate = 0.1f;
			// Seven child flags, each named after the faction of its index. An index with no
			// Faction member prints as its number, as "Flag 6".
			flag.factionFlags = new Transform[7];
			for (int i = 0; i < 7; i++)
				flag.factionFlags[i] = Scenes.Node(go, "Flag " + (Faction)i).transform;
			Level1.Deserialized(go);
			go.SetActive(true);
			return flag;
		}

		// The goblins' storehouse drop-off and what their gatherers work near it: iron ore, stone, a tree.
		static void GoblinPoints()
		{
			GameObject storehouse = GameObject.Find(GoblinStorehouse);
			Building goblins = storehouse.GetComponent<Building>();
			goblins.dropOffPoint = Point<WorkPoint>(storehouse, "Work Points/DropOffPoint", "DropOffPoint",
				Resource.DropOffPoint, new Vector3(0, 0, -8), Faction.Goblin);
			// Where the gatherers step out to after a load (Building.ExitToRallyPoint).
			goblins.rallyPoint = Scenes.Node(storehouse, "Rally Point").transform;
			// The rally point sits 14 back in z from the goblin storehouse.
			goblins.rallyPoint.localPosition = new Vector3(0, 0, -14);
			Level1.Deserialized(storehouse);

			GameObject ore = GameObject.Find("WorldResource_IronOre_Goblins_1");
			Gathering<WorkPoint>(ore, "IronOre 1", "IronOre", Resource.IronOre, new Vector3(-130, 0, -140), Faction.Goblin,
				"work_mining", "carrying_ironore", 2);
			Level1.Deserialized(ore);

			GameObject quarry = GameObject.Find("WorldResource_Stone_GoblinBarbican");
			Gathering<WorkPoint>(quarry, "Stone 1", "Stone", Resource.Stone, new Vector3(130, 0, 60), Faction.Goblin,
				"work_chiselling", "walking_carryfront", 2);
			Level1.Deserialized(quarry);

			GameObject camp = GameObject.Find("WorldResource_Wood_OgreMines");
			Tree(camp, "Goblin Tree 1", new Vector3(880, 5, 1140), Faction.Goblin);
			Level1.Deserialized(camp);
		}

		// ---- the buildings' prefabs ----

		// The lodge's machine: push the logs in, pull the lever (the saw splits them), pick the planks up.
		static void Lodge(GameObject prefab)
		{
			if (prefab == null)
				return;
			BuildingWoodcutterLodge lodge = prefab.GetComponent<BuildingWoodcutterLodge>();
			lodge.workPointLumberPush = Point(prefab, "Work Points/WoodcutterLumberPush", "WoodcutterLumberPush", Resource.WoodcutterLumberPush,
				new Vector3(-3, 0, -5));
			lodge.workPointLumberPush.animationLoop = "work_lumber_pushing";
			lodge.workPointLever = Point(prefab, "Work Points/WoodcutterLever", "WoodcutterLever", Resource.WoodcutterLever, new Vector3(0, 0, -5));
			lodge.workPointLever.animationLoop = "work_lever_pull";
			lodge.workPointLumberPickup = Task(prefab, "Work Points/WoodcutterLumberPickup", "WoodcutterLumberPickup", Resource.WoodcutterLumberPickup,
				new Vector3(3, 0, -5), "work_pickup", 1, "walking_carryfront_planks");
			lodge.animationLever = Scenes.Add<Animation>(prefab, "Lever");
			lodge.animationLever.AddClip(new AnimationClip(), "Pull");
			lodge.animationLever.AddClip(new AnimationClip(), "Reset");
			lodge.animationLogSplitting = Scenes.Add<Animation>(prefab, "Log Splitting");
			lodge.animationLogSplitting.AddClip(new AnimationClip(), "Reset");
			lodge.animationLogSplitting.AddClip(new AnimationClip(), "Saw and Split");
			lodge.sawBlade = Scenes.Node(prefab, "Saw Blade").transform;
		}

		// The windmill's millstone.
		static void Windmill(GameObject prefab)
		{
			if (prefab == null)
				return;
			prefab.GetComponent<BuildingWindmill>().workPointMilling = Task(prefab, "Work Points/FarmingMilling", "FarmingMilling",
				Resource.FarmingMilling, new Vector3(0, 0, -5), "work_milling", 1, "walking_carryshoulder_sack");
		}

		// The farmer's field: tilled, sown (then the wheat grows), reaped.
		static void Field(GameObject prefab)
		{
			if (prefab == null)
				return;
			BuildingFarmersField field = prefab.GetComponent<BuildingFarmersField>();
			field.workPointTilling = Task(prefab, "Work Points/FarmingTilling", "FarmingTilling", Resource.FarmingTilling, new Vector3(-4, 0, 0),
				"work_tilling", 3);
			field.workPointScattering = Task(prefab, "Work Points/FarmingScattering", "FarmingScattering", Resource.FarmingScattering,
				new Vector3(0, 0, 0), "work_scattering", 2);
			// Sowing and reaping start disabled, so only tilling is open on a new field.
			field.workPointScattering.stateAtStartup = WorkPoint.State.Disabled;
			field.workPointReaping = Task(prefab, "Work Points/FarmingReaping", "FarmingReaping", Resource.FarmingReaping, new Vector3(4, 0, 0),
				"work_reaping", 3, "walking_carryshoulder_wheat");
			field.workPointReaping.stateAtStartup = WorkPoint.State.Disabled;
			if (field.rallyPoint == null)
			{
				field.rallyPoint = Scenes.Node(prefab, "Rally Point").transform;
				field.rallyPoint.localPosition = new Vector3(0, 0, -10);
			}
		}

		// The smelt: the furnace the ore goes into, the anvil, the water barrel the ingot is cooled in.
		static void Smelt(GameObject prefab)
		{
			if (prefab == null)
				return;
			BuildingSmelt smelt = prefab.GetComponent<BuildingSmelt>();
			smelt.workPointSmelt = Task(prefab, "Work Points/BlacksmithSmelter", "BlacksmithSmelter", Resource.BlacksmithSmelter,
				new Vector3(-3, 0, -5), "work_forging_smelting_oretoss", 1, "walking_carryfront_hotbar");
			smelt.workPointAnvil = Task(prefab, "Work Points/BlacksmithAnvil", "BlacksmithAnvil", Resource.BlacksmithAnvil,
				new Vector3(0, 0, -5), "work_forging_anvilstrike", 3, "walking_carryfront_hotbar");
			smelt.workPointWaterBarrel = Task(prefab, "Work Points/BlacksmithWaterBarrel", "BlacksmithWaterBarrel", Resource.BlacksmithWaterBarrel,
				new Vector3(3, 0, -5), "work_forging_waterdunk", 1);
		}

		// The stonecutter's bench: the stone is shown, carved, then shown as a block.
		static void StonecutterLodge(GameObject prefab)
		{
			if (prefab == null)
				return;
			BuildingStonecutterLodge lodge = prefab.GetComponent<BuildingStonecutterLodge>();
			WorkPoint bench = Task(prefab, "Work Points/Stonecarving", "Stonecarving", Resource.Stonecarving, new Vector3(0, 0, -5),
				"work_stonecarving_loop", 1, "walking_carrybucket");
			bench.animationIntro = "work_stonecarving_intro";
			bench.animationOutro = "work_stonecarving_outro";
			lodge.workPointStonecarving = bench;
			lodge.carvingStone = Scenes.Add<MeshRenderer>(prefab, "Interior Props/Carving Stone");
			lodge.carvingBlock = Scenes.Add<MeshRenderer>(prefab, "Interior Props/Carving Block");
		}

		// The cows are milked.
		static void CowPasture(GameObject prefab)
		{
			if (prefab == null)
				return;
			Task(prefab, "Work Points/Milk 1", "Milk", Resource.Milk, new Vector3(-3, 0, 0), "work_milking", 3, "walking_carryfront");
		}

		// The coop's chickens and the eggs it lays (a spawn point each), picked up as the cows are milked.
		static void ChickenCoup(GameObject prefab)
		{
			if (prefab == null)
				return;
			BuildingChickenCoup coop = prefab.GetComponent<BuildingChickenCoup>();
			// The egg point spawns up to 3, matching the pool's 3 eggs. The three chicken points
			// spawn one each, 3 in all, matching the pool's 3 chickens.
			coop.egg = CoopSpawn(prefab, "Egg SpawnPoint", "Egg_Prefab", 3, new Vector3(0, 0, -4));
			coop.chicken1 = CoopSpawn(prefab, "Chicken SpawnPoint 1", "Chicken_Prefab", 1, new Vector3(-3, 0, 3));
			coop.chicken2 = CoopSpawn(prefab, "Chicken SpawnPoint 2", "Chicken_Prefab", 1, new Vector3(0, 0, 3));
			coop.chicken3 = CoopSpawn(prefab, "Chicken SpawnPoint 3", "Chicken_Prefab", 1, new Vector3(3, 0, 3));
		}

		static SpawnPoint CoopSpawn(GameObject prefab, string path, string spawned, int count, Vector3 offset)
		{
			SpawnPoint point = Scenes.Add<SpawnPoint>(prefab, path);
			point.transform.localPosition = offset;
			point.prefabName = spawned;
			point.SpawnInstancesMax = count;
			// Spawned eggs and chickens belong to no side.
			point.allegienceOnSpawn = CharacterBase.Allegience.NEUTRAL;
			return point;
		}

		// An egg: picked up once, then eaten (gold) and given back to the pool.
		static GameObject Egg()
		{
			GameObject prefab = Engine.NewPrefab("Egg_Prefab");
			WorkPoint egg = Point<WorkPoint>(prefab, "", "Egg", Resource.Egg, Vector3.zero, Faction.Human);
			egg.animationLoop = "work_milking";
			egg.IsDestroyedOnHarvesting = true;
			return prefab;
		}

		// The bee yard's honeycomb.
		static void BeeYard(GameObject prefab)
		{
			if (prefab == null)
				return;
			prefab.GetComponent<BuildingBeeYard>().workPointHoneycomb = Task(prefab, "Work Points/Honeycomb", "Honeycomb", Resource.Honeycomb,
				new Vector3(0, 0, -5), "work_harvestinghoney", 1, "walking");
		}

		// The monastery's altar, where faith sends the villagers to pray.
		static void Monastery(GameObject prefab)
		{
			if (prefab == null)
				return;
			WorkPoint altar = Task(prefab, "Work Points/Pray", "Pray", Resource.Pray, new Vector3(0, 0, 3), "work_pray", 3);
			// The altar is Enabled again on cancel, ready for the next villager.
			altar.stateOnCancel = WorkPoint.State.Enabled;
		}
	}
}
