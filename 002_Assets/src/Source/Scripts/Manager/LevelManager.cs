/*
 * Drives the boot load. With autoLoadMainMenu set, Start initializes preferences and localization,
 * fades the logo panel in, and additively loads nextLevelName while the loading label shows
 * percent done. Callers report steps through IncrementProgress, which updates the loading labels
 * and, while the stopwatch runs, logs each step's elapsed milliseconds. RegisterLevelReady fades
 * the logo out for MainMenu, destroying the loading UI afterward, and raises SceneLoaded for any
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Debug=UnityEngine.Debug;

public class LevelManager : MonoBehaviour {
	
	/// <summary>
	/// Raised by RegisterLevelReady with the scene name for every scene, MainMenu included.
	/// </summary>
	public static event System.Action<string> SceneLoaded;
	
	public float 				scaleRatio				= 0.0f;
	public int 					loadStepProgress		= 0;
	public UIPanel 				panelLoading			= null;
	public bool					autoLoadMainMenu			= false;
	
	private static LevelManager mInstance				= null;
	private string 				nextLevelName			= "MainMenu";
	private AsyncOperation 		async					= null;
	private bool 				isLoadingComplete 		= false;
	private WWW 				www 					= null;
	private float 				startTime				= 0;
	private float 				elapsedTime 			= 0;
	private float 				lastTimeProgressUpdated = 0;
	private NGUIPanelAlphaExtended mPanelAlphaExtended	= null;
	private Stopwatch			mStopWatch				= null;
	private UILabel				mLabelProgress			= null;
		
	/// <summary>
	/// Finds an existing LevelManager or creates one under a Managers root object that survives
	/// scene loads, so this getter never returns null.
	/// </summary>
	public static LevelManager instance {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType(typeof (LevelManager)) as LevelManager;
				if (mInstance == null) {
					GameObject container = GameObject.Find("/Managers");
					if (container == null) {
						container = new GameObject("Managers");
					}
					
					GameObject go = new GameObject("LevelManager");
					mInstance = go.AddComponent<LevelManager>();

					go.transform.parent = container.transform;
					DontDestroyOnLoad(go);
				}
			}
			return mInstance;
		}
	}
	
	void Awake(){
		useGUILayout = false;
	}

	IEnumerator Start () {

		// Without autoLoadMainMenu nothing is set up, so mStopWatch, mLabelProgress and the logo
		// panel stay null.
		if (!autoLoadMainMenu) {
			yield break;
		}
		
		PreferenceManager.instance.Initialize();
		PreferenceManager.instance.Apply(false);
		
		mLabelProgress				= panelLoading.cachedTransform.FindChild("Label_Progress").GetComponent<UILabel>();
		
		LocalizationManager.instance.Initialize();
		
		yield return null;
		
		mPanelAlphaExtended			= GameObject.Find("Panel_Logo").GetComponent<NGUIPanelAlphaExtended>();
		mPanelAlphaExtended.alpha 	= 0f;
		
		yield return StartCoroutine(mPanelAlphaExtended.Fade(1, 1f, 0));

		startTime 					= Time.realtimeSinceStartup;
		lastTimeProgressUpdated 	= startTime;
		// Screen width over 1920, clamped to 1. A 1280 pixel screen gives 0.667, and a 2560 pixel
		// screen gives 1.
		scaleRatio 					= Mathf.Clamp(Screen.width / 1920.0f, 0.0f,1.0f);
		panelLoading.cachedTransform.FindChild("Texture (Loading-logo.png)").GetComponent<UITexture>().MakePixelPerfect();
		mStopWatch					= new Stopwatch();
		
		yield return null;
		
		StartCoroutine(LoadByName(nextLevelName));
	}

	public void IncrementProgress(string verbose) {
		
		loadStepProgress++;
		
		var elapsedProgressTime = Time.realtimeSinceStartup - lastTimeProgressUpdated;
		
		lastTimeProgressUpdated = Time.realtimeSinceStartup;
				
		if(NGUIMainMenu.instance != null) {	
			NGUIMainMenu.instance.labelLoadingProgress.text = verbose;
		}
		if(panelLoading != null) {	
			panelLoading.cachedTransform.FindChild("Label_Progress").GetComponent<UILabel>().text = verbose;
		}
		// mStopWatch must already exist, and only Start's auto-load path creates it. Timing is
		// logged and restarted only between StartStopWatch and StopStopWatch.
		if (mStopWatch.IsRunning) {
			UnityEngine.Debug.Log(string.Format("{0} took {1}ms", verbose, mStopWatch.ElapsedMilliseconds));
			mStopWatch.Reset();
			mStopWatch.Start();
		}
	}
	
	public IEnumerator LoadByName(string sceneName) {

		async = Application.LoadLevelAdditiveAsync(sceneName);
		// Polls once a frame until progress reaches 1. A progress of 0.42 shows as 42 % after the
		// localized loading text.
		while (async.progress < 1f) {
			if (panelLoading != null) {
				mLabelProgress.text = string.Format("{0}...{1} %", LocalizationManager.Get("UI_PRELOADER_LOADING"), Mathf.RoundToInt(async.progress * 100f));
			}
			yield return null;
		}
	}
	
	public void RegisterLevelReady(string sceneName) {
		
		if (sceneName == "MainMenu") {
			// OnDestroy is passed as the fade callback, so the loading UI root is destroyed once
			// the fade out ends.
			StartCoroutine(mPanelAlphaExtended.Fade(0, 1f, 0, OnDestroy));
		} 
		if (SceneLoaded != null) {
			SceneLoaded(sceneName);
		}
	}
	
	public void StartStopWatch(){
		mStopWatch.Start();
	}

	public void StopStopWatch(){
		mStopWatch.Stop();
	}
	
	private void OnDestroy() {
		StopAllCoroutines();
		isLoadingComplete = true;
		GameObject go = GameObject.Find("UI Root (2D) Loading");
		DestroyImmediate(go);
	}
	
	private void OnApplicationQuit() {
		StopAllCoroutines();
		DestroyImmediate(gameObject);
    }	
}
