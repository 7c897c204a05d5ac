// The object pool's buildings that the construction menu places (ConstructionManager takes them by name), each with
// what its class finds below it: the parts SetConstructionState shows and hides, the construction points the peasants
// hammer at (tag ConstructionPointRepair), a door the trainees walk into (the building itself: Building.OnArrived hears
// the characters arriving there), a rally point, and a collider the pointer clicks (tag Building). Then the dust cloud
// a demolition leaves, and the bee yard's buzzing. No art.
using System.Collections.Generic;
using UnityEngine;
using Type = ClassificationManager.ClassificationType;

namespace FolkTale.Player
{
	/// <summary>
	/// Each prefab is built once and given to the object pool, whose name lookups must match the
	/// strings used here and in Menu.
	/// </summary>
	public static class Level1BuildingPrefabs
	{
		// Layer 20 (collision-visible objects): MouseManager's clicks see it before the terrain behind it.
		public const int Layer = GameManager.LAYER_COLLISIONVISIBLEOBJECTS;

		// The construction menu's buttons (NGUIConstructionOptions) and the prefab each places.
		public static readonly string[][] Menu = {
			new string[] { "Barracks", "Human Barracks_Prefab" },
			new string[] { "BeeYard", "Human Bee Yard_Prefab" },
			new string[] { "ChickenCoup", "Human Chicken Coup_Prefab" },
			new string[] { "Cottage", "Human Cottage_Prefab" },
			new string[] { "CowPasture", "Human Cow Pasture_Prefab" },
			new string[] { "Monastery", "Human Monastery_Prefab" },
			new string[] { "Smelt", "Human Smelt_Prefab" },
			new string[] { "StonecutterLodge", "Human Stonecutters Lodge_Prefab" },
			new string[] { "Warehouse", "Human Warehouse_Prefab" },
			new string[] { "WheatField", "Human Farmers Field_Prefab" },
			new string[] { "Windmill", "Human Windmill_Prefab" },
			new string[] { "WoodcutterLodge", "Human Woodcutters Lodge_Prefab" } };

		/// <summary>
		/// The two lists run in parallel: buffers[i] is the number of copies the pool makes of
		/// prefabs[i]. Each building gets one copy.
		/// </summary>
		public static void AddToPool(List<GameObject> prefabs, List<int> buffers)
		{
			// A training building admits the male peasants and the one specialist type passed
			// here. The farmers' field and the bee yard pass none, so their allowedResidents stays
			// as the class leaves it.
			Add(prefabs, buffers, Building<BuildingBarracks>("Human Barracks_Prefab", Type.CharacterHumanMilitia));
			Add(prefabs, buffers, BeeYard());
			Add(prefabs, buffers, ChickenCoup());
			Add(prefabs, buffers, Cottage());
			Add(prefabs, buffers, CowPasture());
			Add(prefabs, buffers, Building<BuildingMonastery>("Human Monastery_Prefab", Type.CharacterHumanMonk));
			Add(prefabs, buffers, Smelt());
			Add(prefabs, buffers, Building<BuildingStonecutterLodge>("Human Stonecutters Lodge_Prefab", Type.CharacterHumanStonecutter));
			Add(prefabs, buffers, Building<BuildingFarmersField>("Human Farmers Field_Prefab"));
			Add(prefabs, buffers, Building<BuildingWindmill>("Human Windmill_Prefab", Type.CharacterHumanFarmer));
			Add(prefabs, buffers, WoodcutterLodge());
			Add(prefabs, buffers, Demolition());
			// The pooled source of the bee yard's buzzing. It has no Building, so it skips
			// Placeable.
			Add(prefabs, buffers, Engine.NewPrefab("AmbientSFX_Prefab").AddComponent<AmbientSFX>().gameObject);

			// The warehouse the level already takes from the pool is placed from the menu too.
			foreach (GameObject prefab in prefabs)
				if (prefab.name == "Human Warehouse_Prefab")
					Placeable(prefab.GetComponent<Building>());
		}

		/// <summary>
		/// The first prefab added under a name wins. A later one with the same name is dropped
		/// along with its buffer, so both lists stay the same length.
		/// </summary>
		static void Add(List<GameObject> prefabs, List<int> buffers, GameObject prefab)
		{
			foreach (GameObject other in prefabs)
				if (other.name == prefab.name)
					return;
			prefabs.Add(prefab);
			buffers.Add(1);
		}

		// A building; a training building lets the male peasants in, and the specialist it trains (to return him).
		static GameObject Building<T>(string name, params Type[] specialist) where T : Building
		{
			// Only specialist[0] is read. Any further types passed are ignored.
			GameObject prefab = Engine.NewPrefab(name);
			T building = Scenes.Add<T>(prefab, "");
			Level1.Parts(building);
			Placeable(building);
			// With no specialist given, the peasants are not let in either.
			if (specialist.Length > 0)
				building.allowedResidents = new Type[] { Type.CharacterHumanPeasantMale, specialist[0] };
			return prefab;
		}

		// What a building placed on a plot needs beyond its parts (Level1.Parts).
		internal static void Placeable(Building building)
		{
			GameObject go = building.gameObject;
			go.layer = Layer;
			go.tag = "Building";
			// The box is 12 wide and deep and 10 high, with its centre raised 5. It spans 0..10 in
			// height, so it stands on the building's pivot rather than sinking into the ground.
			BoxCollider box = Scenes.Add<BoxCollider>(go, "");
			box.size = new Vector3(12, 10, 12);
			box.center = new Vector3(0, 5, 0);
			// The door is the building itself, so trainees walk to its pivot and
			// Building.OnArrived hears them there.
			building.door = go.transform;
			building.rallyPoint = Scenes.Node(go, "Rally Point").transform;
			// The rally point is 10 units in front of the pivot, which is 4 beyond the collider's
			// front face at -6.
			building.rallyPoint.localPosition = new Vector3(0, 0, -10);
			building.isInspectable = true;
			building.isSelectable = true;
			building.isDemolishable = true;
			building.cachedBurningLOD0 = Scenes.Node(go, "LOD Burning 0").transform;
			building.cachedBurning = Scenes.Node(go, "Burning");
			// The burning model stays hidden until the building burns.
			building.cachedBurning.SetActive(false);
			// There are two hammering points, at x = -7 and +7 and z = -5. Each is 1 unit outside
			// the collider's side faces at ±6, so both stay reachable.
			for (int i = 0; i < 2; i++)
			{
				WorkPoint point = Scenes.Add<WorkPoint>(go, "Construction Points/Construction Point " + i);
				point.tag = "ConstructionPointRepair";
				point.transform.localPosition = new Vector3(i == 0 ? -7 : 7, 0, -5);
				point.animationLoop = "work_hammering";
				point.stateAtStartup = WorkPoint.State.Enabled;
				// After a cancelled job the point stays workable instead of switching off.
				point.stateOnCancel = WorkPoint.State.Enabled;
				point.characterTypesWhoCanWorkMe = new Type[] { Type.CharacterHumanPeasantMale };
			}
		}

		// The bee yard: its bees and the construction props of its planning model; its buzzing comes from the pool
		// (AmbientSFX_Prefab).
		static GameObject BeeYard()
		{
			GameObject prefab = Building<BuildingBeeYard>("Human Bee Yard_Prefab");
			Scenes.Add<ParticleSystem>(prefab, "Particles/Bees Particle Emitter");
			Scenes.Node(prefab, "LOD Planning 0/mesh_construction_assets");
			return prefab;
		}

		static GameObject ChickenCoup()
		{
			GameObject prefab = Building<BuildingChickenCoup>("Human Chicken Coup_Prefab");
			Scenes.Node(prefab, "LOD Planning 0/mesh_construction_assets");
			return prefab;
		}

		// The cottage can burn: the point where the peasants throw their water on the flames (its dowse point, among its
		// work points) and its fire's sound probe, off until it burns. It stands 60 blows (health).
		static GameObject Cottage()
		{
			GameObject prefab = Building<BuildingCottage>("Human Cottage_Prefab");
			BuildingCottage cottage = prefab.GetComponent<BuildingCottage>();
			// Health starts equal to its maximum, so a new cottage is at full strength.
			cottage.health = cottage.healthMax = 60;
			WorkPoint dowse = Scenes.Add<WorkPoint>(prefab, "Work Points/Dowse");
			dowse.tag = "Dowse";
			dowse.resourceType = WorkPointManager.ResourceType.Dowse;
			dowse.transform.localPosition = new Vector3(0, 0, -8);
			dowse.animationLoop = "work_bucketdowse";
			// Finite with a maximum of 1: the dowse point has a finite amount of work to do.
			dowse.progressMode = WorkPoint.ProgressMode.Finite;
			dowse.progressMax = 1;
			// The dowse point stays off until the cottage burns.
			dowse.stateAtStartup = WorkPoint.State.Disabled;
			cottage.dowsePoint = dowse;
			GameObject sound = Scenes.Node(prefab, "SFX Probe Building Fire");
			sound.tag = "AmbientSFXProbe";
			AmbientSFXProbe probe = sound.AddComponent<AmbientSFXProbe>();
			probe.ambientSFXType = AmbientSFX.AmbienceSFXType.BuildingFire;
			probe.radius = 60;
			probe.dampening = 1;
			probe.enabled = false;
			cottage.sfxBuildingFireProbe = probe;
			return prefab;
		}

		// The cow pasture: its far (LOD 1) models too, and its two cows.
		static GameObject CowPasture()
		{
			GameObject prefab = Building<BuildingCowPasture>("Human Cow Pasture_Prefab");
			BuildingCowPasture pasture = prefab.GetComponent<BuildingCowPasture>();
			// Only the pasture has far models. The other buildings get their LOD 0 burning model
			// from Placeable.
			pasture.cachedPlanningLOD1 = Scenes.Node(prefab, "LOD Planning 1").transform;
			pasture.cachedErectingLOD1 = Scenes.Node(prefab, "LOD Erecting 1").transform;
			pasture.cachedBurningLOD1 = Scenes.Node(prefab, "LOD Burning 1").transform;
			pasture.cachedDestroyedLOD1 = Scenes.Node(prefab, "LOD Destroyed 1").transform;
			pasture.cow1 = Scenes.Node(prefab, "Cow 1");
			pasture.cow2 = Scenes.Node(prefab, "Cow 2");
			return prefab;
		}

		// The woodcutters' lodge hides its log-splitting animation until it runs.
		static GameObject WoodcutterLodge()
		{
			GameObject prefab = Building<BuildingWoodcutterLodge>("Human Woodcutters Lodge_Prefab", Type.CharacterHumanWoodcutter);
			prefab.GetComponent<BuildingWoodcutterLodge>().animationLogSplitting = Scenes.Add<Animation>(prefab, "Log Splitting");
			return prefab;
		}

		static GameObject Smelt()
		{
			GameObject prefab = Building<BuildingSmelt>("Human Smelt_Prefab", Type.CharacterHumanMiner);
			Scenes.Node(prefab, "Particles/Smelt Flames");
			return prefab;
		}

		// Building.Demolish leaves a dust cloud where the building stood (BuildingDemolish).
		static GameObject Demolition()
		{
			// The dust cloud is not a Building: it gets no collider, tag or construction points.
			GameObject prefab = Engine.NewPrefab("Building Demolish_Prefab");
			BuildingDemolish demolish = Scenes.Add<BuildingDemolish>(prefab, "");
			demolish.particleDustCloud = Scenes.Add<ParticleSystem>(prefab, "Dust Cloud");
			demolish.animationRootObject = Scenes.Add<Animation>(prefab, "Rubble");
			return prefab;
		}
	}
}
