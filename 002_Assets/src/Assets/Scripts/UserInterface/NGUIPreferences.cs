/*
 * Drives a tabbed preferences dialog that copies values from PreferenceManager into NGUI sliders,
 * checkboxes and popup lists, and writes the user's changes back. Initialize must run first: it
 * finds every control by child path, loads the current values, hooks the tab, close and help
 * clicks, and fills all labels through OnLocalize. SetVisibility shows or hides the panel,
 * switches the mouse game mode to a modal overlay and records the previous mode so the close
 * button can restore it. LateUpdate then re-toggles the panel and activates only the chosen tab,
 * driven by the mIsMarkedForUpdate flag. The public OnSlider and OnClick methods convert 0..1
 * control values into preference units, mark most graphics changes as a Custom profile and call
 * Apply only while the dialog is visible.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ExecuteInEditMode makes Unity call Awake, LateUpdate and OnDestroy in the editor as well as in
/// play mode, so those methods also run against editor-time objects.
/// </summary>
[ExecuteInEditMode]
public class NGUIPreferences : ObjectBase, IDialog {

    /// <summary>
    /// Assigned in Awake, so if several instances exist the one that woke last is the one stored
    /// here.
    /// </summary>
    public static NGUIPreferences instance;
	/// <summary>
	/// Not assigned by this class; both SetWindowTitle and OnLocalize write to it, and the later
	/// write wins.
	/// </summary>
	public UILabel labelWindowTitle;
	public UIPanel panel;

	/// <summary>
	/// The four tab content roots are not assigned here. Initialize searches under them by path,
	/// and HideAllSettings deactivates all four, so none may be null.
	/// </summary>
	public GameObject settingsAudio;
	public GameObject settingsControls;
	public GameObject settingsGameplay;
	public GameObject settingsGraphics;
	
	/// <summary>
	/// True while shown. Every change handler calls PreferenceManager.Apply only while this is set,
	/// and LateUpdate uses it to decide whether the selected tab root is activated.
	/// </summary>
	public bool isVisible;

	/// <summary>
	/// Static, so subscribers are not tied to one dialog instance; SetVisibility raises it only on
	/// a hide that is not silent.
	/// </summary>
	public static event Action Closed;
	
	/// <summary>
	/// Set at the end of Initialize so its lookups and subscriptions happen once; RefreshSettings
	/// also reads it to initialize on demand.
	/// </summary>
	private bool 			mIsInitialized;
	/// <summary>
	/// Set by SetVisibility and by tab clicks, and cleared by LateUpdate once it has re-synced the
	/// panel and the shown tab.
	/// </summary>
	private bool			mIsMarkedForUpdate;

	/// <summary>
	/// Each checkbox mirrors one boolean preference and is found in Initialize by its child path.
	/// </summary>
	private UICheckbox 		mCheckboxParticlesEnvironment;
	private UICheckbox 		mCheckboxPostEffectsGlow;
	private UICheckbox 		mCheckboxPostEffectsAmbientOcclusion;
	private UICheckbox 		mCheckboxShowFPS;
	private UICheckbox		mCheckboxTutorials;

	private UICheckbox		mCheckboxMute;

	/// <summary>
	/// Sliders work in the range 0..1; Initialize, RefreshSettings and the change handlers convert
	/// between that range and each preference's own units.
	/// </summary>
	private UISlider 		mSliderContrast;
	private UISlider 		mSliderCullingDistance;
	private UISlider 		mSliderGamma;
	private UISlider 		mSliderLightingQuality;
	private UISlider 		mSliderProfiles;
	private UISlider 		mSliderShadowQuality;
	private UISlider 		mSliderTerrainPixelError;
	private UISlider 		mSliderTimeScale;
	private UISlider 		mSliderVSync;
	private UISlider 		mSliderVolumeSoundtrack;
	private UISlider		mSliderVolumeSoundEffects;	
	private UISlider		mSliderVolume;

	private UISlider		mSliderControlsCameraMovementSpeed;
	private UISlider		mSliderControlsCameraRotationSpeed;
	
	/// <summary>
	/// Title and tick labels under each slider or checkbox, all filled by OnLocalize. The Custom
	/// profile label is declared but never looked up in Initialize.
	/// </summary>
	private UILabel			mLabelGraphicsPerformanceProfiles;
	private UILabel		 	mLabelGraphicsPerformanceProfilesLow;
	private UILabel		 	mLabelGraphicsPerformanceProfilesMedium;
	private UILabel		 	mLabelGraphicsPerformanceProfilesHigh;
	private UILabel		 	mLabelGraphicsPerformanceProfilesUltra;
	private UILabel		 	mLabelGraphicsPerformanceProfilesCustom;
	
	private UILabel			mLabelGraphicsContrast;
	private UILabel 		mLabelGraphicsContrastLow;
	private UILabel		 	mLabelGraphicsContrastMedium;
	private UILabel		 	mLabelGraphicsContrastHigh;
	
	private UILabel			mLabelGraphicsGamma;
	private UILabel		 	mLabelGraphicsGammaLow;
	private UILabel		 	mLabelGraphicsGammaMedium;
	private UILabel		 	mLabelGraphicsGammaHigh;
	
	private UILabel			mLabelGraphicsLightingQuality;
	private UILabel 		mLabelGraphicsLightingQualityLow;
	private UILabel 		mLabelGraphicsLightingQualityHigh;
	
	private UILabel			mLabelGraphicsCullingDistance;
	private UILabel		 	mLabelGraphicsCullingDistanceNear;
	private UILabel 		mLabelGraphicsCullingDistanceFar;
	
	private UILabel 		mLabelGraphicsShadowQuality;
	private UILabel		 	mLabelGraphicsShadowQualityNone;
	private UILabel		 	mLabelGraphicsShadowQualityHard;
	private UILabel		 	mLabelGraphicsShadowQualitySoft;
	
	private UILabel			mLabelGraphicsTerrainGeometryDetail;
	private UILabel			mLabelGraphicsTerrainGeometryDetailLow;
	private UILabel			mLabelGraphicsTerrainGeometryDetailHigh;
	
	private UILabel			mLabelGraphicsVSync;
	private UILabel 		mLabelGraphicsVSyncOff;
	
	private UILabel			mLabelGraphicsEnvironmentParticles;
	private UILabel			mLabelGraphicsAmbientOcclusion;
	
	private UILabel			mLabelGraphicsShowFPS;
	
	private UILabel			mLabelAudioSoundtrackVolume;
	private UILabel		 	mLabelAudioSoundtrackVolumeQuieter;
	private UILabel		 	mLabelAudioSoundtrackVolumeNormal;
	private UILabel			mLabelAudioSoundtrackVolumeLouder;
	
	private UILabel		 	mLabelAudioSoundEffectsVolume;
	private UILabel		 	mLabelAudioSoundEffectsVolumeQuieter;
	private UILabel		 	mLabelAudioSoundEffectsVolumeNormal;
	private UILabel		 	mLabelAudioSoundEffectsVolumeLouder;
	private UILabel		 	mLabelAudioSoundMute;
	
	private UILabel			mLabelGameplayTimescale;
	private UILabel			mLabelGameplayTimescaleSlow;
	private UILabel			mLabelGameplayTimescaleNormal;
	private UILabel			mLabelGameplayTimescaleFast;
	
	private UILabel			mLabelGameplayTutorials;
	
	private UILabel			mLabelGameplayLanguage;
	
	private UILabel			mLabelControlsCameraMovementSpeed;
	private UILabel			mLabelControlsCameraMovementSpeedSlower;
	private UILabel			mLabelControlsCameraMovementSpeedNormal;
	private UILabel			mLabelControlsCameraMovementSpeedFaster;
	
	private UILabel			mLabelControlsCameraRotationSpeed;
	private UILabel			mLabelControlsCameraRotationSpeedSlower;
	private UILabel			mLabelControlsCameraRotationSpeedNormal;
	private UILabel			mLabelControlsCameraRotationSpeedFaster;

	private UILabel			mLabelTabGraphics;
	private UILabel			mLabelTabAudio;
	private UILabel			mLabelTabGameplay;
	private UILabel			mLabelTabControls;

	/// <summary>
	/// The resolution and language popups are filled once in Initialize; their selection handlers
	/// act only while the popup is open.
	/// </summary>
	private UIPopupList		mPopupListResolutions;
	private UIPopupList		mPopupListLanguage;	

	/// <summary>
	/// Click sources whose Clicked events Initialize subscribes to; they stay null if Initialize
	/// never ran, which OnDestroy checks for.
	/// </summary>
	private NGUIEventBubbler	mEventBubbleClose;
	private NGUIEventBubbler	mEventBubbleTabAudio;
	private NGUIEventBubbler	mEventBubbleTabControls;
	private NGUIEventBubbler	mEventBubbleTabGameplay;
	private NGUIEventBubbler	mEventBubbleTabGraphics;
	private NGUIEventBubbler	mEventBubbleLabelTranslationHelp;

	/// <summary>
	/// The tab root that LateUpdate activates. It is null until Initialize sets it to the graphics
	/// tab, so nothing may set mIsMarkedForUpdate before Initialize has run.
	/// </summary>
	private GameObject		mActiveSettings;

	/// <summary>
	/// The game mode captured when the dialog opens; OnClickedClose restores it before hiding.
	/// </summary>
	private MouseManager.GameMode	mGameModeToRestore;
	
	public override void Awake ()
	{
		// Skips Unity's OnGUI layout pass for this component, since the dialog draws through NGUI
		// widgets.
		useGUILayout = false;
		base.Awake();
		instance = this;

		// The UIPanel must sit on the same GameObject; SetVisibility and LateUpdate toggle it
		// through UserInterfaceManager.
		panel = GetComponent<UIPanel>();
	}
	
	public void Initialize()
	{
		// The early return makes repeated calls harmless, including the one RefreshSettings makes.
		if (mIsInitialized)
		{
			return;
		}
		
		// Initialize can run before Unity has awakened the object, so Awake is called by hand to
		// set instance and panel first.
		if (!mIsAwake)
		{
			Awake();
		}

		// A fixed offset of 40 units up from the parent origin; OnWindowSizeChanged reapplies
		// exactly this position.
		cachedTransform.localPosition = new Vector3(0.0f, 40.0f, 0.0f);

		// Every control is found by its child path. If a child is renamed or moved, FindChild
		// returns null and the chained GetComponent call throws, which stops Initialize before
		// mIsInitialized is set.
		mSliderVolumeSoundtrack = settingsAudio.transform.FindChild("Column Left/01 Slider_Audio_SoundtrackVolume").GetComponent<UISlider>();
		mSliderVolumeSoundtrack.sliderValue = PreferenceManager.instance.audioSoundtrackVolume;
		mSliderVolumeSoundEffects = settingsAudio.transform.FindChild("Column Left/02 Slider_Audio_SoundEffectsVolume").GetComponent<UISlider>();
		mSliderVolumeSoundEffects.sliderValue = PreferenceManager.instance.audioSfxVolume;
		mCheckboxMute = settingsAudio.transform.FindChild("Column Right/01 Checkbox_Mute").GetComponent<UICheckbox>();
		mCheckboxMute.isChecked = PreferenceManager.instance.audioMute;
		
		mSliderProfiles = settingsGraphics.transform.FindChild("Column Left/01 Slider_Graphics_Profiles").GetComponent<UISlider>();
		mSliderContrast = settingsGraphics.transform.FindChild("Column Left/02 Slider_Graphics_Contrast").GetComponent<UISlider>();
		// With 101 steps the slider snaps to hundredths, from 0.00 to 1.00, and the contrast
		// preference is stored as that same value.
		mSliderContrast.numberOfSteps = 101;
		mSliderContrast.sliderValue = PreferenceManager.instance.contrast;
		mSliderGamma = settingsGraphics.transform.FindChild("Column Left/03 Slider_Graphics_Gamma").GetComponent<UISlider>();
		mSliderGamma.numberOfSteps = 101;
		mSliderGamma.sliderValue = PreferenceManager.instance.gamma;
		mSliderLightingQuality = settingsGraphics.transform.FindChild("Column Left/04 Slider_Graphics_Lighting_Quality").GetComponent<UISlider>();
		// The enum ordinal divided by 2 puts three levels on the slider: 0 gives 0, 1 gives 0.5
		// and 2 gives 1. OnSliderChangePreferencesGraphicsLightingQuality reverses this with
		// FloorToInt(val * 2).
		mSliderLightingQuality.sliderValue = (int) PreferenceManager.instance.lightingQuality / 2.0f;
		mSliderCullingDistance = settingsGraphics.transform.FindChild("Column Left/05 Slider_Graphics_CullingDistance").GetComponent<UISlider>();
		// This is the inverse of the formula in OnSliderChangePreferencesGraphicsCullingDistance.
		// A multiplier of 0.6 gives (0.6 - 0.2) / 0.8 = 0.5, and the range 0.2..1.0 spans the
		// whole slider.
		mSliderCullingDistance.sliderValue = (PreferenceManager.instance.cullingDistanceMultiplier - 0.2f) / 0.8f;
		mSliderShadowQuality = settingsGraphics.transform.FindChild("Column Right/01 Slider_Graphics_Shadows_GeometryShadowQuality").GetComponent<UISlider>();
		// Unity's LightShadows values None, Hard and Soft are 0, 1 and 2, so the slider sits at 0,
		// 0.5 or 1.
		mSliderShadowQuality.sliderValue = (int) PreferenceManager.instance.rtShadows / 2.0f;
		mSliderTerrainPixelError = settingsGraphics.transform.FindChild("Column Right/02 Slider_Graphics_TerrainPixelError").GetComponent<UISlider>();
		mSliderTerrainPixelError.sliderValue = PreferenceManager.instance.terrainPixelErrorLOD;
		mSliderVSync = settingsGraphics.transform.FindChild("Column Right/03 Slider_Graphics_VSync").GetComponent<UISlider>();
		// A vSync count of 0, 1 or 2 becomes 0, 0.5 or 1 on the slider.
		mSliderVSync.sliderValue = PreferenceManager.instance.vSync / 2.0f;
		mCheckboxParticlesEnvironment = settingsGraphics.transform.FindChild("Column Right/04 Checkbox_ParticlesEnvironment").GetComponent<UICheckbox>();
		mCheckboxParticlesEnvironment.isChecked = PreferenceManager.instance.particleEffects;
		mCheckboxPostEffectsAmbientOcclusion = settingsGraphics.transform.FindChild("Column Right/05 Checkbox_AmbientOcclusion").GetComponent<UICheckbox>();
		mCheckboxPostEffectsAmbientOcclusion.isChecked = PreferenceManager.instance.SSAO;
		mCheckboxShowFPS = settingsGraphics.transform.FindChild("Column Right/06 Checkbox_ShowFPS").GetComponent<UICheckbox>();
		mCheckboxShowFPS.isChecked = PreferenceManager.instance.showFPSCounter;

		// SetResolutionList writes into this field, so the lookup must come before the call.
		mPopupListResolutions = settingsGraphics.transform.FindChild("Column Right/06 List_Resolutions").GetComponent<UIPopupList>();
		SetResolutionList();

		mSliderControlsCameraMovementSpeed = settingsControls.transform.FindChild("Column Left/01 Slider_Controls_CameraMovementSpeed").GetComponent<UISlider>();
		mSliderControlsCameraMovementSpeed.sliderValue = PreferenceManager.instance.controlsCameraMovementSpeed;
		mSliderControlsCameraRotationSpeed = settingsControls.transform.FindChild("Column Left/02 Slider_Controls_CameraRotationSpeed").GetComponent<UISlider>();
		mSliderControlsCameraRotationSpeed.sliderValue = PreferenceManager.instance.controlsCameraRotationSpeed;

		mSliderTimeScale = settingsGameplay.transform.FindChild("Column Left/01 Slider_Gameplay_Timescale").GetComponent<UISlider>();
		// The timescale is stored in the range 0..2 and halved for the slider, so a timescale of
		// 1.0 shows at 0.5.
		mSliderTimeScale.sliderValue = PreferenceManager.instance.timescale / 2.0f;
		
		// SetLanguageList writes into this field, so the lookup must come before the call.
		mPopupListLanguage = settingsGameplay.transform.FindChild("Column Right/02 List_Language").GetComponent<UIPopupList>();
		SetLanguageList();
		
		mCheckboxTutorials = settingsGameplay.transform.FindChild("Column Right/01 Checkbox_Tutorials").GetComponent<UICheckbox>();
		mCheckboxTutorials.isChecked = PreferenceManager.instance.tutorials;
				
		// Each label is found under a slider or checkbox field assigned above, so this block must
		// stay after those lookups.
		mLabelGraphicsPerformanceProfiles = mSliderProfiles.transform.FindChild("Label_SliderTitle").GetComponent<UILabel>();
		mLabelGraphicsPerformanceProfilesLow = mSliderProfiles.transform.FindChild("Label_Low").GetComponent<UILabel>();
		mLabelGraphicsPerformanceProfilesMedium = mSliderProfiles.transform.FindChild("Label_Medium").GetComponent<UILabel>();
		mLabelGraphicsPerformanceProfilesHigh = mSliderProfiles.transform.FindChild("Label_High").GetComponent<UILabel>();
		mLabelGraphicsPerformanceProfilesUltra = mSliderProfiles.transform.FindChild("Label_Ultra").GetComponent<UILabel>();
		
		mLabelGraphicsContrast = mSliderContrast.transform.FindChild("Label_SliderTitle").GetComponent<UILabel>();
		mLabelGraphicsContrastLow = mSliderContrast.transform.FindChild("Label_Low").GetComponent<UILabel>();
		mLabelGraphicsContrastMedium = mSliderContrast.transform.FindChild("Label_Medium").GetComponent<UILabel>();
		mLabelGraphicsContrastHigh = mSliderContrast.transform.FindChild("Label_High").GetComponent<UILabel>();
		
		mLabelGraphicsGamma = mSliderGamma.transform.FindChild("Label_SliderTitle").GetComponent<UILabel>();
		mLabelGraphicsGammaLow = mSliderGamma.transform.FindChild("Label_Low").GetComponent<UILabel>();
		mLabelGraphicsGammaMedium = mSliderGamma.transform.FindChild("Label_Medium").GetComponent<UILabel>();
		mLabelGraphicsGammaHigh = mSliderGamma.transform.FindChild("Label_High").GetComponent<UILabel>();
		
		mLabelGraphicsLightingQuality = mSliderLightingQuality.transform.FindChild("Label_SliderTitle").GetComponent<UILabel>();
		mLabelGraphicsLightingQualityLow = mSliderLightingQuality.transform.FindChild("Label_Low").GetComponent<UILabel>();
		mLabelGraphicsLightingQualityHigh = mSliderLightingQuality.transform.FindChild("Label_High").GetComponent<UILabel>();
		
		mLabelGraphicsCullingDistance = mSliderCullingDistance.transform.FindChild("Label_SliderTitle").GetComponent<UILabel>();
		mLabelGraphicsCullingDistanceNear = mSliderCullingDistance.transform.FindChild("Label_Near").GetComponent<UILabel>();
		mLabelGraphicsCullingDistanceFar = mSliderCullingDistance.transform.FindChild("Label_Far").GetComponent<UILabel>();
		
		mLabelGraphicsShadowQuality = mSliderShadowQuality.transform.FindChild("Label_SliderTitle").GetComponent<UILabel>();
		mLabelGraphicsShadowQualityNone = mSliderShadowQuality.transform.FindChild("Label_None").GetComponent<UILabel>();
		mLabelGraphicsShadowQualityHard = mSliderShadowQuality.transform.FindChild("Label_Hard").GetComponent<UILabel>();
		mLabelGraphicsShadowQualitySoft = mSliderShadowQuality.transform.FindChild("Label_Soft").GetComponent<UILabel>();
		
		mLabelGraphicsTerrainGeometryDetail = mSliderTerrainPixelError.transform.FindChild("Label_SliderTitle").GetComponent<UILabel>();
		mLabelGraphicsTerrainGeometryDetailLow = mSliderTerrainPixelError.transform.FindChild("Label_Low").GetComponent<UILabel>();
		mLabelGraphicsTerrainGeometryDetailHigh = mSliderTerrainPixelError.transform.FindChild("Label_High").GetComponent<UILabel>();
		
		mLabelGraphicsVSync = mSliderVSync.transform.FindChild("Label_SliderTitle").GetComponent<UILabel>();
		mLabelGraphicsVSyncOff = mSliderVSync.transform.FindChild("Label_Off").GetComponent<UILabel>();
		
		mLabelGraphicsEnvironmentParticles = mCheckboxParticlesEnvironment.transform.FindChild("Label").GetComponent<UILabel>();
		mLabelGraphicsAmbientOcclusion = mCheckboxPostEffectsAmbientOcclusion.transform.FindChild("Label").GetComponent<UILabel>();
		
		mLabelGraphicsShowFPS = mCheckboxShowFPS.transform.FindChild("Label").GetComponent<UILabel>();
		
		mLabelAudioSoundtrackVolume = mSliderVolumeSoundtrack.transform.FindChild("Label_SliderTitle").GetComponent<UILabel>();
		mLabelAudioSoundtrackVolumeQuieter = mSliderVolumeSoundtrack.transform.FindChild("Label_Quieter").GetComponent<UILabel>();
		mLabelAudioSoundtrackVolumeNormal = mSliderVolumeSoundtrack.transform.FindChild("Label_Normal").GetComponent<UILabel>();
		mLabelAudioSoundtrackVolumeLouder = mSliderVolumeSoundtrack.transform.FindChild("Label_Louder").GetComponent<UILabel>();
		
		mLabelAudioSoundEffectsVolume = mSliderVolumeSoundEffects.transform.FindChild("Label_SliderTitle").GetComponent<UILabel>();
		mLabelAudioSoundEffectsVolumeQuieter = mSliderVolumeSoundEffects.transform.FindChild("Label_Quieter").GetComponent<UILabel>();
		mLabelAudioSoundEffectsVolumeNormal = mSliderVolumeSoundEffects.transform.FindChild("Label_Normal").GetComponent<UILabel>();
		mLabelAudioSoundEffectsVolumeLouder = mSliderVolumeSoundEffects.transform.FindChild("Label_Louder").GetComponent<UILabel>();
		mLabelAudioSoundMute = mCheckboxMute.transform.FindChild("Label").GetComponent<UILabel>();
		
		mLabelGameplayTimescale = mSliderTimeScale.transform.FindChild("Label_SliderTitle").GetComponent<UILabel>();
		mLabelGameplayTimescaleSlow = mSliderTimeScale.transform.FindChild("Label_Slow").GetComponent<UILabel>();
		mLabelGameplayTimescaleNormal = mSliderTimeScale.transform.FindChild("Label_Normal").GetComponent<UILabel>();
		mLabelGameplayTimescaleFast = mSliderTimeScale.transform.FindChild("Label_Fast").GetComponent<UILabel>();
		
		mLabelGameplayTutorials = mCheckboxTutorials.transform.FindChild("Label").GetComponent<UILabel>();

		mLabelControlsCameraMovementSpeed = mSliderControlsCameraMovementSpeed.transform.FindChild("Label_SliderTitle").GetComponent<UILabel>();
		mLabelControlsCameraMovementSpeedSlower = mSliderControlsCameraMovementSpeed.transform.FindChild("Label_Slower").GetComponent<UILabel>();
		mLabelControlsCameraMovementSpeedNormal = mSliderControlsCameraMovementSpeed.transform.FindChild("Label_Normal").GetComponent<UILabel>();
		mLabelControlsCameraMovementSpeedFaster = mSliderControlsCameraMovementSpeed.transform.FindChild("Label_Faster").GetComponent<UILabel>();

		mLabelControlsCameraRotationSpeed = mSliderControlsCameraRotationSpeed.transform.FindChild("Label_SliderTitle").GetComponent<UILabel>();
		mLabelControlsCameraRotationSpeedSlower = mSliderControlsCameraRotationSpeed.transform.FindChild("Label_Slower").GetComponent<UILabel>();
		mLabelControlsCameraRotationSpeedNormal = mSliderControlsCameraRotationSpeed.transform.FindChild("Label_Normal").GetComponent<UILabel>();
		mLabelControlsCameraRotationSpeedFaster = mSliderControlsCameraRotationSpeed.transform.FindChild("Label_Faster").GetComponent<UILabel>();

		// The tab labels and buttons live under the dialog's own transform, not under the tab
		// roots.
		mLabelTabGraphics = cachedTransform.FindChild("Base/Tabs/Tab: Graphics/Label").GetComponent<UILabel>();
		mLabelTabAudio = cachedTransform.FindChild("Base/Tabs/Tab: Audio/Label").GetComponent<UILabel>();
		mLabelTabGameplay = cachedTransform.FindChild("Base/Tabs/Tab: Gameplay/Label").GetComponent<UILabel>();
		mLabelTabControls = cachedTransform.FindChild("Base/Tabs/Tab: Controls/Label").GetComponent<UILabel>();

		mEventBubbleClose				= cachedTransform.FindChild("Base/Button Close").GetComponent<NGUIEventBubbler>();
		// Each Clicked handler receives the clicked GameObject. OnClickedTab tells the four tabs
		// apart by that object's name, so the names in these paths and the cases in that switch
		// must match.
		mEventBubbleClose.Clicked		+= OnClickedClose;
		
		mEventBubbleTabAudio			= cachedTransform.FindChild("Base/Tabs/Tab: Audio").GetComponent<NGUIEventBubbler>();
		mEventBubbleTabAudio.Clicked	+= OnClickedTab;
		
		mEventBubbleTabControls			= cachedTransform.FindChild("Base/Tabs/Tab: Controls").GetComponent<NGUIEventBubbler>();
		mEventBubbleTabControls.Clicked	+= OnClickedTab;
		
		mEventBubbleTabGameplay			= cachedTransform.FindChild("Base/Tabs/Tab: Gameplay").GetComponent<NGUIEventBubbler>();
		mEventBubbleTabGameplay.Clicked	+= OnClickedTab;

		mEventBubbleTabGraphics			= cachedTransform.FindChild("Base/Tabs/Tab: Graphics").GetComponent<NGUIEventBubbler>();
		mEventBubbleTabGraphics.Clicked	+= OnClickedTab;

		mEventBubbleLabelTranslationHelp	        = settingsGameplay.transform.FindChild("Label_TranslationHelp").GetComponent<NGUIEventBubbler>();
		mEventBubbleLabelTranslationHelp.Clicked	+= OnClickedTranslationHelp;

		// All four tab roots start inactive with the graphics tab selected; a root becomes active
		// only when LateUpdate runs while the dialog is visible.
		HideAllSettings();	
		mActiveSettings = settingsGraphics;		

		// Localize and WindowSizeChanged are static events, so OnDestroy removes these
		// subscriptions again.
		LocalizationManager.Localize	+= OnLocalize;
		
		UserInterfaceManager.WindowSizeChanged += OnWindowSizeChanged;
		
		// Fills every label once now; later language changes arrive through the Localize event.
		OnLocalize();
		
		// Set only after every lookup and subscription above has succeeded.
		mIsInitialized = true;
	}

	private void SetResolutionList()
	{
		// Builds entries such as "1920 x 1080", the format that OnSelectionChangeResolution splits
		// on " x ".
		List<string> a = new List<string>();
		Resolution[] resolutions = Screen.resolutions;
		
		for (int i = 0, j = resolutions.Length; i < j; i++)
		{
			// Modes narrower than 1280 or shorter than 720 are dropped. For example, 1024 x 768
			// fails the width test, 1280 x 720 passes both tests, and 1366 x 700 fails the height
			// test.
			if (resolutions[i].width < 1280)
			{
				continue;
			}
			
			if (resolutions[i].height < 720)
			{
				continue;
			}
			
			a.Add (string.Format ("{0} x {1}", resolutions[i].width, resolutions[i].height));
		}

		mPopupListResolutions.items = a;
		// The selection string is built from the saved width and height in the same format,
		// whether or not the loop kept that size.
		mPopupListResolutions.selection = string.Format ("{0} x {1}", PreferenceManager.instance.screenResolutionWidth, PreferenceManager.instance.screenResolutionHeight);
	}

	private void SetLanguageList()
	{
		List<string> a = new List<string>();
		// The popup gets a single entry, which is selected at once.
		a.Add ("English");
		
		mPopupListLanguage.items = a;
		mPopupListLanguage.selection = "English";
	}

	public void SetWindowTitle(string title)
	{
		// OnLocalize writes the localized title into the same label, so text set here lasts only
		// until the next Localize event.
		labelWindowTitle.text = title;
	}
	
	/// <summary>
	/// Has no body; SetVisibility calls it after every change of state.
	/// </summary>
	public void Refresh()	{
		
	}
	
	public void SetVisibility(bool show, bool silent = false)
	{
		// The open and close sounds play only in a started game, outside cutscenes and on calls
		// that are not silent. Even then they play only when the state actually flips, so hiding a
		// dialog that is already hidden makes no sound.
		if (GameManager.isGameStarted && !silent && MouseManager.instance.currentGameMode != MouseManager.GameMode.CUTSCENE)
		{
			if (isVisible && !show)
			{
				SoundManager.instance.Play((SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_close"] as AudioClip), Vector3.zero, 1.0f);
			}
			else if (!isVisible && show)
			{
				SoundManager.instance.Play((SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_open"] as AudioClip), Vector3.zero, 1.0f);
			}
		}

		isVisible			= show;
		// Makes LateUpdate toggle the panel again and show or hide the selected tab.
		mIsMarkedForUpdate	= true;

		UserInterfaceManager.instance.TogglePanel(panel, isVisible);
		
		Refresh();
		
		if (isVisible)
		{
			// Each call with show set to true records the current mode, so a second call while the
			// dialog is already open records the modal mode itself.
			mGameModeToRestore = MouseManager.instance.currentGameMode;
			MouseManager.instance.ChangeGameMode(MouseManager.GameMode.GUIOVERLAYMODAL);
		}
		else if (!silent)
		{
			// Closed fires only on a hide that is not silent; a silent hide and every show raise
			// nothing.
			if (Closed != null)
			{
				Closed();
			}
		}
	}
	
	/// <summary>
	/// Runs after all Update calls in the frame. When flagged, it repeats the panel toggle and
	/// activates the selected tab root only while the dialog is visible.
	/// </summary>
	private void LateUpdate()
	{
		if (mIsMarkedForUpdate)
		{
			mIsMarkedForUpdate = false;
			
			UserInterfaceManager.instance.TogglePanel(panel, isVisible);
				
			// Hiding every root before activating the chosen one leaves exactly one tab root
			// active while the dialog is visible and none while it is hidden.
			HideAllSettings();
			mActiveSettings.SetActive(isVisible);
		}
	}

	private void OnClickedClose(GameObject go)
	{
		// Restores the mode captured on open before hiding; SetVisibility(false) does not change
		// the mouse game mode by itself.
		MouseManager.instance.ChangeGameMode(mGameModeToRestore);
		SetVisibility(false, false);
	}
	
	/// <summary>
	/// Opens a fixed external web page through Application.OpenURL.
	/// </summary>
	private void OnClickedTranslationHelp(GameObject go)
	{
		Application.OpenURL ("http://forum.studio-forum.example/viewtopic.php?f=5&t=15");
	}
	
	private void OnClickedTab(GameObject go)
	{
		// Matches the GameObject names of the tab buttons found in Initialize. Any other name
		// leaves both the selected tab and the update flag unchanged.
		switch (go.name)
		{
			case "Tab: Audio":
				mActiveSettings	= settingsAudio;
				mIsMarkedForUpdate = true;
				break;
			
			case "Tab: Controls":
				mActiveSettings	= settingsControls;
				mIsMarkedForUpdate = true;
				break;

			case "Tab: Gameplay":
				mActiveSettings	= settingsGameplay;
				mIsMarkedForUpdate = true;
				break;

			case "Tab: Graphics":
				mActiveSettings	= settingsGraphics;
				mIsMarkedForUpdate = true;				
				break;
		}
	}

	/// <summary>
	/// Fills every label from LocalizationManager keys, and one key such as UI_PREFERENCES_LOW
	/// serves several sliders. Every label field is null before Initialize, so a call before then
	/// throws.
	/// </summary>
	public void OnLocalize()
	{
		labelWindowTitle.text										= LocalizationManager.Get("UI_PREFERENCES_TITLE");
		
		mLabelGraphicsPerformanceProfiles.text						= LocalizationManager.Get("UI_PREFERENCES_PERFORMANCEPROFILE");
		mLabelGraphicsPerformanceProfilesLow.text					= LocalizationManager.Get("UI_PREFERENCES_LOW");
		mLabelGraphicsPerformanceProfilesMedium.text				= LocalizationManager.Get("UI_PREFERENCES_MEDIUM");
		mLabelGraphicsPerformanceProfilesHigh.text					= LocalizationManager.Get("UI_PREFERENCES_HIGH");
		mLabelGraphicsPerformanceProfilesUltra.text					= LocalizationManager.Get("UI_PREFERENCES_ULTRA");

		mLabelGraphicsContrast.text					                = LocalizationManager.Get("UI_PREFERENCES_CONTRAST");
		mLabelGraphicsContrastLow.text					            = LocalizationManager.Get("UI_PREFERENCES_LOW");
		mLabelGraphicsContrastMedium.text					        = LocalizationManager.Get("UI_PREFERENCES_MEDIUM");
		mLabelGraphicsContrastHigh.text					            = LocalizationManager.Get("UI_PREFERENCES_HIGH");
		
		mLabelGraphicsGamma.text					                = LocalizationManager.Get("UI_PREFERENCES_GAMMA");
		mLabelGraphicsGammaLow.text					                = LocalizationManager.Get("UI_PREFERENCES_LOW");
		mLabelGraphicsGammaMedium.text					            = LocalizationManager.Get("UI_PREFERENCES_MEDIUM");
		mLabelGraphicsGammaHigh.text					            = LocalizationManager.Get("UI_PREFERENCES_HIGH");
		
		mLabelGraphicsLightingQuality.text							= LocalizationManager.Get("UI_PREFERENCES_LIGHTINGQUALITY");
		mLabelGraphicsLightingQualityLow.text						= LocalizationManager.Get("UI_PREFERENCES_LOW");
		mLabelGraphicsLightingQualityHigh.text						= LocalizationManager.Get("UI_PREFERENCES_HIGH");
		
		mLabelGraphicsCullingDistance.text							= LocalizationManager.Get("UI_PREFERENCES_CULLINGDISTANCE");
		mLabelGraphicsCullingDistanceNear.text							= LocalizationManager.Get("UI_PREFERENCES_NEAR");
		mLabelGraphicsCullingDistanceFar.text						= LocalizationManager.Get("UI_PREFERENCES_FAR");
		
		mLabelGraphicsShadowQuality.text							= LocalizationManager.Get("UI_PREFERENCES_SHADOWQUALITY");
		mLabelGraphicsShadowQualityNone.text						= LocalizationManager.Get("UI_PREFERENCES_NONE");
		mLabelGraphicsShadowQualityHard.text						= LocalizationManager.Get("UI_PREFERENCES_HARD");
		mLabelGraphicsShadowQualitySoft.text						= LocalizationManager.Get("UI_PREFERENCES_SOFT");
		
		mLabelGraphicsTerrainGeometryDetail.text					= LocalizationManager.Get("UI_PREFERENCES_TERRAINGEOMETRYDETAIL");
		mLabelGraphicsTerrainGeometryDetailLow.text					= LocalizationManager.Get("UI_PREFERENCES_LOW");
		mLabelGraphicsTerrainGeometryDetailHigh.text				= LocalizationManager.Get("UI_PREFERENCES_HIGH");

		mLabelGraphicsVSync.text					                = LocalizationManager.Get("UI_PREFERENCES_VSYNC");
		mLabelGraphicsVSyncOff.text					                = LocalizationManager.Get("UI_PREFERENCES_OFF");
		
		mLabelGraphicsEnvironmentParticles.text						= LocalizationManager.Get("UI_PREFERENCES_ENVIRONMENTPARTICLES");
		mLabelGraphicsAmbientOcclusion.text							= LocalizationManager.Get("UI_PREFERENCES_AMBIENTOCCLUSION");
		
		mLabelGraphicsShowFPS.text									= LocalizationManager.Get("UI_PREFERENCES_SHOWFPS");
		
		mLabelAudioSoundtrackVolume.text							= LocalizationManager.Get("UI_PREFERENCES_SOUNDTRACKVOLUME");
		mLabelAudioSoundtrackVolumeQuieter.text						= LocalizationManager.Get("UI_PREFERENCES_QUIETER");
		mLabelAudioSoundtrackVolumeNormal.text						= LocalizationManager.Get("UI_PREFERENCES_NORMAL");
		mLabelAudioSoundtrackVolumeLouder.text						= LocalizationManager.Get("UI_PREFERENCES_LOUD");
		
		mLabelAudioSoundEffectsVolume.text							= LocalizationManager.Get("UI_PREFERENCES_SOUNDEFFECTSVOLUME");
		mLabelAudioSoundEffectsVolumeQuieter.text					= LocalizationManager.Get("UI_PREFERENCES_QUIETER");
		mLabelAudioSoundEffectsVolumeNormal.text					= LocalizationManager.Get("UI_PREFERENCES_NORMAL");
		mLabelAudioSoundEffectsVolumeLouder.text					= LocalizationManager.Get("UI_PREFERENCES_LOUD");

		mLabelAudioSoundMute.text									= LocalizationManager.Get("UI_PREFERENCES_MUTE");
		
		mLabelGameplayTimescale.text								= LocalizationManager.Get("UI_PREFERENCES_TIMESCALE");
		mLabelGameplayTimescaleSlow.text							= LocalizationManager.Get("UI_PREFERENCES_SLOW");
		mLabelGameplayTimescaleNormal.text							= LocalizationManager.Get("UI_PREFERENCES_NORMAL");
		mLabelGameplayTimescaleFast.text							= LocalizationManager.Get("UI_PREFERENCES_FAST");
		
		mLabelGameplayTutorials.text								= LocalizationManager.Get("UI_PREFERENCES_TUTORIALS");

		mLabelControlsCameraMovementSpeed.text						= LocalizationManager.Get("UI_PREFERENCES_CAMERAPANSPEED");
		mLabelControlsCameraMovementSpeedSlower.text				= LocalizationManager.Get("UI_PREFERENCES_SLOW");
		mLabelControlsCameraMovementSpeedNormal.text				= LocalizationManager.Get("UI_PREFERENCES_NORMAL");
		mLabelControlsCameraMovementSpeedFaster.text				= LocalizationManager.Get("UI_PREFERENCES_FAST");

		mLabelControlsCameraRotationSpeed.text						= LocalizationManager.Get("UI_PREFERENCES_CAMERAROTATESPEED");
		mLabelControlsCameraRotationSpeedSlower.text				= LocalizationManager.Get("UI_PREFERENCES_SLOW");
		mLabelControlsCameraRotationSpeedNormal.text				= LocalizationManager.Get("UI_PREFERENCES_NORMAL");
		mLabelControlsCameraRotationSpeedFaster.text				= LocalizationManager.Get("UI_PREFERENCES_FAST");

		mLabelTabGraphics.text													    = LocalizationManager.Get("UI_PREFERENCES_GFX");
		mLabelTabAudio.text															= LocalizationManager.Get("UI_PREFERENCES_AUDIO");
		mLabelTabGameplay.text													    = LocalizationManager.Get("UI_PREFERENCES_GAME");
		mLabelTabControls.text														= LocalizationManager.Get("UI_PREFERENCES_CONTROLS");
	}

	public void OnWindowSizeChanged (int width, int height)
	{
		// Uses the same fixed position as Initialize; the width and height are ignored, so the
		// offset does not depend on the window size.
		cachedTransform.localPosition = new Vector3(0.0f, 40.0f, 0.0f);
	}
	
	/// <summary>
	/// Copies the current PreferenceManager values back into the controls, initializing first if
	/// needed. The resolution, language and camera speed controls are not refreshed here.
	/// </summary>
	public void RefreshSettings(bool updateProfileSlider = false)
	{
		if (!mIsInitialized)
		{
			Initialize();
		}
	
				// The graphics controls use the same conversions as in Initialize, for example a
				// culling multiplier of 1.0 gives a slider value of 1.
				mSliderContrast.sliderValue = PreferenceManager.instance.contrast;
				mSliderGamma.sliderValue = PreferenceManager.instance.gamma;
				mSliderLightingQuality.sliderValue = (int) PreferenceManager.instance.lightingQuality / 2.0f;
				mSliderCullingDistance.sliderValue = (PreferenceManager.instance.cullingDistanceMultiplier - 0.2f) / 0.8f;
				mSliderShadowQuality.sliderValue = (int) PreferenceManager.instance.rtShadows / 2.0f;
				mSliderVSync.sliderValue = PreferenceManager.instance.vSync / 2.0f;
				mCheckboxParticlesEnvironment.isChecked = PreferenceManager.instance.particleEffects;
				mCheckboxPostEffectsAmbientOcclusion.isChecked = PreferenceManager.instance.SSAO;
				mCheckboxShowFPS.isChecked = PreferenceManager.instance.showFPSCounter;
		
		mSliderVolumeSoundtrack.sliderValue = PreferenceManager.instance.audioSoundtrackVolume;
		mSliderVolumeSoundEffects.sliderValue = PreferenceManager.instance.audioSfxVolume;
		mCheckboxMute.isChecked = PreferenceManager.instance.audioMute;
		
		mSliderTimeScale.sliderValue = PreferenceManager.instance.timescale / 2.0f;
		mCheckboxTutorials.isChecked = PreferenceManager.instance.tutorials;

		// The profile slider moves only on request. Dividing the profile ordinal by 4 maps 0 to 4
		// onto 0, 0.25, 0.5, 0.75 and 1, the inverse of FloorToInt(val * 4) in
		// OnSliderChangePreferencesGraphicsProfiles.
		if (updateProfileSlider)
		{
			mSliderProfiles.sliderValue = (byte) PreferenceManager.instance.graphicsProfile / 4.0f;
		}
	}
	
	/// <summary>
	/// Deactivates all four tab roots; LateUpdate then re-enables only mActiveSettings.
	/// </summary>
	private void HideAllSettings()
	{
		settingsAudio.SetActive(false);
		settingsControls.SetActive(false);
		settingsGameplay.SetActive(false);
		settingsGraphics.SetActive(false);
	}
	
	private void OnDestroy()
	{
		// The static event subscriptions are removed so those events no longer call into this
		// destroyed component.
		LocalizationManager.Localize	-= OnLocalize;
		UserInterfaceManager.WindowSizeChanged -= OnWindowSizeChanged;
		
		// The click sources are null if Initialize never ran. Unity's object-to-bool check also
		// treats a destroyed component as false, so each unsubscribe is skipped in both cases.
		if (mEventBubbleClose)
		{
			mEventBubbleClose.Clicked		-= OnClickedClose;
		}
		
		if (mEventBubbleTabAudio)
		{
			mEventBubbleTabAudio.Clicked	-= OnClickedTab;
		}
		
		if (mEventBubbleTabControls)
		{
			mEventBubbleTabControls.Clicked	-= OnClickedTab;
		}
		
		if (mEventBubbleTabGameplay)
		{
			mEventBubbleTabGameplay.Clicked	-= OnClickedTab;
		}
		
		if (mEventBubbleTabGraphics)
		{
			mEventBubbleTabGraphics.Clicked	-= OnClickedTab;
		}
	}

	public void OnSliderChangePreferencesGraphicsGeometryShadowQuality(float val)
	{
		// FloorToInt(val * 2) maps the slider back to a shadow mode: values below 0.5 give 0, 0.5
		// up to just below 1 give 1, and 1.0 gives 2.
		PreferenceManager.instance.rtShadows = (UnityEngine.LightShadows) Mathf.FloorToInt(val * 2);
		// Any manual graphics change moves the profile to Custom, so the profile no longer
		// describes the settings as a whole.
		PreferenceManager.instance.graphicsProfile = PreferenceManager.Profile.Custom;
		
		// While the dialog is hidden the value is only stored; Apply is not called.
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}
	
	public void OnSliderChangePreferencesGraphicsVSync(float val)
	{
		// Uses the same halving as the shadow slider: 0.5 gives a vSync count of 1 and 1.0 gives
		// 2.
		PreferenceManager.instance.vSync = Mathf.FloorToInt(val * 2);
		PreferenceManager.instance.graphicsProfile = PreferenceManager.Profile.Custom;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}
	
	public void OnSliderChangePreferencesGraphicsCullingDistance(float val)
	{
		// The inverse of Initialize: a slider value of 0 gives 0.2, 0.5 gives 0.6 and 1 gives 1.0,
		// so the multiplier never drops below 0.2.
		PreferenceManager.instance.cullingDistanceMultiplier = 0.2f + val * 0.8f;
		PreferenceManager.instance.graphicsProfile = PreferenceManager.Profile.Custom;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}
	
	public void OnSliderChangePreferencesGraphicsTerrainPixelError(float val)
	{
		// Stored as the raw 0..1 slider value, which is also what Initialize loads back.
		PreferenceManager.instance.terrainPixelErrorLOD = val;
		
		PreferenceManager.instance.graphicsProfile = PreferenceManager.Profile.Custom;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}
	
	public void OnSliderChangePreferencesGraphicsLightingQuality(float val)
	{
		// Slider values of 0, 0.5 and 1 give lighting ordinals 0, 1 and 2; 0.4 floors to 0.
		PreferenceManager.instance.lightingQuality = (LightingManager.LightingQuality) Mathf.FloorToInt(val * 2);
		PreferenceManager.instance.graphicsProfile = PreferenceManager.Profile.Custom;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}
	
	public void OnSliderChangePreferencesGraphicsProfiles(float val)
	{
		// Maps the slider to five profiles: 0, 0.25, 0.5, 0.75 and 1 give ordinals 0 to 4, and
		// 0.24 floors to 0. Unlike the other handlers, this one uses SetGraphicsProfile with true
		// and does not check isVisible.
		PreferenceManager.instance.SetGraphicsProfile((PreferenceManager.Profile) (byte) Mathf.FloorToInt(val * 4), true);
	}
	
	
	public void OnClickPreferencesGraphicsParticlesEnvironment(bool isChecked)
	{
		PreferenceManager.instance.particleEffects = isChecked;
		PreferenceManager.instance.graphicsProfile = PreferenceManager.Profile.Custom;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}

	public void OnClickPreferencesGraphicsAmbientOcclusion(bool isChecked)
	{
		// Unity's SystemInfo.graphicsMemorySize is in megabytes. Below 1024 the preference is
		// forced off whatever the checkbox shows, and the profile is left unchanged.
		if (SystemInfo.graphicsMemorySize < 1024)
		{
			PreferenceManager.instance.SSAO = false;
		}
		else
		{
			PreferenceManager.instance.SSAO = isChecked;
			PreferenceManager.instance.graphicsProfile = PreferenceManager.Profile.Custom;
		}
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}
	
	public void OnClickPreferencesGameplayTutorials(bool isChecked)
	{
		PreferenceManager.instance.tutorials = isChecked;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
		
		// Unchecking during a started game calls ToggleAll(true) on the construction options and
		// turns quest markers off; checking the box again does not undo either step.
		if (GameManager.isGameStarted)
		{
			if (!isChecked)
			{
				UserInterfaceManager.instance.constructionOptions.ToggleAll(true);
				QuestManager.instance.markersEnabled = false;
			}
		}
	}
	
	public void OnClickPreferencesGraphicsShowFPS(bool isChecked)
	{
		PreferenceManager.instance.showFPSCounter = isChecked;
		PreferenceManager.instance.graphicsProfile = PreferenceManager.Profile.Custom;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}
	
	public void OnSliderChangePreferencesGameplayTimescale(float val)
	{
		// Without an active debug mode the value is ignored, so the slider's position and the
		// stored timescale can differ until RefreshSettings resets the slider.
		if (DebugManager.debugMode == DebugManager.DebugMode.None)
		{
			return;
		}
		
		// Maps 0..1 to a timescale from just above 0 up to 2. A slider value of 0 gives 0.000001,
		// 0.5 gives 1.0000005 and 1 gives 2.0, so the result is never exactly zero.
		PreferenceManager.instance.timescale = 0.000001f + val * 1.999999f;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}
	
	public void OnSliderChangePreferencesGraphicsContrast(float val)
	{
		// Stored directly, in hundredths because of the 101 steps set in Initialize.
		PreferenceManager.instance.contrast = val;
		PreferenceManager.instance.graphicsProfile = PreferenceManager.Profile.Custom;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}
	
	public void OnSliderChangePreferencesGraphicsGamma(float val)
	{
		PreferenceManager.instance.gamma = val;
		PreferenceManager.instance.graphicsProfile = PreferenceManager.Profile.Custom;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}

	public void OnClickPreferencesAudioMute(bool isChecked)
	{
		PreferenceManager.instance.audioMute = isChecked;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}
	
	public void OnSliderChangePreferencesAudioSoundEffectsVolume(float val)
	{
		PreferenceManager.instance.audioSfxVolume = val;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}
	
	public void OnSliderChangePreferencesAudioSoundtrackVolume(float val)
	{
		// A zero soundtrack volume is raised to 0.01, so the stored value is never exactly 0; the
		// effects volume has no such floor.
		if (val == 0.0f)
		{
			val = 0.01f;
		}
		
		PreferenceManager.instance.audioSoundtrackVolume = val;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}

	public void OnSliderChangePreferencesControlsCameraMovementSpeed(float val)
	{
		// Stored as the raw slider value, which Initialize loads back unchanged.
		PreferenceManager.instance.controlsCameraMovementSpeed = val;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}
	
	public void OnSliderChangePreferencesControlsCameraRotationSpeed(float val)
	{
		PreferenceManager.instance.controlsCameraRotationSpeed = val;
		
		if (isVisible)
		{
			PreferenceManager.instance.Apply(true);
		}
	}
	
	public void OnSelectionChangeLanguage(string selectedItem)
	{
		// Only changes made while the popup is open are handled; a selection assigned in code
		// while the popup is closed does nothing here.
		if (!mPopupListLanguage.isOpen)
		{
			return;
		}
		
		// English is the default, so an item that matches none of the cases below loads English.
		LocalizationManager.Language language = LocalizationManager.Language.English;
		
		// The item is Base64-encoded and compared against fixed encoded names. Only three cases
		// pick a language (Deutsch, English or Russian); every other listed case returns without
		// loading anything.
		selectedItem = Helpers.EncodeToBase64 (selectedItem);

		switch (selectedItem)
		{
			case "QmFoYXNhIEluZG9uZXNpYQ==":
			return;

			case "Q3plY2g=":
			return;

			case "RGFuc2s=":
			return;

			case "RGV1dHNjaA==":
				language = LocalizationManager.Language.Deutsch;
			break;
			
			case "RW5nbGlzaA==":
				language = LocalizationManager.Language.English;
			break;
			
			case "Pz8/Pz8/Pw==":
				language = LocalizationManager.Language.Russian;
			break;
			
			case "RXNwYcOxb2w=":
			return;

			case "RnJhbsOnYWlz":
			return;

			case "SXRhbGlhbm8=":
			return;

			case "0LzQsNC60LXQtNC+0L3RgdC60Lgg0ZjQsNC30LjQug==":
			return;

			case "TmVkZXJsYW5kcw==":
			return;

			case "Tm9yc2s=":
			return;

			case "UG9sc2tp":
			return;

			case "UG9ydHVndcOqcw==":
			return;

			case "UG9ydHVndcOqcyBCcmFzaWxlaXJv":
			return;

			case "U3ZlbnNrYQ==":
			return;

			case "U3VvbWk=":
			return;

			case "VMO8cmvDp2U=":
			return;
		}
		
		// The load runs as a coroutine on this component, so Unity stops it if this GameObject is
		// deactivated or destroyed.
		StartCoroutine(LocalizationManager.instance.LoadLanguage(language));
	}
	
	public void OnSelectionChangeResolution(string selectedItem)
	{
		// As with the language list, only changes made while the popup is open are handled.
		if (!mPopupListResolutions.isOpen)
		{
			return;
		}
		
		// Splits an entry back into two numbers, so "1920 x 1080" gives 1920 and 1080; int.Parse
		// throws if an item is not in that format.
		string[] resolution = selectedItem.Split(new string[]{" x "}, System.StringSplitOptions.None);

		PreferenceManager.instance.screenResolutionWidth = int.Parse(resolution[0]);
		PreferenceManager.instance.screenResolutionHeight = int.Parse(resolution[1]);
		
		// Only the width and height are written before saving; Apply is not called here.
		PreferenceManager.instance.Save (true);
	}
}
