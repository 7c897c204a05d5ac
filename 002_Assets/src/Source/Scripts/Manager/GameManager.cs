/*
 * Central scene controller. It holds a static singleton and a static game state, which the pause
 * and start queries read. It also holds the Unity layer indices that other managers combine into
 * raycast and culling masks. Start hands off to SceneManager's initialization coroutine.
 * Initialize, guarded to run once, reports loading progress, begins the scene and resets the UI
 * layout. At run time it walks the inspector-assigned spawn point list to initialize or top up
 * spawns, polls nearby actors once a second to pick the soundtrack mood, drives pause through
 * Time.timeScale, and switches torches and particle effects on or off.
 */
#define DEBUG_LEVEL_LOG
#define DEBUG_LEVEL_ERROR

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so it is null until this component wakes. SetPause, GetTerrainPosFromScreenRay
	/// and ToggleTorches all go through it.
	/// </summary>
	public static GameManager instance				= null;
	public  static bool IsFogOfWarComplete			= false;
	private static bool mIsInitialized				= false;
	/// <summary>
	/// Starts at MainMenu, because a static enum field defaults to zero, the enum's first value.
	/// Only ChangeGameState writes it.
	/// </summary>
	private static GameState mGameState;
	/* Constants */
	public const int LAYER_DEFAULT					= 0;
	/// <summary>
	/// Unity layer indices from 0 to 31. Masks are built by shifting, so LAYER_TERRAIN 10 becomes
	/// bit 1 &lt;&lt; 10 = 1024.
	/// </summary>
	public const int LAYER_TRANSPARENTFX			= 1;
	public const int LAYER_IGNORERAYCAST			= 2;
	public const int LAYER_WATER					= 4;
	public const int LAYER_EDITORANDCAMERAONLY		= 8;
	public const int LAYER_HIDDENOBJECTS			= 9;
	public const int LAYER_TERRAIN					= 10;
	public const int LAYER_PATHBLOCKING				= 11;
	public const int LAYER_CHAOSCHARACTERS			= 12;
	public const int LAYER_ORDERCHARACTERS			= 13;
	public const int LAYER_NOCOLLISIONVISIBLEOBJECTS= 14;
	public const int LAYER_WORLDEVENTS				= 15;
	public const int LAYER_RANGETRIGGERORDER		= 16;
	public const int LAYER_RANGETRIGGERCHAOS		= 17;
	public const int LAYER_PATHBLOCKINGNOINTERACTION= 18;
	public const int LAYER_NEUTRALCHARACTERS		= 19;
	public const int LAYER_COLLISIONVISIBLEOBJECTS	= 20;
	public const int LAYER_TRAPS					= 22;
	public const int LAYER_CAMERACOLLIDERS			= 23;
	
	public const int LAYER_2D_UI_CUTSCENE			= 27;
	public const int LAYER_2D_UI_WORLDOBJECTS		= 28;
	public const int LAYER_2D_UI					= 29;
	public const int LAYER_2D_UI_LOADING 			= 30;
	public const int LAYER_2D_UI_TOOLTIP			= 31;
	
	/* Pooled objects */
	Building building					= null;
	public Material skyboxMaterial			= null;
	public List<GameObject> torches			= null;
	public List<GameObject> particleEffects	= null;
	public List<SpawnPoint>	spawnPoints		= null;
	
	public List<string> reservedCharacterNames 			= null;

	public bool 	isPerformanceDataVisible				= false;
			
	[HideInInspector]
	public UIAtlas uiAtlas;
	
	private Character c					= null;
	private CharacterBase cb			= null;
	
	private GameObject[] gos			= null;
	private Ray ray; 
	private RaycastHit hit;
	private CutSceneCameraController cutSceneCamController;
	private Transform t								= null;
	private byte[] heapBlockForcedAllocation;
	private float statsFPS;
		
	public static bool isInitialized {
		get {
			return mIsInitialized;
		}
	}
	
	/// <summary>
	/// True in both Started and Paused.
	/// </summary>
	public static bool isGameStarted {
		get {
			return !(mGameState == GameState.MainMenu);
		}
	}
	
	/// <summary>
	/// True for every state but Paused, MainMenu included.
	/// </summary>
	public static bool isGamePlaying {
		get {
			return !(mGameState == GameState.Paused); 
		}
	}
			
	public static bool isGamePaused {
		get {
			return (mGameState == GameState.Paused); 
		}
	}
	/// <summary>
	/// Stored as a byte. The order matters, since MainMenu is the zero default of mGameState.
	/// </summary>
	public enum GameState : byte {
		MainMenu,
		Started,
		Paused
	};
	
	public void ChangeGameState(GameState gameState) {
		mGameState = gameState;
	}

	void Awake(){
		instance = this;
		useGUILayout = false;	
		Debug.Log("SYSTEM HAS " + SystemInfo.systemMemorySize);
	}

	/// <summary>
	/// Only launches SceneManager's initialization coroutine and yields one frame. It does not call
	/// Initialize itself.
	/// </summary>
	public IEnumerator Start() {	
		StartCoroutine(SceneManager.instance.Initialize());
		yield return null;	
	}
	
	public void Initialize(){
		// The guard makes repeated calls no-ops. The flag is set only after the UI reset coroutine
		// has been started.
		if (mIsInitialized) return;
		
		DebugManager.Log(DebugManager.DebugMode.High, "GameManager->Init()");
		
		if (LevelManager.instance != null) LevelManager.instance.IncrementProgress("Finished adding actors");
		
		SceneManager.instance.Begin();
		StartCoroutine(UserInterfaceManager.instance.ResetLayout());
		mIsInitialized = true;
	}
	
	/// <summary>
	/// A point that is not yet initialized only gets Initialize on this pass and can spawn on a
	/// later call. Initialized points below their max spawn unless they are manually triggered. The
	/// loop runs from the last index down.
	/// </summary>
	private void RefreshSpawnPointStats(){
		int i = 0;
		int spawnPointCount = spawnPoints.Count;	
		
		for (i = (spawnPointCount - 1); i > -1; i--) {
			if (!spawnPoints[i].isInitialized) {
				spawnPoints[i].Initialize();
			} else if (spawnPoints[i].SpawnInstancesCurrent < spawnPoints[i].SpawnInstancesMax) {
				DebugManager.Log(DebugManager.DebugMode.High, "GameManager.RefreshSpawnPointStats()->Calling spawn on {0}", spawnPoints[i].cachedGameObject.name);
				if (!spawnPoints[i].isManuallyTriggered) spawnPoints[i].Spawn();
			}
		}
	}
		
	public void TriggerZoneSpawnPoints(AmbienceZone zone){
		int i = 0;
		int spawnPointCount 	= spawnPoints.Count;	
		// The squared radius lets the distance test skip a square root. Radius 20 gives 400, and a
		// point 15 away on x and 15 on z has sqrMagnitude 450, so it is skipped.
		float rangeSquared 	= zone.AmbientRadius * zone.AmbientRadius;
		
		for (i = (spawnPointCount - 1); i > -1; i--) {
			
			if ((spawnPoints[i].cachedTransform.position - zone.cachedTransform.position).sqrMagnitude > rangeSquared) {
				continue;
			}
				
			if (!spawnPoints[i].isInitialized) {
				spawnPoints[i].Initialize();
			} else if (spawnPoints[i].SpawnInstancesCurrent < spawnPoints[i].SpawnInstancesMax) {
				DebugManager.Log(DebugManager.DebugMode.High, "GameManager.TriggerZoneSpawnPoints()->Calling spawn on {0}", spawnPoints[i].cachedGameObject.name);
				spawnPoints[i].Spawn();
			}
		}
	}
	
	/// <summary>
	/// Same pass as RefreshSpawnPointStats over every point, with no distance limit and no logging.
	/// </summary>
	public void TriggerZoneSpawnPointsAll(){
		int i = 0;
		int spawnPointCount = spawnPoints.Count;	
		
		for (i = (spawnPointCount - 1); i > -1; i--) {
			if (!spawnPoints[i].isInitialized) {
				spawnPoints[i].Initialize();
			} else if (spawnPoints[i].SpawnInstancesCurrent < spawnPoints[i].SpawnInstancesMax && !spawnPoints[i].isManuallyTriggered) {
				spawnPoints[i].Spawn();
			}
		}
	}
	
	/// <summary>
	/// Casts from the GUI camera through a screen point against terrain and water only, and stores
	/// the ray and hit on the singleton.
	/// </summary>
	private Vector3 GetTerrainPosFromScreenRay(Vector2 screenPosition) {
		
		LayerMask layer = 1 << GameManager.LAYER_TERRAIN | 1 << GameManager.LAYER_WATER; //1040;
		instance.ray = CameraManager.camGUI.ScreenPointToRay(screenPosition);
		if (Physics.Raycast(instance.ray, out instance.hit, Mathf.Infinity, layer)) {
			return instance.hit.point;
		}
		// A miss returns Vector3.zero, which callers cannot tell apart from a hit at the world
		// origin.
		return Vector3.zero;
	}
		
	public IEnumerator MoodMonitorCycle() {
		
		DebugManager.Log(DebugManager.DebugMode.High, "GameManager->MoodMonitorCycle()");
		
		// Runs once per second while SceneManager.isRunning. In cutscene or start mode it only
		// waits.
		while (SceneManager.isRunning) {

			// relaxed/combat
			if (MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE || MouseManager.instance.currentGameMode == MouseManager.GameMode.START) {
				yield return new WaitForSeconds(1f);
				continue;
			}
			
			int countRelaxed 	= 0;
			int countFighting 	= 0;
			int countChaos 		= 0;
			int countOrder 		= 0;
			int actorCount 		= CharacterManager.actors.Count;	
			
			for (int i=0; i<actorCount; i++) {
				if (!CharacterManager.actors[i].cachedGameObject.activeInHierarchy) {
					continue;
				}
					
				c 			= CharacterManager.actors[i];
				
				if (c == null) {
					continue;
				}
				
				if (c.currentState == CharacterBase.State.STATE_COLLAPSED) {
					continue;
				}
				
				if (c.distanceFromCameraSqr < 250000f) { // 500^2
					if (c.currentCombatMode == CharacterBase.CombatMode.IDLE) {
						countRelaxed++;
					} else {
						countFighting++;
					}
					if (c.allegience == CharacterBase.Allegience.ORDER) {
						countOrder++;
					} else {
						countChaos++;
					}
				}
			}
			
			// Any nearby fighter makes the mood Battle. Every other case yields Neutral.
			if (countFighting > 0) {
				SoundManager.currentMood = SoundManager.Mood.Battle;
			} else if (countChaos > 0) {
				SoundManager.currentMood = SoundManager.Mood.Neutral;
			} else {
				SoundManager.currentMood = SoundManager.Mood.Neutral;
			}
			
			// The theme changes only while the camera is not inside, but currentMood is updated
			// either way.
			if (!CameraManager.isCameraInside) {
				SoundManager.instance.ChangeSoundtrackTheme(SoundManager.currentMood, SoundManager.currentMood == SoundManager.Mood.Battle ? 5f	: 5f);
			}
			yield return new WaitForSeconds(1f);
		}
		yield break;
	}
	
	public void ForcedGarbageCollection() {
		// Collects only generation 0, and only in FREEPLAY mode.
		if (MouseManager.instance.currentGameMode == MouseManager.GameMode.FREEPLAY) {
			GC.Collect(0);
		}
	}
	
	public void TogglePause() {
		SetPause(!isGamePaused);		
	}
	
	public void SetPause(bool paused) {
		
		if (paused) {
			instance.ChangeGameState(GameManager.GameState.Paused);
		} else {
			instance.ChangeGameState(GameManager.GameState.Started);
		}
		// isGamePaused is read after the state change. Pausing therefore scales time to 0.000001
		// rather than zero, and unpausing restores the timescale from PreferenceManager.
		Time.timeScale = isGamePaused ? 0.000001f : PreferenceManager.instance.timescale;
	}
	
	public void ToggleTorches(bool active) {
		DebugManager.Log(DebugManager.DebugMode.High, "GameManager->ToggleTorches()");
		
		int i = 0;
		int k = instance.torches.Count;
		
		for (i=0; i<k; i++) {
			// Each torch must contain these exact child paths. Transform.Find returns null
			// otherwise, and the chained call throws.
			torches[i].transform.Find("Flaming Torch Particle Emitter").GetComponentInChildren<ParticleEmitter>().emit = active;
			torches[i].transform.Find("Flaming Torch Particle Emitter/Flame Sparks Emitter").GetComponentInChildren<ParticleEmitter>().emit = active;
			
			t = torches[i].transform.Find("Flaming Torch Particle Emitter/Point light");
			// Off sets the light intensity and the AnimateLight range to 0. On restores intensity
			// 1.02 and a range of 1.0 to 1.5.
			t.light.intensity = active ? 1.02f : 0;
			if (t.GetComponent<AnimateLight>() != null) {
				t.GetComponent<AnimateLight>().minIntensity = active ? 1.00f : 0;
				t.GetComponent<AnimateLight>().maxIntensity = active ? 1.50f : 0;
			}
		}
	}
	
	public void ToggleParticleEffects(bool active) {
		DebugManager.Log(DebugManager.DebugMode.High, "GameManager->ToggleParticleEffects()");
		// A null list makes this a no-op. Each entry is toggled through SetActive.
		if (particleEffects == null) return;
		
		int i = 0;
		int k = particleEffects.Count;
		
		for (i=0; i<k; i++) {
			
			particleEffects[i].SetActive(active);
		}
	}
	
	private void OnApplicationQuit() {
		// Stops the mood cycle and any other coroutines before destroying the object immediately.
		StopAllCoroutines();
		DestroyImmediate(gameObject);
	}
}
