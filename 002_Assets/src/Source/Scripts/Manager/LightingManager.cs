/*
 * Keeps a registry of AnimateLight night lights. It updates each one every frame and applies
 * lighting quality settings when a light is added or the quality changes. Initialize builds the
 * culling masks from GameManager layer indices and creates the list. NightlightAdd calls it on
 * demand, so registration works before explicit setup. Lights are matched by GameObject instance
 * ID to keep the list free of duplicates. It also sets the portrait and advisor light intensity
 * and the shadow mode of two sunlight objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightingManager : MonoBehaviour {
	
	public enum LightMode {
		Unassigned,
		Nightlight,
		NightlightAdvanced,
		NightlightUber
	}
	
	public enum LightingQuality {
		Low,
		Medium,
		High,
		Uber
	}
	
	/// <summary>
	/// Not assigned in this class. SetCharacterPortraitLight does nothing while it is null.
	/// </summary>
	public static Light characterPortraitLight	= null;
	public static Light characterAdvisorLight	= null;
	
	private static LightingManager mInstance 	= null;
	private static bool mIsInitialized 			= false;
	private List<AnimateLight> mNightLights		= null;
	private AnimateLight animLight				= null;
	private LayerMask layerMaskVertexLights;
	private LayerMask layerMaskPixelLights;
	
	/// <summary>
	/// Creates a new object only in play mode, so in the editor this can return null when no
	/// LightingManager exists.
	/// </summary>
	public static LightingManager instance {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType(typeof (LightingManager)) as LightingManager;
				if (mInstance == null && Application.isPlaying) {
					GameObject container = GameObject.Find("/Managers");
					if (container == null) {
						container = new GameObject("Managers");
					}
					
					GameObject go = new GameObject("LightingManager");
					mInstance = go.AddComponent<LightingManager>();
					go.transform.parent = container.transform;
					DontDestroyOnLoad(go);
				}
			}
			
			return mInstance;
		}
	}
	
	public static bool isInitialized {
		get {
			return mIsInitialized;
		}
	}
		
	void Awake(){
		useGUILayout = false;
	}
	
	/// <summary>
	/// One Update drives DoUpdate for every registered light.
	/// </summary>
	void Update(){
		if (mNightLights == null) return;
		
		for(int i = 0, k = mNightLights.Count; i < k; i++){
			mNightLights[i].DoUpdate();
		}
	}
	
	public void Initialize(){
		if (mIsInitialized) return;
		
		// Sets bits 0, 11, 12, 13, 18 and 19. The pixel mask adds bit 10 for terrain, and
		// SetLightQualityIndividual applies that pixel mask.
		layerMaskVertexLights = (1 << GameManager.LAYER_DEFAULT | 1 << GameManager.LAYER_PATHBLOCKING | 1 << GameManager.LAYER_CHAOSCHARACTERS | 1 << GameManager.LAYER_ORDERCHARACTERS | 1 << GameManager.LAYER_PATHBLOCKINGNOINTERACTION | 1 << GameManager.LAYER_NEUTRALCHARACTERS);
		layerMaskPixelLights  = layerMaskVertexLights | 1 << GameManager.LAYER_TERRAIN;
		
		if (mNightLights == null) {
			mNightLights = new List<AnimateLight>();
		}
		
		mIsInitialized = true;
	}
		
	public void GrabMainMenuLights() {
		int i = 0;
		// Registers every enabled AnimateLight that FindObjectsOfType returns.
		AnimateLight[] lights = FindObjectsOfType(typeof (AnimateLight)) as AnimateLight[];
		int il = lights.Length;
		for (i = 0; i < il; i++) { 
			if (lights[i].enabled) NightlightAdd(lights[i]);
		}
	}
	
	public void SetNightLightIntensity(float dampening) { // general adjustment for dayness vs nightness (intensity 0 = night, 1 = day)
		if (mNightLights == null) return;
		
		for(int i = 0, k = mNightLights.Count; i < k; i++) {
			if (mNightLights[i] == null) continue;
			if (!mNightLights[i].enabled) continue;
			if (!mNightLights[i].cachedGameObject.activeInHierarchy) continue;
			// Moves dampening a deltaTime fraction toward the target on each call, so it eases
			// over repeated calls. Going from 0 toward 1 with deltaTime 0.02 gives 0.02 after one
			// call.
			mNightLights[i].dampening = Mathf.Lerp(mNightLights[i].dampening, dampening, TimeManager.deltaTime);
		}
	}
	
	public void SetCharacterPortraitLight(float pIntensity) {
		if (characterPortraitLight == null) return;
		characterPortraitLight.intensity = pIntensity;
		characterPortraitLight.range = 10f;
		
		// Because of the early return above, the advisor light is only updated when the portrait
		// light exists.
		if (characterAdvisorLight == null) return;
		characterAdvisorLight.intensity = pIntensity;
		characterAdvisorLight.range = 10f;
	}
	
	public void NightlightAdd(AnimateLight animateLight) {
		if (!mIsInitialized) Initialize();
        // A light with no Light component is logged by its parent's name and not registered.
        if (animateLight.light == null) {
			DebugManager.Error("{0} has component AnimateLight but no light", animateLight.cachedTransform.parent.name);
			return;
		}
			
		if (!NightlightContains(animateLight)) {
			mNightLights.Add(animateLight);
		}	
		
		// Quality is applied even when the light was already in the list.
		SetLightQualityIndividual(animateLight, PreferenceManager.instance.lightingQuality);
	}
	
	public void NightlightRemove(AnimateLight animateLight) {
		if (mNightLights == null) return;
		int i = 0;
		int k = mNightLights.Count;
		int id = animateLight.cachedGameObject.GetInstanceID();
		
		for (i = 0; i < k; i++) {
			// Only the first match is removed, which is enough because NightlightAdd keeps IDs
			// unique.
			if (mNightLights[i].cachedGameObject.GetInstanceID() == id) {
				mNightLights[i] = null;
				mNightLights.RemoveAt(i);
				break;
			}
		}
	}
	
	private bool NightlightContains(AnimateLight animateLight) {
		int i = 0;
		int k = mNightLights.Count;
		int id = animateLight.cachedGameObject.GetInstanceID();
		for (i = 0; i < k; i++) {
			if (mNightLights[i].cachedGameObject.GetInstanceID() == id) {
				return true;
			}
		}
		return false;
	}
		
	/// <summary>
	/// mNightLights must exist first, and Initialize or NightlightAdd creates it.
	/// </summary>
	public void SetLightQuality(LightingManager.LightingQuality lightingQuality) {
		int i = 0;
		int k = mNightLights.Count;

		for (i = 0; i < k; i++) {
			SetLightQualityIndividual(mNightLights[i], lightingQuality);
		}
	}
	
	private void SetLightQualityIndividual(AnimateLight pAnimateLight, LightingManager.LightingQuality lightingQuality) {
		// Every light is forced to pixel rendering, the pixel mask and no shadows, whatever the
		// quality.
		pAnimateLight.light.renderMode = LightRenderMode.ForcePixel;
		pAnimateLight.light.cullingMask = layerMaskPixelLights;
		pAnimateLight.light.shadows = LightShadows.None;
		
		switch (lightingQuality) {
			case LightingManager.LightingQuality.Low:
			case LightingManager.LightingQuality.Medium:
				// Low and Medium disable NightlightAdvanced lights and enable all others, and High
				// enables every light. Uber matches no case, so each light keeps its current
				// enabled state.
				pAnimateLight.light.enabled = pAnimateLight.lightMode == LightMode.NightlightAdvanced ? false : true;
				break;
			case LightingManager.LightingQuality.High:
				pAnimateLight.light.enabled = true;
				break;
		}
	}

	public void SetSunlightShadows(LightShadows shadows) { // turn off sunlight shadows on low in main menu & in app using script 
		if (AmbienceManager.instance && AmbienceManager.instance.goSunlight) {
			AmbienceManager.instance.goSunlight.GetComponent<Light>().shadows = shadows;
		}
		// Also reaches the main menu sunlight by hierarchy path. When that object is absent, only
		// the ambience sunlight changes.
		GameObject goSun = GameObject.Find("/Level_MainMenu/Main Menu Scene/Directional Sunlight");
		if (goSun) goSun.GetComponent<Light>().shadows = shadows;
	}
	
	private void OnApplicationQuit() {
		// Resets the static flag, so a later Initialize rebuilds the masks.
		mIsInitialized = false;
		DestroyImmediate(gameObject);
    }
}
