/*
 * Holds the game's user and graphics settings on a single persistent component, stores them in
 * PlayerPrefs and pushes them into the engine and the other managers. Initialize runs once.
 * CalculateDefaults fills every field from hardware-based defaults and a graphics profile,
 * sometimes writing them to PlayerPrefs, and then Load overwrites fields with any stored values.
 * Apply copies the current fields into Screen, QualitySettings, Time, audio and the camera,
 * lighting, terrain, culling and UI managers, touching each manager only when it reports itself
 * ready. Save and Apply can call each other through their flags, while SetGraphicsProfile rewrites
 * only the profile-driven fields.
 */
using UnityEngine;

public class PreferenceManager : MonoBehaviour
{
    /// <summary>
    /// Custom has no branch in SetGraphicsProfile, so choosing it records the profile but leaves
    /// every setting as it was.
    /// </summary>
    public enum Profile : byte { Low = 0, Medium = 1, High = 2, Ultra = 3, Custom = 4 }


    #region Variables.Static

    /// <summary>
    /// Never reassigned in this class, so a stored version string that differs from
    /// UserInterfaceManager.version always makes CalculateDefaults save its fresh defaults over the
    /// stored ones.
    /// </summary>
    private static bool mIsRegistryUpdateMandatory = true;

    /// <summary>
    /// Cached by the instance getter, which refills it after the component is destroyed, since a
    /// destroyed Unity object compares equal to null.
    /// </summary>
    private static PreferenceManager mInstance;

    /// <summary>
    /// Static, so the one-time guard in Initialize holds across instances; Apply does nothing until
    /// it is set.
    /// </summary>
    private static bool mIsInitialized;
    
    #endregion
    
    #region Variables.Public

    public bool cameraFixedAngle;
    /// <summary>
    /// contrast and gamma are raw slider values that the colorCorrection properties turn into
    /// shader values; cullingDistanceMultiplier and timescale start at 1 before any defaults run.
    /// </summary>
    public float contrast,cullingDistanceMultiplier = 1f,gamma,globalEventTimeout;
    public bool displayCharacterTitles;
    public PreferenceManager.Profile graphicsProfile;
    public bool guiRadar;
    public LightingManager.LightingQuality lightingQuality;
    /// <summary>
    /// mouseSensitivity is multiplied by 50 when Apply hands it to CameraManager.
    /// </summary>
    public float mouseClickDuration = 0.2f,mouseSensitivity;
    public LightShadows rtShadows;
    public bool particleEffects;
    public float performanceRating;
    public int screenResolutionWidth,screenResolutionHeight;
    public bool showFPSCounter;
    public bool SSAO;
    /// <summary>
    /// timescale is forced to 1 by Load and CalculateDefaults; Save writes it, but Load never reads
    /// it back from PlayerPrefs.
    /// </summary>
    public float terrainPixelErrorLOD,timescale = 1f;
    /// <summary>
    /// Passed straight to QualitySettings.masterTextureLimit, so 0 means full-resolution textures
    /// and each step up drops one mip level.
    /// </summary>
    public int textureQuality;
    public bool tutorials;
    /// <summary>
    /// Passed to QualitySettings.vSyncCount: 0 is off, 1 syncs to every vertical blank and 2 to
    /// every second one.
    /// </summary>
    public int vSync;
    public string userEmail,userSerialKey;
    public bool audioMute;
    public float audioSoundtrackVolume,audioSfxVolume;
    /// <summary>
    /// Slider values on an exponential scale; Apply turns them into speeds as 2^value - 1, clamped
    /// to 0.1..30.
    /// </summary>
    public float controlsCameraMovementSpeed,controlsCameraRotationSpeed;
    #endregion


    #region Class.Singleton

    /// <summary>
    /// Returns the component already in the scene if there is one. Otherwise it creates a
    /// PreferenceManager object under a root Managers object, creating that too if absent, and
    /// marks it to survive scene loads. The getter never returns null, so callers chain on it
    /// without checks.
    /// </summary>
    public static PreferenceManager instance
    {
        get
        {
            if (PreferenceManager.mInstance == null)
            {
                PreferenceManager.mInstance = FindObjectOfType(typeof(PreferenceManager)) as PreferenceManager;

                if (PreferenceManager.mInstance == null)
                {
                    GameObject managers = GameObject.Find("/Managers");
                    if(managers == null) managers = new GameObject("Managers");

                    GameObject singleton = new GameObject("PreferenceManager");
                    PreferenceManager.mInstance = singleton.AddComponent<PreferenceManager>();
                    singleton.transform.parent = managers.transform;

                    DontDestroyOnLoad(singleton);
                }
            }

            return PreferenceManager.mInstance;
        }
    }

    /// <summary>
    /// Brightness value for the color correction; always zero.
    /// </summary>
    public float colorCorrectionBrightness { get { return 0f; } }

    /// <summary>
    /// Provides an accurate contrast value for use with the final pass shader color correction.
    /// </summary>
    public float colorCorrectionContrast { get { return (this.contrast * 80f) - 30f; } }

    /// <summary>
    /// Provides an accurate gamma value for use with the final pass shader color correction.
    /// </summary>
    public float colorCorrectionGamma { get { return gamma + 0.5f; } }
    #endregion


    #region Class.MonoBehaviour

    // Use this for initialization
    void Awake()
    {
        // Skips Unity's OnGUI layout pass for this component.
        this.useGUILayout = false;
    }
    #endregion


    #region Functions.Public

    /// <summary>
    /// Called from SceneManager.
    /// CalcuateDefaults -> Load;
    /// </summary>
    public void Initialize()
    {
        // The guard uses the static flag, so a second call from a reloaded scene or from another
        // instance does nothing.
        if (mIsInitialized) return; 

        // Set before defaults and loading so that any later Apply call is allowed through; neither
        // step below applies anything itself.
        mIsInitialized = true;

        // Order matters: CalculateDefaults runs first so that Load only overwrites fields that
        // have a stored key, leaving the hardware-based defaults for the rest. On a first run
        // CalculateDefaults saves, so Load then reads those same values back.
        this.CalculateDefaults();
        this.Load();
    }

    /// <summary>
    /// Writes every persisted field to PlayerPrefs, plus the current version string that
    /// CalculateDefaults compares on the next start. Booleans are stored two ways: as 0/1 integers
    /// for displayCharacterTitles and guiRadar, and as the strings "true"/"false" for the rest.
    /// Load reads each with the matching getter, so a key's storage type must change in both places
    /// together. cameraFixedAngle, graphicsProfile and performanceRating are not stored.
    /// </summary>
    public void Save(bool apply = false)
    {
        PlayerPrefs.SetString("version", UserInterfaceManager.version);
        PlayerPrefs.SetFloat("contrast", this.contrast);
        PlayerPrefs.SetFloat("cullingDistanceMultiplier", this.cullingDistanceMultiplier);
        PlayerPrefs.SetInt("displayCharacterTitles", this.displayCharacterTitles ? 1 : 0);
        PlayerPrefs.SetFloat("gamma", this.gamma);
        PlayerPrefs.SetFloat("globalEventTimeout", this.globalEventTimeout);
        PlayerPrefs.SetInt("guiRadar", this.guiRadar ? 1 : 0);
        PlayerPrefs.SetInt("lightingQuality", (int)this.lightingQuality);
        PlayerPrefs.SetFloat("mouseClickDuration", this.mouseClickDuration);
        PlayerPrefs.SetFloat("mouseSensitivity", this.mouseSensitivity);
        PlayerPrefs.SetString("particleEffects", this.particleEffects ? "true" : "false");
        PlayerPrefs.SetInt("rtShadows", (int)this.rtShadows);
        PlayerPrefs.SetInt("screenResolutionWidth", this.screenResolutionWidth);
        PlayerPrefs.SetInt("screenResolutionHeight", this.screenResolutionHeight);
        PlayerPrefs.SetString("showFPSCounter", this.showFPSCounter ? "true" : "false");
        PlayerPrefs.SetString("SSAO", this.SSAO ? "true" : "false");
        PlayerPrefs.SetFloat("terrainPixelErrorLOD", this.terrainPixelErrorLOD);
        PlayerPrefs.SetInt("textureQuality", this.textureQuality);
        PlayerPrefs.SetFloat("timescale", this.timescale);
        PlayerPrefs.SetString("tutorials", this.tutorials ? "true" : "false");
        PlayerPrefs.SetInt("vSync", this.vSync);
        PlayerPrefs.SetString("audioMute", this.audioMute ? "true" : "false");
        PlayerPrefs.SetFloat("audioSoundtrackVolume", this.audioSoundtrackVolume);
        PlayerPrefs.SetFloat("audioSfxVolume", this.audioSfxVolume);
        PlayerPrefs.SetFloat("controlsCameraMovementSpeed", this.controlsCameraMovementSpeed);
        PlayerPrefs.SetFloat("controlsCameraRotationSpeed", this.controlsCameraRotationSpeed);
        PlayerPrefs.SetString("userEmail", this.userEmail);
        PlayerPrefs.SetString("userSerialKey", this.userSerialKey);

        PlayerPrefs.Save();

        // Passes false so Apply does not call Save again and loop back here.
        if(apply) this.Apply(false);
    }
    /// <summary>
    /// Reads each stored key over the current field. A missing key either keeps the field's current
    /// value or, for contrast, gamma, lightingQuality, mouseSensitivity, terrainPixelErrorLOD and
    /// tutorials, resets it to a fixed fallback. Apply runs only when applySettings is true.
    /// </summary>
    public void Load(bool applySettings = false)
    {
        // cameraFixedAngle and timescale are not taken from storage and are reset on every load.
        timescale = 1f;
        cameraFixedAngle = true;

        if (PlayerPrefs.HasKey("contrast"))
        {
            this.contrast = PlayerPrefs.GetFloat("contrast");
        }
        else
        {
            this.contrast = 0.44f;
        }

        // Without a key this keeps the value SetGraphicsProfile chose, or 1 if no profile has been
        // set yet.
        if (PlayerPrefs.HasKey("cullingDistanceMultiplier"))
        {
            this.cullingDistanceMultiplier = PlayerPrefs.GetFloat("cullingDistanceMultiplier");
        }

        if (PlayerPrefs.HasKey("displayCharacterTitles"))
        {
            this.displayCharacterTitles = PlayerPrefs.GetInt("displayCharacterTitles") == 1 ? true : false;
        }

        if (PlayerPrefs.HasKey("gamma"))
        {
            this.gamma = PlayerPrefs.GetFloat("gamma");
        }
        else
        {
            this.gamma = 0.5f;
        }

        if (PlayerPrefs.HasKey("globalEventTimeout"))
        {
            this.globalEventTimeout = PlayerPrefs.GetFloat("globalEventTimeout");
        }

        if (PlayerPrefs.HasKey("guiRadar"))
        {
            this.guiRadar = PlayerPrefs.GetInt("guiRadar") == 1 ? true : false;
        }

        if (PlayerPrefs.HasKey("lightingQuality"))
        {
            // Cast straight from the stored integer; a number outside LightingQuality's members is
            // kept as is.
            this.lightingQuality = (LightingManager.LightingQuality)PlayerPrefs.GetInt("lightingQuality");
        }
        else
        {
            lightingQuality = LightingManager.LightingQuality.Medium;
        }

        if (PlayerPrefs.HasKey("mouseClickDuration"))
        {
            this.mouseClickDuration = PlayerPrefs.GetFloat("mouseClickDuration");
        }

        if (PlayerPrefs.HasKey("mouseSensitivity"))
        {
            this.mouseSensitivity = PlayerPrefs.GetFloat("mouseSensitivity");
        }
        else
        {
            mouseSensitivity = 2.5f;
        }

        if (PlayerPrefs.HasKey("particleEffects"))
        {
            // String-backed boolean: anything other than exactly "true" reads as false.
            this.particleEffects = PlayerPrefs.GetString("particleEffects") == "true" ? true : false;
        }

        if (PlayerPrefs.HasKey("rtShadows"))
        {
            this.rtShadows = (LightShadows)PlayerPrefs.GetInt("rtShadows");
        }

        if (PlayerPrefs.HasKey("screenResolutionWidth"))
        {
            this.screenResolutionWidth = PlayerPrefs.GetInt("screenResolutionWidth");
        }

        if (PlayerPrefs.HasKey("screenResolutionHeight"))
        {
            this.screenResolutionHeight = PlayerPrefs.GetInt("screenResolutionHeight");
        }

        if (PlayerPrefs.HasKey("showFPSCounter"))
        {
            this.showFPSCounter = PlayerPrefs.GetString("showFPSCounter") == "true" ? true : false;
        }

        if (PlayerPrefs.HasKey("SSAO"))
        {
            this.SSAO = PlayerPrefs.GetString("SSAO") == "true" ? true : false;
        }

        timescale = 1f;

        if (PlayerPrefs.HasKey("terrainPixelErrorLOD"))
        {
            this.terrainPixelErrorLOD = PlayerPrefs.GetFloat("terrainPixelErrorLOD");
        }
        else
        {
            terrainPixelErrorLOD = 5f;
        }

        if (PlayerPrefs.HasKey("tutorials"))
        {
            this.tutorials = PlayerPrefs.GetString("tutorials") == "true" ? true : false;
        }
        else
        {
            tutorials = true;
        }

        // These keys have no fallback, so when a key is absent the values from CalculateDefaults
        // and the profile stay in place.
        if (PlayerPrefs.HasKey("textureQuality")) this.textureQuality = PlayerPrefs.GetInt("textureQuality");
        if (PlayerPrefs.HasKey("vSync")) this.vSync = PlayerPrefs.GetInt("vSync");
        if (PlayerPrefs.HasKey("userEmail")) this.userEmail = PlayerPrefs.GetString("userEmail");
        if (PlayerPrefs.HasKey("userSerialKey")) this.userSerialKey = PlayerPrefs.GetString("userSerialKey");

        if (PlayerPrefs.HasKey("audioMute")) this.audioMute = (PlayerPrefs.GetString("audioMute") == "true" ? true : false);
        if (PlayerPrefs.HasKey("audioSoundtrackVolume")) this.audioSoundtrackVolume = PlayerPrefs.GetFloat("audioSoundtrackVolume");
        if (PlayerPrefs.HasKey("audioSfxVolume")) this.audioSfxVolume = PlayerPrefs.GetFloat("audioSfxVolume");

        if (PlayerPrefs.HasKey("controlsCameraMovementSpeed")) this.controlsCameraMovementSpeed = PlayerPrefs.GetFloat("controlsCameraMovementSpeed");
        if (PlayerPrefs.HasKey("controlsCameraRotationSpeed")) this.controlsCameraRotationSpeed = PlayerPrefs.GetFloat("controlsCameraRotationSpeed");

        // Apply's autoSave defaults to false, so loading never writes back.
        if (applySettings) this.Apply();
    }


    /// <summary>
    /// Pushes the current fields out to the engine and to every manager that reports itself
    /// initialized. A manager that is not up yet is skipped and only receives the values on a later
    /// Apply. With autoSave set, it saves first and then continues.
    /// </summary>
    public void Apply(bool autoSave = false)
    {
        // Calls made before Initialize are ignored entirely, including the autoSave.
        if (mIsInitialized == false) return;

        if (autoSave)this.Save();

		// Changes the resolution only when it differs from the current one, and always in
		// full-screen mode.
		if(Screen.width != this.screenResolutionWidth || Screen.height != this.screenResolutionHeight)
        {
            Screen.SetResolution(this.screenResolutionWidth,this.screenResolutionHeight,true);
        }

        if (UserInterfaceManager.isInitialized)
        {
            if (UserInterfaceManager.instance.UICameraPortraits != null)
            {
                UserInterfaceManager.instance.UICameraPortraits.enabled = true;
            }
            UserInterfaceManager.instance.displayCharacterTitles = this.displayCharacterTitles;
        }

		// The fixed angle is forced on here; the cameraFixedAngle field is not consulted.
		if(CameraManager.isInitialized)CameraManager.instance.isCameraAngleFixed = true;

        GFShaderPostProcessAntialiasingBrightnessGammeContrast colorCorrectionCameraPass = null;
        GFShaderPostProcessFinalPass colorCorrectionFinalPass = null;

        // SSAO is toggled only when the main camera carries the effect; the cutscene camera is
        // then updated along with it.
        if (CameraManager.instance != null && CameraManager.cam != null && CameraManager.cam.GetComponent<SSAOEffect>() != null)
		{
            CameraManager.cam.GetComponent<SSAOEffect>().enabled = this.SSAO;
            CameraManager.camCutscene.GetComponent<SSAOEffect>().enabled = this.SSAO;
		}

        if (MainMenuManager.isInitialized && MainMenuManager.instance.cameraGameStart)
        {
            MainMenuManager.instance.cameraGameStart.GetComponent<SSAOEffect>().enabled = this.SSAO;
        }

        if (GameObject.Find("/FinalPassCamera") != null)
        {
            colorCorrectionFinalPass = GameObject.Find("/FinalPassCamera").GetComponent<GFShaderPostProcessFinalPass>();

            colorCorrectionFinalPass.enabled = true;
			// Brightness is set to 0 directly, matching colorCorrectionBrightness. With the load
			// fallbacks, contrast 0.44 gives 0.44*80-30 = 5.2 and gamma 0.5 gives 1.0.
			colorCorrectionFinalPass.brightness = 0;
            colorCorrectionFinalPass.contrast = this.colorCorrectionContrast;
			colorCorrectionFinalPass.gamma = this.colorCorrectionGamma;
        }

        if(ObjectCullingManager.isInitialized) ObjectCullingManager.instance.cullingDistanceMultiplier = this.cullingDistanceMultiplier;

        // lodBias, fog mode and shadowDistance are fixed values here, not user settings.
        QualitySettings.lodBias = 1f;

        if(TerrainManager.instance != null)TerrainManager.SetTerrainPreferences();

        RenderSettings.fogMode = FogMode.Linear;

        if(LightingManager.isInitialized)
        {
            LightingManager.instance.SetSunlightShadows(this.rtShadows);
            LightingManager.instance.SetLightQuality(this.lightingQuality);
        }

        if(MouseManager.isInitialized) MouseManager.instance.mouseClickDuration = this.mouseClickDuration;
        // Example: the default sensitivity of 2.5 becomes 125.
        if(CameraManager.isInitialized) CameraManager.instance.mouseSensitivity = this.mouseSensitivity * 50f;

        if(GameManager.isInitialized)
        {
            GameManager.instance.ToggleParticleEffects(this.particleEffects);
            // softVegetation is forced on whenever GameManager is ready.
            QualitySettings.softVegetation = true;
        }
        if(TerrainManager.instance)
        {
            TerrainManager.instance.environmentalFlowers.SetActive(true);
            TerrainManager.SetTerrainPreferences();
        }
        QualitySettings.shadowDistance = 800;

        if (NGUITopbar.instance) NGUITopbar.instance.labelFPS.enabled = this.showFPSCounter;
        // While the game is paused, the time scale is left untouched.
        if (!GameManager.isGamePaused) Time.timeScale = this.timescale;

        QualitySettings.masterTextureLimit = this.textureQuality;
        QualitySettings.vSyncCount = this.vSync;
        
        if (SoundManager.isInitialized)
        {
            SoundManager.instance.SetMasterVolume(SoundManager.MasterVolume.Soundtrack, this.audioSoundtrackVolume);
            SoundManager.instance.SetMasterVolume(SoundManager.MasterVolume.Sfx, this.audioSfxVolume);
            SoundManager.instance.SetMasterVolume(SoundManager.MasterVolume.Mute, this.audioMute);
            // Muting also silences the global AudioListener, on top of the SoundManager mute flag.
            AudioListener.volume = audioMute ? 0 : 1;
        }

        if(CameraManager.isInitialized)
        {
            // Example: the default 0.5 gives 2^0.5 - 1 ≈ 0.41. A value of 0 gives 0, which is
            // clamped up to 0.1, and values above about 4.95 hit the 30 cap.
            CameraManager.cameraMovementSpeed = Mathf.Clamp(Mathf.Pow(2, this.controlsCameraMovementSpeed)-1, 0.1f, 30f);
            CameraManager.cameraRotationSpeed = Mathf.Clamp(Mathf.Pow(2, this.controlsCameraRotationSpeed)-1, 0.1f, 30f);
        }

        // A static member, so it is assigned whether or not EventManager is initialized.
        EventManager.globalEventTimeout = this.globalEventTimeout;

        if(UserInterfaceManager.isInitialized) UserInterfaceManager.instance.preferences.RefreshSettings(); 
    }
	
    /// <summary>
    /// Resets every setting to a default derived from the hardware. performanceRating is the GPU
    /// pixel fill rate scaled by how a reference pixel count compares with the current screen, so a
    /// smaller screen rates higher. The rating picks the graphics profile, and video memory picks
    /// texture quality and shadow cascades. A positive overridePerformanceRating replaces the
    /// measured rating. Finally it saves when no version is stored or when the stored version
    /// differs from the current one.
    /// </summary>
    public void CalculateDefaults(float overridePerformanceRating = 0)
    {
        this.audioMute = false;
        this.audioSoundtrackVolume = 1;
        this.audioSfxVolume = 1;

        this.controlsCameraMovementSpeed = .5f;
        this.controlsCameraRotationSpeed = .5f;

        this.contrast = 0.44f;
        this.gamma = .5f;

        if(Application.platform == RuntimePlatform.OSXPlayer)
        {
            this.contrast = 0.39f;
        }

        this.cameraFixedAngle = true;
        this.timescale = 1;
        this.mouseClickDuration = 0.2f;
        this.mouseSensitivity = 2.5f;
        this.globalEventTimeout = 60;

        this.tutorials = true;

        // Defaults to the largest resolution UserInterfaceManager reports, not to the current
        // window size.
        this.screenResolutionWidth = UserInterfaceManager.maxScreenResolution.width;
        this.screenResolutionHeight = UserInterfaceManager.maxScreenResolution.height;

        int pixelFillrate = SystemInfo.graphicsPixelFillrate;
        int memorySize = SystemInfo.graphicsMemorySize;

        int resolutionPixelCount = Screen.width * Screen.height;
        float referencePixelCount = 1368432f;

        // Example: at exactly the reference pixel count the modifier is 1, so a fill rate of 5000
        // rates 5000 and selects Medium. A screen with twice the pixels halves that to 2500, which
        // selects Low.
        float resolutionModifier = referencePixelCount / resolutionPixelCount;

        this.performanceRating = pixelFillrate * resolutionModifier;

        if(overridePerformanceRating > 0)
        {
            this.performanceRating = overridePerformanceRating;
        }

        // Thresholds: below 4000 gives Low, below 12000 Medium, below 16000 High, and anything
        // higher Ultra; the split bands map to the same profile.
        if(this.performanceRating < 2000)
        {
            SetGraphicsProfile(PreferenceManager.Profile.Low);
        }
        else if(this.performanceRating < 4000)
        {
            SetGraphicsProfile(PreferenceManager.Profile.Low);
        }
        else if(this.performanceRating < 8000)
        {
            SetGraphicsProfile(PreferenceManager.Profile.Medium);
        }
        else if(this.performanceRating < 12000)
        {
            SetGraphicsProfile(PreferenceManager.Profile.Medium);
        }
        else if(this.performanceRating < 16000)
        {
            SetGraphicsProfile(PreferenceManager.Profile.High);
        }
        else
        {
            SetGraphicsProfile(PreferenceManager.Profile.Ultra);
        }

        // graphicsMemorySize is in megabytes. Example: 256 MB falls in the second band, giving
        // textureQuality 1 (one mip level dropped) and one cascade. The cascades go straight into
        // QualitySettings and are not saved or restored.
        if(memorySize < 128)
       {
            textureQuality = 2;
            QualitySettings.shadowCascades = 0;
       }
       else if(memorySize < 257)
       {
            textureQuality = 1;
            QualitySettings.shadowCascades = 1;
       }
       else if(memorySize < 513)
       {
            textureQuality = 0;
            QualitySettings.shadowCascades = 1;
       }
       else
       {
            textureQuality = 0;
            QualitySettings.shadowCascades = 4;
       }

       if (PlayerPrefs.HasKey("version"))
       {
            string version = PlayerPrefs.GetString("version");

            // Saving also stores the current version, so this overwrite happens once per version
            // change.
            if (version != UserInterfaceManager.version && mIsRegistryUpdateMandatory)
            {
                Save();
            }
       }
       else
       {
            // First run: the defaults are persisted so that Load finds them.
            Save();
       }
    }

    /// <summary>
    /// Overwrites only the profile-driven fields: vSync, shadows, culling distance, terrain error,
    /// lighting quality, particles and SSAO. Audio, controls, textures and resolution are
    /// untouched, and SSAO ends up off for every listed profile. Nothing is saved; with apply set,
    /// the values go live and the preferences UI is refreshed.
    /// </summary>
    public void SetGraphicsProfile(PreferenceManager.Profile profile, bool apply = false)
    {
        this.graphicsProfile = profile;

        switch (this.graphicsProfile)
        {
            case PreferenceManager.Profile.Low:
                vSync = 2;
                rtShadows = LightShadows.None;
                cullingDistanceMultiplier = .2f;
                terrainPixelErrorLOD = 1f;

                lightingQuality = LightingManager.LightingQuality.Low;

                particleEffects = false;
                SSAO = false;
        
		        break;
	        case PreferenceManager.Profile.Medium:
                vSync = 1;

                rtShadows = LightShadows.Hard;
                cullingDistanceMultiplier = .4f;
                terrainPixelErrorLOD = .5f;

                lightingQuality = LightingManager.LightingQuality.Low;

                particleEffects = false;
                SSAO = false;

		        break;
	        case PreferenceManager.Profile.High:

                vSync = 1;

                rtShadows = LightShadows.Soft;
                cullingDistanceMultiplier = .6f;
                terrainPixelErrorLOD = .25f;

                lightingQuality = LightingManager.LightingQuality.Medium;

                particleEffects = true;
                SSAO = false;

		        break;
	        case PreferenceManager.Profile.Ultra:

                vSync = 1;

                rtShadows = LightShadows.Soft;
                cullingDistanceMultiplier = 1f;
                terrainPixelErrorLOD = 0f;

                lightingQuality = LightingManager.LightingQuality.Medium;

                particleEffects = true;
                SSAO = false;

		        break;

        }

        if (apply == true)
        {
            this.Apply();

            if (UserInterfaceManager.isInitialized == true)
                UserInterfaceManager.instance.preferences.RefreshSettings();
        }
    }
    #endregion

    #region Functions.MonoBehaviour
    private void OnApplicationQuit()
    {
        // Destroyed immediately on quit, after which the static instance reference compares equal
        // to null.
        DestroyImmediate(gameObject);
    }
    #endregion
}
