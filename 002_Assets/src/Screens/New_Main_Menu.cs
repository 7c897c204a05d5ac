/*
 * Boots the game's managers in a fixed order, then fades in the main menu, and hides it again when
 * the first level loads. Start launches the Initialize coroutine, which caches the menu panel and
 * start camera, hides both, subscribes to scene-load notifications, initializes the managers,
 * waits for the object pool and then the sound system, and finally presents the menu and applies
 * preferences. OnSceneLoaded reacts to the level load by disabling the menu scene and fading out
 * the panel and music, and quitting removes the subscription.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class MainMenuManager : MonoBehaviour {
	public static MainMenuManager instance {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType(typeof(MainMenuManager)) as MainMenuManager;
				if (mInstance == null) {
					GameObject managers = GameObject.Find("/Managers");
					if (managers == null) managers = new GameObject("Managers");
					GameObject go = new GameObject("MainMenuManager");
					mInstance = go.AddComponent<MainMenuManager>();
					go.transform.parent = managers.transform; // attach to manager
					DontDestroyOnLoad(go);
				}
			}
			return mInstance;
		}
	}
	private static MainMenuManager mInstance = null;
	public static bool isInitialized {
		get { return mIsInitialized; }
	} private static bool mIsInitialized = false;
	private static bool mIsEnabled = false;
	public GameObject mainMenuScene = null;
	public Camera cameraGameStart {
		get { return mCameraGameStart; }
	} private Camera mCameraGameStart = null;
	private NGUIPanelAlphaExtended mPanelAlphaExtended = null;
	void Awake () {
		useGUILayout = false;
	}
	// Use this for initialization
	void Start () {
		StartCoroutine(Initialize());
	}
	/// <summary>Initializes the managers and presents the main menu</summary>
	public IEnumerator Initialize() {
		// The flag is only set at the end of the sequence, so this guard stops calls made after
		// initialization has finished, not ones that overlap it.
		if (mIsInitialized) yield break;
		mPanelAlphaExtended = GameObject.Find("Panel_MainMenu").GetComponent<NGUIPanelAlphaExtended>();
		// Panel and camera start hidden so nothing shows until the managers are ready and the
		// fade-in begins.
		mPanelAlphaExtended.alpha = 0.0f;
		mCameraGameStart = GameObject.Find("/Level_MainMenu/CameraGameStart").GetComponent<Camera>();
		mCameraGameStart.enabled = false;
		LevelManager.SceneLoaded += new System.Action<string>(OnSceneLoaded);
		
		// Register for high priority managers
		MouseManager.instance.ChangeGameMode(MouseManager.GameMode.MAINMENU);
		CursorManager.instance.Initialize();
		AISquadManager.instance.Initialize();
		AssetBundleManager.instance.Initialize();
		BuildingManager.instance.Initialize();
		CharacterManager.instance.Initialize();
		ClassPoolManager.instance.Initialize();
		EventManager.instance.Initialize();
		InventoryManager.instance.Initialize();
		LightingManager.instance.Initialize();
		MemoryManager.instance.Initialize();
		PartyManager.instance.Initialize();
		PopulationManager.instance.Initialize();
		RenderManager.instance.Initialize();
		SpecialAbilityManager.instance.Initialize();
		SpellbookManager.instance.Initialize();
		StatisticsManager.instance.Initialize();

		StringExtensions.Initialize();
		// The object pool must finish before the sound, interface and animation managers are
		// started.
		StartCoroutine(ObjectPoolManager.instance.Initialize());
		while (!ObjectPoolManager.isInitialized) yield return null;
		
		StartCoroutine(SoundManager.instance.Initialize());
		StartCoroutine(UserInterfaceManager.instance.Initialize());
		// These three run concurrently, but only the sound manager is awaited, since its track is
		// played right after.
		StartCoroutine(AnimationManager.instance.Initialize());
		while (!SoundManager.isInitialized) yield return null;
		if (LevelManager.instance!=null) LevelManager.instance.RegisterLevelReady("MainMenu");
		SoundManager.instance.ResetMixingDesk();
		SoundManager.instance.currentTrack.Play(true);

		// present main menu
		mCameraGameStart.enabled = true;
		mCameraGameStart.GetComponent<GFShaderPostProcessAntialiasingBrightnessGammeContrast>().Fade(2.0f, 0.0f);
		StartCoroutine(mPanelAlphaExtended.Fade(1.0f, 2.0f, 1.0f));
		NGUIMainMenu.instance.labelLoadingProgress.text = UserInterfaceManager.version;
		
		// slide camera into position
		mCameraGameStart.GetComponent<CutSceneCameraController>().Initialize(true);
		mCameraGameStart.GetComponent<CutSceneCameraController>().SlideTo(1.0f, 90.0f);

		AmbienceManager.isForceMode = true;
		LightingManager.instance.GrabMainMenuLights();

		// all done
		mIsInitialized = true;
		PreferenceManager.instance.Apply();
	}
	private void OnSceneLoaded (string sceneName) {
		switch (sceneName) {
			case "Level 1":
				// The menu is torn down only if the game-start camera exists when Level 1 reports
				// as loaded; otherwise the event is ignored.
				if (CameraManager.camGameStart!=null) {
					mainMenuScene.SetActive(false);
					StartCoroutine(mPanelAlphaExtended.Fade(0.0f, 6.0f, 0.0f));
					SoundManager.instance.currentTrack.FadeOut(60.0f);
				}
				break;
		}
	}
	private void OnApplicationQuit () {
		// A freshly built delegate still removes the earlier subscription because delegates
		// compare equal by target and method.
		LevelManager.SceneLoaded -= new System.Action<string>(OnSceneLoaded);
		DestroyImmediate(gameObject);
	}
}
