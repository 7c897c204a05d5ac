using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The level's terrain: placed in the level scene (PreferenceManager tests instance for null in the menu, where there
/// is no terrain). Initialize waits for the level's pathfinding (the AstarPath that SceneManager puts in the scene, its
/// graph ready once the level's set-up is done) and then raises PathfindingLoadingComplete, on which the level starts.
/// SetTerrainPreferences applies the player's terrain detail preference.
/// </summary>
public class TerrainManager : MonoBehaviour
{
	public static TerrainManager instance;

	public static event Action PathfindingLoadingComplete;

	// Flowers and other small details spread over the terrain (set in the Inspector).
	public GameObject environmentalFlowers;

	// Screen-space error the terrain's level of detail allows: 1 is the finest, mMaxPixelError the coarsest.
	[HideInInspector] public float heightmapPixelError = 1.0f;

	private const float mMaxPixelError = 50.0f;
	private const float mPathfindingWarningDelay = 10.0f;

	void Awake()
	{
		useGUILayout = false;
		TerrainManager.instance = this;
	}

	public void Initialize()
	{
		DebugManager.Log(DebugManager.DebugMode.High, "TerrainManager->Initialize()");

		SetTerrainPreferences();

		StartCoroutine(LoadPathfinding());
	}

	private IEnumerator LoadPathfinding()
	{
		float timestampStart = Time.realtimeSinceStartup;
		bool warned = false;

		// The graph covers the level once its objects are in place: the scene's set-up ends with GameManager.Initialize.
		while(AstarPath.active == null || !GameManager.isInitialized)
		{
			if(!warned && Time.realtimeSinceStartup - timestampStart > mPathfindingWarningDelay)
			{
				DebugManager.Error(AstarPath.active == null
					? "TerrainManager->the scene holds no AstarPath: the level waits for its pathfinding"
					: "TerrainManager->the level's set-up has not finished (GameManager not initialised): the level waits for it");
				warned = true;
			}
			yield return null;
		}

		// One frame more so that the graph updates queued by the objects placed in the level are taken first.
		yield return null;

		DebugManager.Log(DebugManager.DebugMode.Low, "TerrainManager->pathfinding loaded");

		if(PathfindingLoadingComplete != null)
		{
			PathfindingLoadingComplete();
		}
	}

	public static void SetTerrainPreferences()
	{
		if(instance == null)
		{
			return;
		}

		// The preference runs from 0 (full detail) to 1 (coarsest).
		float lod = Mathf.Clamp01(PreferenceManager.instance.terrainPixelErrorLOD);
		instance.heightmapPixelError = Mathf.Lerp(1.0f, mMaxPixelError, lod);
	}
}
