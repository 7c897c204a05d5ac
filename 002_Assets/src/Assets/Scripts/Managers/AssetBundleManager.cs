/*
 * Loads asset bundles from the streaming assets folder and keeps the loaded bundles and the assets
 * taken from them in dictionaries, behind a lazily created singleton component. LoadPackage is a
 * coroutine: it fetches a bundle only if it is not already cached, raises BundleLoaded, loads each
 * requested asset that is not yet in the static assets dictionary, and then raises PackageLoaded.
 * Both dictionaries are created by Initialize, which the instance property calls, so callers
 * should go through instance before loading.
 */
#define DEBUG_LEVEL_LOG
#define DEBUG_LEVEL_ERROR

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleManager : MonoBehaviour
{
	/// <summary>
	/// Static, keyed by asset name across all bundles, so two bundles that hold an asset with the
	/// same name share one entry.
	/// </summary>
	public static Dictionary<string, AssetBundleItem> assets;

	private static AssetBundleManager mInstance;
	private static bool mIsInitialized;

	public Dictionary<string, AssetBundle> mLoadedAssetBundles;

	private AssetBundleRequest mAssetBundleRequest;



	public static event Action<string, string[]> PackageLoaded;

	public static event Action<string, AssetBundle> BundleLoaded;



	/// <summary>
	/// Reuses a manager already in the scene, otherwise creates one under a root "Managers" object
	/// that survives scene loads, and then makes sure Initialize has run.
	/// </summary>
	public static AssetBundleManager instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(AssetBundleManager)) as AssetBundleManager;
				
				if(mInstance == null)
				{
					GameObject managers = GameObject.Find("/Managers");
					
					if(managers == null) 
					{
						managers = new GameObject("Managers");
					}
					
					GameObject instance = new GameObject("AssetBundleManager");
					mInstance = instance.AddComponent<AssetBundleManager>();
					instance.transform.parent = managers.transform;
					DontDestroyOnLoad(instance);
				}
			}
			
			if(!mIsInitialized)
			{
				mInstance.Initialize();
			}
			return mInstance;
		}
	}

	public Dictionary<string, AssetBundle> cache { get { return mLoadedAssetBundles; }}

	public void Awake()
	{
		useGUILayout = false;
	}

	public void Initialize()
	{	
		if(mIsInitialized) return;
				
		assets = new Dictionary<string, AssetBundleItem>();

		mLoadedAssetBundles = new Dictionary<string, AssetBundle>();	
		if(assets == null) assets = new Dictionary<string, AssetBundleItem>();
		mIsInitialized = true;
	}

	public IEnumerator LoadPackage(string assetBundleName, string[] assetNames, ClassificationManager.AssetType[] types, bool raiseEvents = true)
	{	
		bool isPackageLoaded = false;
		string filePath = string.Empty;
		string folder = string.Empty;

		filePath = "file:///" + Application.streamingAssetsPath + "/" + assetBundleName;

		if(!cache.ContainsKey(assetBundleName))
		{
			WWW www = new WWW(filePath);
			yield return www;
			// On a failed download nothing is cached and neither event is raised.
			if(www.error != null || www.assetBundle == null)
			{
				Debug.Log(www.error);
				yield break;
			}

			cache.Add(assetBundleName, www.assetBundle);
		}

		AssetBundle assetBundle = cache[assetBundleName];

		if(raiseEvents && BundleLoaded != null)
		{
			BundleLoaded(assetBundleName, assetBundle);
		}

		// types is indexed in step with assetNames, so it must be at least as long.
		int count = assetNames.Length;
		for(int i = 0; i < count; i++)
		{			
			if(!assets.ContainsKey(assetNames[i]))
			{
				mAssetBundleRequest = assetBundle.LoadAsync(assetNames[i], GetTypeOfClassification(types[i]));
				yield return mAssetBundleRequest;

				// Checked again after the yield because another running LoadPackage call may have
				// added the same name while this load was in progress.
				if(!assets.ContainsKey(assetNames[i]))
				{	
					assets.Add(assetNames[i], new AssetBundleItem(assetNames[i], types[i], mAssetBundleRequest.asset));
				}				
			}
		}	

		// The count is the number of names requested, including ones that were already loaded.
		DebugManager.Log(DebugManager.DebugMode.Low, string.Format("Finished loading {0} assets from {1}", count, assetBundleName));
		if(raiseEvents && PackageLoaded != null)
		{
			PackageLoaded(assetBundleName, assetNames);
		}	
	}

	/// <summary>
	/// Only animation and audio clips get a specific type; every other classification loads with
	/// typeof(object).
	/// </summary>
	Type GetTypeOfClassification(ClassificationManager.AssetType assetType)
	{
		switch(assetType)
		{
		case ClassificationManager.AssetType.AnimationClip:	return typeof(AnimationClip);
		case ClassificationManager.AssetType.AudioClip:	return typeof(AudioClip);
		}
		return typeof(object);
	}
	
	public bool PurgeAssetBundle(string assetBundleName)
	{
		if(mLoadedAssetBundles.ContainsKey(assetBundleName))
		{
			// Unload(true) also unloads objects already loaded from this bundle.
			mLoadedAssetBundles[assetBundleName].Unload(true);
			mLoadedAssetBundles.Remove(assetBundleName);
			return true;
		}
		return false;
	}

	void OnApplicationQuit()
	{
		StopAllCoroutines();

		if(mLoadedAssetBundles != null)
		{
			mLoadedAssetBundles.Clear();
			mLoadedAssetBundles = null;
		}
	
		mInstance = null;
		DestroyImmediate(gameObject);		
	}
}
