/*
 * Loads a per-language string table from an asset bundle in StreamingAssets and serves lookups
 * through the static Get. Setting currentLanguage to a new value other than None starts
 * LoadLanguage. LoadLanguage reuses a bundle already in AssetBundleManager's cache or downloads
 * and caches it, then replaces the dictionary and raises Localize so listeners refresh. Initialize
 * picks the saved language from PlayerPrefs, falling back to English, and a successful load saves
 * the choice back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LocalizationManager : MonoBehaviour {
	
	public enum Language {
		None,
		English,
		Czech,
		Dansk,
		Deutsch,
		Espanol,
		Suomi,
		Francais,
		BahasaIndonesia,
		Italiano,
		Nederlands,
		Norsk,
		Polski,
		Portugues,
		PortuguesBrasileiro,
		Russian,
		Svenska,
		Turkce
	}
	
	private static LocalizationManager mInstance					= null;
	/// <summary>
	/// Replaced wholesale on each load, not merged. It starts empty, so Get returns keys unchanged
	/// until a language loads.
	/// </summary>
	private static Dictionary<string, string> mDictionary 			= new Dictionary<string, string>();
	private static LocalizationManager.Language mLanguage; 								// the current language, value is set in currentLanguage
	private static AssetBundleRequest mAssetBundleRequest;
	private static bool mIsInitialized 												= false;
	public static string ISOLanguageCode 											= "en";
	
	/// <summary>
	/// True from the start of LoadLanguage until it finishes or fails.
	/// </summary>
	public static bool isLoading;
	
	public static event System.Action Localize;
	
	public static LocalizationManager instance {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType (typeof (LocalizationManager)) as LocalizationManager;
				if (mInstance == null) {
					GameObject container = GameObject.Find("/Managers");
					if (container == null) {
						container = new GameObject("Managers");
					}
					
					GameObject go = new GameObject("LocalizationManager");
					mInstance = go.AddComponent<LocalizationManager>();

					go.transform.parent = container.transform;
					DontDestroyOnLoad(go);
				}
			}
			
			return mInstance;
		}
	}
	
	public static LocalizationManager.Language currentLanguage {
        get {
            return mLanguage;
        }
        set {
            // Only a change triggers a load, and the field is set right after the coroutine
            // starts, whether or not the load later succeeds. None is stored without loading
            // anything.
            if (mLanguage != value) {
                if (value != LocalizationManager.Language.None) {
                    instance.StartCoroutine(instance.LoadLanguage(value));
                }
                mLanguage = value;
            }
        }
    }
	
    void Awake() {
		useGUILayout = false;
    }

    public void Initialize() {
		if (mIsInitialized) return;
		
		currentLanguage = (Language)(PlayerPrefs.HasKey ("Language") ? PlayerPrefs.GetInt ("Language") : (int)Language.English);
		
		mIsInitialized = true;
    }
	
	public IEnumerator LoadLanguage(LocalizationManager.Language language) {
		
		isLoading = true;
		TextAsset asset = null;
		String languageFilename = "LanguageDB";
		String filePath = "file:///" + Application.streamingAssetsPath + "/" + language + "/" + languageFilename + ".unity3d";
		
		if(!AssetBundleManager.instance.cache.ContainsKey(language + "/" + languageFilename)) {
			WWW www = new WWW(filePath);
			yield return www;
			// On a download error the dictionary and the saved preference stay unchanged.
			if (www.error != null) {
				Debug.Log(www.error);
				isLoading = false;
				yield break;
			}
			asset = www.assetBundle.Load(languageFilename, typeof(TextAsset)) as TextAsset;
			AssetBundleManager.instance.cache.Add(language + "/" + languageFilename, www.assetBundle);
		} else {
			asset = AssetBundleManager.instance.cache[language + "/" + languageFilename].Load(languageFilename, typeof(TextAsset)) as TextAsset;
		}
		
		if (asset != null) {
			Load(asset);
			// Only a successfully loaded asset is saved as the preferred language.
			PlayerPrefs.SetInt("Language", (int)language);
		}
		
		isLoading = false;
	}
	
	private void Load(TextAsset asset) {
		ByteReader reader = new ByteReader(asset);
		// Localize fires after the swap, so handlers read the new strings.
		mDictionary = reader.ReadDictionary();
		if (Localize != null) {
			Localize();
		}
	}
	
	public static string Get(string key) {
        // A null or empty key gives an empty string, and a missing key comes back as the key
        // itself.
        if (string.IsNullOrEmpty(key)) {
            return string.Empty;
        }

        string val;
        return mDictionary.TryGetValue(key, out val) ? val : key;
    }
	
	private void OnApplicationQuit() {
		StopAllCoroutines();
		DestroyImmediate(gameObject);
	}
}
