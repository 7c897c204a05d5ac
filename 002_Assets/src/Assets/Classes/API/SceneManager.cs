/*
 * Creates the persistent manager objects for a scene and initializes them one by one over several
 * frames. Awake records the component in a static field. The Initialize coroutine first creates
 * any missing manager child objects under this transform, then calls each manager's Initialize in
 * a fixed order, reporting progress to LevelManager after each call and yielding a frame in
 * between. It finishes by stopping the stopwatch, setting the neutral mood and start game mode,
 * and hiding the UI. Begin and StartGame are empty hooks for subclasses.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Scene Management core.
/// </summary>
public class SceneManager : MonoBehaviour
{    
    #region Variables.Static

    /// <summary>
    /// Set by Awake, so the most recently awakened SceneManager wins.
    /// </summary>
    public static SceneManager instance;

    #endregion

    #region Variables.Private

    [HideInInspector]private Transform cachedTransform;

    #endregion
    

    #region Class.MonoBehaviour

    /// <summary>
    /// Cleared on application quit and set again when Initialize starts.
    /// </summary>
    public static bool isRunning = true;

    public virtual void Awake()
    {
        this.useGUILayout = false;
        SceneManager.instance = this;
        this.cachedTransform = this.transform;
    }

    /// <summary>
    /// Must be started as a coroutine. PreferenceManager is initialized after LightingManager and
    /// CameraManager, but its Initialize does not apply settings, so those managers receive the
    /// values only on a later Apply.
    /// </summary>
    public virtual IEnumerator Initialize()
    {
        SceneManager.isRunning = true;

        GameObject go;

        // FindChild looks only at direct children by name, so managers already present are reused
        // and running this again creates no duplicates. Each new object is parented here and kept
        // across scene loads.
        if (cachedTransform.FindChild("AmbientSFXManager") == null)
        {
            go = new GameObject("AmbientSFXManager");
            go.AddComponent<AmbientSFXManager>();
            go.transform.parent = cachedTransform;
            DontDestroyOnLoad(go);
        }
        
        if (cachedTransform.FindChild("AstarPathfindingManager") == null)
        {
            go = new GameObject("AstarPathfindingManager");
            go.AddComponent<AstarPath>();
            go.transform.parent = cachedTransform;
            DontDestroyOnLoad(go);
        }
        
        if (cachedTransform.FindChild("CutSceneManager") == null)
        {
            go = new GameObject("CutSceneManager");
            go.AddComponent<CutSceneManager>();
            go.transform.parent = cachedTransform;
            DontDestroyOnLoad(go);
        }
        
        if (cachedTransform.FindChild("GameManager") == null)
        {
            go = new GameObject("GameManager");
            go.AddComponent<GameManager>();
            go.transform.parent = cachedTransform;
            DontDestroyOnLoad(go);
        }
        
        if (cachedTransform.FindChild("LightingManager") == null)
        {
            go = new GameObject("LightingManager");
            go.AddComponent<LightingManager>();
            go.transform.parent = cachedTransform;
            DontDestroyOnLoad(go);
        }
        
        if (cachedTransform.FindChild("WorkPointManager") == null)
        {
            go = new GameObject("WorkPointManager");
            go.AddComponent<WorkPointManager>();
            go.transform.parent = cachedTransform;
            DontDestroyOnLoad(go);
        }
        
        if (cachedTransform.FindChild("ParticleFXManager") == null)
        {
            go = new GameObject("ParticleFXManager");
            go.AddComponent<ParticleFXManager>();
            go.transform.parent = cachedTransform;
            DontDestroyOnLoad(go);
        }
        
        if (cachedTransform.FindChild("QuestManager") == null)
        {
            go = new GameObject("QuestManager");
            go.AddComponent<QuestManager>();
            go.transform.parent = cachedTransform;
            DontDestroyOnLoad(go);
        }
        
        if (cachedTransform.FindChild("PortalManager") == null)
        {
            go = new GameObject("PortalManager");
            go.AddComponent<PortalManager>();
            go.transform.parent = cachedTransform;
            DontDestroyOnLoad(go);
        }

        if (cachedTransform.FindChild("TrapManager") == null)
        {
            go = new GameObject("TrapManager");
            go.AddComponent<TrapManager>();
            go.transform.parent = cachedTransform;
            DontDestroyOnLoad(go);
        }
        

        // The stopwatch brackets the whole initialization sequence below.
        LevelManager.instance.StartStopWatch();
        
        ClassificationManager.instance.Initialize();
        if (LevelManager.instance != null) LevelManager.instance.IncrementProgress("ClassificationManager Initialization...Complete");
        
        // Each yield ends the frame, so the steps spread over successive frames and the progress
        // messages can appear between them.
        yield return null;
        
        CameraManager.instance.Initialize();
        if (LevelManager.instance != null) LevelManager.instance.IncrementProgress("CameraManager Initialization...Complete");
        
        yield return null;
        
        AmbientSFXManager.instance.Initialize();
        if (LevelManager.instance != null) LevelManager.instance.IncrementProgress("AmbientSFXManager Initialization...Complete");
        
        yield return null;

        LightingManager.instance.Initialize();
        if (LevelManager.instance != null) LevelManager.instance.IncrementProgress("LightingManager Initialization...Complete");
        
        yield return null;

        PreferenceManager.instance.Initialize();
        if (LevelManager.instance != null) LevelManager.instance.IncrementProgress("PreferenceManager Initialization...Complete");
        
        yield return null;

        ObjectCullingManager.instance.Initialize();
        if (LevelManager.instance != null) LevelManager.instance.IncrementProgress("ObjectCullingManager Initialization...Complete");
        
        yield return null;

        ParticleFXManager.instance.Initialize();
        if (LevelManager.instance != null) LevelManager.instance.IncrementProgress("ParticleFXManager Initialization...Complete");
        
        yield return null;
        
        WorkPointManager.instance.Initialize();
        if (LevelManager.instance != null) LevelManager.instance.IncrementProgress("WorkPointManager Initialization...Complete");
        
        yield return null;
        
        QuestManager.instance.Initialize();
        if (LevelManager.instance != null) LevelManager.instance.IncrementProgress("QuestManager Initialization...Complete");
        
        yield return null;

        TrapManager.instance.Initialize();
        if (LevelManager.instance != null) LevelManager.instance.IncrementProgress("TrapManager Initialization...Complete");
        
        yield return null;

        LevelManager.instance.StopStopWatch();

        SoundManager.currentMood = SoundManager.Mood.Neutral;
        // Only after every manager is up does the mouse switch to start mode and the UI get
        // hidden.
        MouseManager.instance.currentGameMode = MouseManager.GameMode.START;
        UserInterfaceManager.instance.Toggle(false, false);
        Debug.Log("SceneManager.Initialize COMPLETE");
    }
    
    /// <summary>
    /// Empty here; subclasses override it.
    /// </summary>
    public virtual void Begin()
    {
    }
    
    public virtual void StartGame()
    {
    }
    
    public void OnApplicationQuit()
    {
        Debug.Log("SCENEMANAGER.ONAPPLICATIONQUIT called");
        // Stops Initialize if it is still partway through, leaving the managers after that point
        // uninitialized.
        this.StopAllCoroutines();

        SceneManager.isRunning = false;
    }
    #endregion

}
