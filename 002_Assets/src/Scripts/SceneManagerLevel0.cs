/*
 * Builds and runs the tutorial level's startup in two stages. Initialize is a coroutine that first
 * waits for the base scene setup. It then caches tagged scene objects into GameManager lists and
 * registers the iron golem as an actor. It also wires ambience and portrait references and
 * subscribes to TerrainManager.PathfindingLoadingComplete before starting terrain loading. When
 * that event fires, OnPathfindingLoadingComplete unsubscribes, hides the main menu and calls
 * StartGame. StartGame puts every pre-placed building into its constructed state, initializes
 * resources, actors, quests, taxis and portals, and starts the intro cut scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PixelCrushers.DialogueSystem;
using Pathfinding;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Pathfinding.RVO; 

public class SceneManagerLevel0 : SceneManager
{
	#region Private Attributes

	Building building;
	Character c;
	CharacterBase cb;
	GameObject[] gos;
	Ray ray;
	RaycastHit hit;
	CutSceneCameraController cutSceneCamController;
	Transform t;

	#endregion

	#region Public Attributes

	public CharacterHumanWizard npcCamphryMageflower;
	public CharacterGolemGuardian npcIronGolem;

	#endregion

	#region Private Attributes

	BuildingWarehouse warehouse1;
	BuildingWarehouse warehouse2;
	BuildingWarehouse warehouse3;
	BuildingBarracks barracks1;
	BuildingMonastery monastery1;
	BuildingTavern tavern;
	Building well;
	Building goblinStorehouse1;

	#endregion

	#region Constructor

	/// <summary>
	/// Adds nothing to the base constructor.
	/// </summary>
	public SceneManagerLevel0() : base()
	{}

	#endregion

	#region Unity Methods

	/// <summary>
	/// Only forwards to the base Awake.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
	}

	#endregion

	#region Initialization Methods

	/// <summary>
	/// Each bare yield return null hands control back for one frame, spreading the scene lookups
	/// over several frames instead of doing them all in one.
	/// </summary>
	public override IEnumerator Initialize()
	{
		// Runs the base initialization to completion before any level-specific step, so everything
		// below can rely on it.
		yield return StartCoroutine(base.Initialize());

		if(LevelManager.instance != null)
		{
			LevelManager.instance.IncrementProgress("Scene Manager Initialization...Begin");
		}

		DebugManager.Log(DebugManager.DebugMode.High, "SceneManagerLevel0->Initialize()");

		Quaternion rotation = Quaternion.LookRotation(Vector3.forward);

		// Initialize game objects and cache them

		if(LevelManager.instance != null)
		{
			LevelManager.instance.IncrementProgress("GameManager.Start called");
		}

		// Each tagged lookup below replaces the GameManager list with a fresh one, so calling
		// Initialize again rebuilds these lists rather than appending to them.
		gos = GameObject.FindGameObjectsWithTag("ParticleEffect");
		GameManager.instance.particleEffects = new List<GameObject>();
		int count = gos.Length;
		for(int i = 0;i < count;i++)
		{
			GameManager.instance.particleEffects.Add(gos[i]);
		}

		gos = GameObject.FindGameObjectsWithTag("Torch");
		GameManager.instance.torches = new List<GameObject>();
		count = gos.Length;
		for(int i = 0;i < count;i++)
		{
			GameManager.instance.torches.Add(gos[i]);
		}
		// Torches are cached and then switched off straight away, so the level starts with them
		// unlit.
		GameManager.instance.ToggleTorches(false);
		yield return null;

		yield return null;

		GameManager.instance.spawnPoints = new List<SpawnPoint>();
		gos = GameObject.FindGameObjectsWithTag("SpawnPoint");
		count = gos.Length;
		for(int i = 0;i < count;i++)
		{
			{
				// Spawn points are only markers, so their meshes are hidden. Every object tagged
				// SpawnPoint must carry both a MeshRenderer and a SpawnPoint, otherwise this line
				// throws or a null entry is added to the list.
				gos[i].GetComponent<MeshRenderer>().enabled = false;

				GameManager.instance.spawnPoints.Add(gos[i].GetComponent<SpawnPoint>());
			}
		}
		yield return null;

		if(LevelManager.instance != null)
		{
			LevelManager.instance.IncrementProgress("Finished initializing Managers");
		}

		GameManager.instance.reservedCharacterNames = new List<string>();

		// The golem is added to the actor list here so that the actor loop in StartGame
		// initializes it along with the other characters.
		CharacterManager.actors.Add(npcIronGolem);
		npcIronGolem.PropChange("gemofrebooting", false);

		yield return null;

		// deactivate the scene cameras
		CameraManager.cam.enabled = false;
		CameraManager.camCutscene.enabled = false;

		// The handler is attached before TerrainManager.Initialize runs, so the event is caught
		// even if it is raised while that call is still in progress.
		TerrainManager.PathfindingLoadingComplete += new Action(OnPathfindingLoadingComplete);

		TerrainManager.instance.Initialize();

		yield return null;

		// start up the ambient sfx
		SoundManager.instance.PlayAmbientSFX();

		yield return null;

		// initialize and run the authorization manager
		AuthorizationManager.instance.Initialize();
		AuthorizationManager.instance.Authorize();

		// initialize the ambience manager and all of its references

		// terrain, water, sunlight, etc.
		Transform levelTerrainWindWaterSunlight = GameObject.Find("/Level_Tutorial/Terrain, Wind, Water, Sunlight, Occlusion Areas").transform;
		AmbienceManager.instance.goSunlight = levelTerrainWindWaterSunlight.FindChild("Sunlight").gameObject;

		// sky & lighting
		AmbienceManager.instance.glowEffect = CameraManager.cam.GetComponent<BloomAndLensFlares>();
		AmbienceManager.instance.glowEffectCutscene = CameraManager.camCutscene.GetComponent<BloomAndLensFlares>();
		AmbienceManager.instance.water4base = levelTerrainWindWaterSunlight.FindChild("Water/Water 4 Advanced").GetComponent<WaterBase>();
		AmbienceManager.instance.planarReflection = levelTerrainWindWaterSunlight.FindChild("Water/Water 4 Advanced").GetComponent<PlanarReflection>();
		AmbienceManager.instance.skyCloudsLowerLayer = levelTerrainWindWaterSunlight.FindChild("SkyCloudsLower").GetComponent<Renderer>();
		AmbienceManager.instance.skyCloudsUpperLayer = levelTerrainWindWaterSunlight.FindChild("SkyCloudsUpper").GetComponent<Renderer>();
		AmbienceManager.instance.skySphere = levelTerrainWindWaterSunlight.FindChild("Skydome").GetComponent<SkySphere>();
		AmbienceManager.instance.brightnessContrastGamma = CameraManager.cam.GetComponent<GFShaderPostProcessAntialiasingBrightnessGammeContrast>();

		// characters & portraits
		LightingManager.characterAdvisorLight = GameObject.Find("/Level_Tutorial/Character Portraits/Advisor/Point light").light;
		LightingManager.characterPortraitLight = GameObject.Find("/Level_Tutorial/Character Portraits/Point light").light;
		CameraManager.camPortraits = GameObject.Find("/Level_Tutorial/Character Portraits/CameraPortraits").camera;

		// GameManager is initialized last, after all of the references above have been assigned.
		GameManager.instance.Initialize();
	}

	#endregion

	#region Overrides

	public override void Begin()
	{
		NGUIRadar.instance.Initialize();

		// Collects only generation 0 of the managed heap.
		GC.Collect(0);
	}

	/// <summary>
	/// Every building is set to PLANNING and then to CONSTRUCTED. Stepping through both states
	/// makes each building run its full construction sequence, even though it is already placed in
	/// the scene.
	/// </summary>
	public override void StartGame()
	{
		DebugManager.Log(DebugManager.DebugMode.High, "SceneManagerLevel0->StartGame()");

		// initialize world objects defining their spawn state since none of them are activated yet.

		warehouse1 = GameObject.Find("Human Warehouse_Prefab").GetComponent<BuildingWarehouse>();
		warehouse1.Initialise();
		warehouse1.SetConstructionState(Building.ConstructionState.PLANNING);
		warehouse1.SetConstructionState(Building.ConstructionState.CONSTRUCTED);
		warehouse1.health = warehouse1.healthMax;
		warehouse1.RefreshAstarData();

		// Unlike the other buildings, the second warehouse is taken from the object pool and
		// placed at a fixed position with a 180 degree turn around Y.
		warehouse2 = ObjectPoolManager
					.instance
					.GetObjectForType("Human Warehouse_Prefab", new Vector3(149, 5.16f, 347), new Vector3(0, 180, 0), false)
					.GetComponent<BuildingWarehouse>();
		warehouse2.Initialise();
		warehouse2.SetConstructionState(Building.ConstructionState.PLANNING);
		warehouse2.SetConstructionState(Building.ConstructionState.CONSTRUCTED);
		// The rename gives the pooled warehouse its own name, apart from the scene's "Human
		// Warehouse_Prefab", so lookups by that name keep finding warehouse1.
		warehouse2.cachedGameObject.name = "Human_Warehouse_Prefab_DOCKS_1";
		warehouse2.health = warehouse2.healthMax;
		warehouse2.isDemolishable = false;
		warehouse2.RefreshAstarData();

		Building cottage1 = GameObject.Find("Human Cottage_Prefab ( Placed 1 )").GetComponent<BuildingCottage>();
		// Removing the " ( Placed N )" suffix leaves the object with the plain prefab name.
		cottage1.name = cottage1.name.Replace(" ( Placed 1 )", string.Empty);
		cottage1.Initialise();
		cottage1.SetConstructionState(Building.ConstructionState.PLANNING);
		cottage1.SetConstructionState(Building.ConstructionState.CONSTRUCTED);
		cottage1.health = cottage1.healthMax;

		Building cottage2 = GameObject.Find("Human Cottage_Prefab ( Placed 2 )").GetComponent<BuildingCottage>();
		cottage2.name = cottage2.name.Replace(" ( Placed 2 )", string.Empty);
		cottage2.Initialise();
		cottage2.SetConstructionState(Building.ConstructionState.PLANNING);
		cottage2.SetConstructionState(Building.ConstructionState.CONSTRUCTED);
		cottage2.health = cottage2.healthMax;

		tavern = GameObject.Find("Human Tavern_Prefab ( USE THIS FOR PREFAB UPDATES )")
								.GetComponent<BuildingTavern>();
		tavern.Initialise();
		tavern.SetConstructionState(Building.ConstructionState.PLANNING);
		tavern.SetConstructionState(Building.ConstructionState.CONSTRUCTED);
		tavern.health = tavern.healthMax;
		tavern.isDemolishable = false;
		tavern.RefreshAstarData();

		well = GameObject.Find("Human Well_Prefab")
							.GetComponent<Building>();
		well.Initialise();
		well.SetConstructionState(Building.ConstructionState.PLANNING);
		well.SetConstructionState(Building.ConstructionState.CONSTRUCTED);
		well.health = well.healthMax;
		well.isDemolishable = false;

		goblinStorehouse1 = GameObject.Find("Goblin Warehouse_Prefab").GetComponent<Building>();
		goblinStorehouse1.Initialise();
		// The goblin storehouse goes straight to CONSTRUCTED without PLANNING, and its health is
		// not reset.
		goblinStorehouse1.SetConstructionState(Building.ConstructionState.CONSTRUCTED);
		goblinStorehouse1.isDemolishable = false;


		var human_iron_ore_mine = GameObject.Find("WorldResource_IronOre_HumanVillage").GetComponent<BuildingIronOreMine>();
		human_iron_ore_mine.Initialise();
		var ogre_iron_ore_mine = GameObject.Find("WorldResource_IronOre_OgreMines").GetComponent<BuildingIronOreMine>();
		ogre_iron_ore_mine.Initialise();

		var human_stone_quarry = GameObject.Find("WorldResource_Stone_HumanVillage").GetComponent<BuildingQuarry>();
		human_stone_quarry.Initialise();
		var goblin_stone_quarry = GameObject.Find("WorldResource_Stone_GoblinBarbican").GetComponent<BuildingQuarry>();
		goblin_stone_quarry.Initialise();

		var ogre_wood_sawmill = 	GameObject.Find("WorldResource_Wood_OgreMines").GetComponent<BuildingLumberCamp>();
		ogre_wood_sawmill.Initialise();
		var human_wood_sawmill =  	GameObject.Find("WorldResource_Wood_StinkingSwamp").GetComponent<BuildingLumberCamp>();
		human_wood_sawmill.Initialise();

		var goblin_stone_quarry_2 = GameObject.Find("WorldResource_Stone_GoblinSwamp").GetComponent<BuildingQuarry>();
		goblin_stone_quarry_2.Initialise();

		var goblin_iron_ore_mine_1 = GameObject.Find("WorldResource_IronOre_Goblins_1").GetComponent<BuildingIronOreMine>();
		goblin_iron_ore_mine_1.Initialise();
		var goblin_iron_ore_mine_2 = GameObject.Find("WorldResource_IronOre_Goblins_2").GetComponent<BuildingIronOreMine>();
		goblin_iron_ore_mine_2.Initialise();

		// Only these seven buildings are registered with BuildingManager. The resource buildings
		// are initialized but not added.
		BuildingManager.Add(cottage1);
		BuildingManager.Add(cottage2);
		BuildingManager.Add(warehouse1);
		BuildingManager.Add(warehouse2);
		BuildingManager.Add(tavern);
		BuildingManager.Add(well);
		BuildingManager.Add(goblinStorehouse1);

		// A null actor is logged and skipped, so one missing entry does not stop the other actors
		// from being set up. Every actor that is not null gets the building found under "Human
		// Warehouse_Prefab", which is warehouse1, as its permanent residence.
		int characterCount = CharacterManager.actors.Count;
		for(int i = 0;i < characterCount;i++)
		{
			if(CharacterManager.actors[i] != null)
			{
				CharacterManager.actors[i].Initialize();
				CharacterManager.actors[i].permanentResidence =
					GameObject.Find("Human Warehouse_Prefab").GetComponent<Building>();
			}else
			{
				Debug.LogError("actors[" + i + "] is null");
			}
		}

		// Runs after each actor's own Initialize has finished.
		CharacterManager.instance.Initialize();

		if(LevelManager.instance != null)
		{
			LevelManager.instance.IncrementProgress("CharacterManager Initialization...Complete");
		}


		StartCoroutine(GameManager.instance.MoodMonitorCycle());

		Quest quest = GameObject.Find("Quests/Story: Grim Discovery Prelude").GetComponent<Quest>();
		StartCoroutine(quest.Begin());


		var galleon = GameObject.Find("Galleon_Prefab").GetComponent<Taxi>();
		galleon.Initialize();

		var punt = GameObject.Find("Goblin_Punt_Prefab").GetComponent<Taxi>();
		punt.Initialize();

		UserInterfaceManager.instance.ToggleUICameras(false);

		// The CutSceneManager coroutine is started but not awaited, so PlayCutScene below runs in
		// the same frame.
		StartCoroutine(CutSceneManager.instance.Initialize());

		PreferenceManager.instance.Load(true);
		GameObject.Find("AmbientZone_Village").GetComponent<AmbienceZone>().ManualTrigger();
		CutSceneManager.instance.PlayCutScene("Story: Intro");

		PortalManager.instance.Initialize();

		// StartGame sets GameState.Started here, and OnPathfindingLoadingComplete also sets it
		// just before calling StartGame.
		GameManager.instance.ChangeGameState(GameManager.GameState.Started);
	}


	/// <summary>
	/// Detaching first makes this handler run only once per subscription. Scene start is routed
	/// through SceneManager.instance.StartGame rather than calling this object's method directly.
	/// </summary>
	public void OnPathfindingLoadingComplete()
	{
		TerrainManager.PathfindingLoadingComplete -= OnPathfindingLoadingComplete;

		GameManager.instance.ChangeGameState(GameManager.GameState.Started);
		if(NGUIMainMenu.instance != null)
		{
			NGUIMainMenu.instance.SetVisibility(false);
		}
		SceneManager.instance.StartGame();
		LevelManager.instance.RegisterLevelReady("Level 1");
	}

	#endregion

	#region Event Hooks

	void OnFadeComplete(CutSceneCameraController controller)
	{
	}

	#endregion

	#region Unity Event Methods

	/// <summary>
	/// Runs the base quit handling, then destroys this object at once instead of at the end of the
	/// frame.
	/// </summary>
	void OnApplicationQuit()
	{
		base.OnApplicationQuit();
		DestroyImmediate(gameObject);
	}

	#endregion
}
