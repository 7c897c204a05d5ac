/*
 * Runs a coroutine that, about every three minutes or on request, destroys queued Unity objects
 * and triggers a generation-0 garbage collection, announcing each pass through the Collecting
 * event. The instance property finds or creates the single component and keeps it across scene
 * loads. Initialize starts the coroutine only once, and MarkForGarbageCollection feeds the queue
 * that each pass empties.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime;

public class MemoryManager : MonoBehaviour {
	/// <summary>
	/// Raised with a status message just before a collection pass and with an empty string after
	/// it, so listeners can show and then clear a notice.
	/// </summary>
	public static event Action<string> Collecting;
	public static MemoryManager instance {
		get {
			if (mInstance==null) {
				// An existing component in the scene is reused before a new one is created under
				// the Managers object.
				mInstance = FindObjectOfType(typeof(MemoryManager)) as MemoryManager;
				// prevent null instances for late running scripts
				if (mInstance==null) {
					GameObject managers = GameObject.Find("/Managers");
					if (managers==null) managers = new GameObject("Managers");
					GameObject go = new GameObject("MemoryManager");
					mInstance = go.AddComponent<MemoryManager>();
					go.transform.parent = managers.transform;
					DontDestroyOnLoad(go);
				}
			}
			return mInstance;
		}
	}
	private static MemoryManager mInstance = null;
	private static bool mIsInitialized = false;
	
	public static bool forceCollection = false;
	private static List<object> mMarkedForGarbageCollection = null;

	void Awake () {
		// awake is called even if disabled, it's the ideal place to register for global-only events
		useGUILayout = false;
	}
	
	public void Initialize () {
		// this method is called by whomever first requires this manager
		if (mIsInitialized) return;
		// add any required methods to link etc, do not call until initialization is true!
		StartCoroutine(Manage());
		// always remember to set this as complete
		mIsInitialized = true;
	}
	private void OnDestroy () {
		StopAllCoroutines();
	}
	
	public static void MarkForGarbageCollection (object obj) {
		if (mMarkedForGarbageCollection==null) mMarkedForGarbageCollection = new List<object>();
		mMarkedForGarbageCollection.Add(obj);
	}
	private static void ReleaseMarked () {
		if (mMarkedForGarbageCollection==null) return;
		int count = mMarkedForGarbageCollection.Count;
		// Walks backwards, destroying queued Unity objects and nulling each slot; null slots fail
		// the type check, so later passes skip them.
		for (int i=count-1; i > -1;i--) {
			if (mMarkedForGarbageCollection[i] is UnityEngine.Object) Destroy(mMarkedForGarbageCollection[i] as UnityEngine.Object);
			mMarkedForGarbageCollection[i] = null;
		}
	}
	
	public IEnumerator Manage () {
		bool forceCollectionDelayed = false;
		Stopwatch sw = new Stopwatch();
		sw.Start();
		GCSettings.LatencyMode = GCLatencyMode.LowLatency;
		UnityEngine.Debug.Log("Starting threaded MemoryManager...");
		while (SceneManager.isRunning) {
			yield return null;
			// Milliseconds are converted to seconds, so 176000 ms gives 176.0 and passes the
			// 175-second check.
			float elapsed = 0.001f * sw.ElapsedMilliseconds;
			if (forceCollectionDelayed || forceCollection || (elapsed > 175.0f && MouseManager.instance.currentGameMode!=MouseManager.GameMode.CUTSCENE && !SoundGroup.isHighPrioritySpeaking)) {
				if (CameraManager.hasMomentum) continue;
				// A forced request is deferred by one frame through forceCollectionDelayed; that
				// flag bypasses the timer, cutscene and speech checks, but camera momentum still
				// postpones the pass.
				if (forceCollection==true) {
					forceCollection = false;
					forceCollectionDelayed = true;
					yield return null;
				} else {
					if (Collecting!=null) Collecting("Collecting Garbage");
					sw.Reset();
					sw.Start();
					forceCollectionDelayed = false;
					ReleaseMarked();
					System.GC.Collect(0);
					if (Collecting!=null) Collecting(string.Empty);
				}
			}
		}
	}
	
	private void OnApplicationQuit () {
		DestroyImmediate(gameObject);
	}
}
