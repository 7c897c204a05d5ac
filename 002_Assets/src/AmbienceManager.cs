/*
 * Blends lighting, fog, water, sky and glow settings from nearby zones by their distance from the
 * camera, applies the result to the scene, and switches between day and night on a timer. Zones
 * registered through ZoneAdd are copied into plain data objects that a background thread reads.
 * Every pass, roughly every 50 ms, that thread weights each zone by its distance from
 * cameraPosition and rebuilds the Ambience* targets as normalized weighted sums. It then eases the
 * shared current values toward those targets. A main-thread coroutine copies the current values
 * each frame into the sun light, RenderSettings, camera, materials, post effects and other
 * managers, and hands the frame time back to the thread as its easing step. Initialize must run
 * before zones are added; Awake calls it once, and OnDestroy stops the thread and coroutines so it
 * can run again.
 */
using System.Threading;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Utils;
#pragma warning disable 618

/// <summary>
/// Meant to exist once per scene: Awake stores it in instance, and the static zone methods, the
/// worker thread and the time-of-day setter all go through that reference.
/// </summary>
public class AmbienceManager : MonoBehaviour
{
#region Variables // HEADER
	/// <summary>
	/// Two states only; Day is the first member and therefore the default value of
	/// mCurrentTimeOfDay, so a scene starts in daytime.
	/// </summary>
	public enum TimeOfDay
	{
		Day,
		Night
	};

	/// <summary>
	/// Guards Initialize so it runs once until OnDestroy clears it; the worker thread also reads it
	/// and naps 50 ms at a time while it is false.
	/// </summary>
	private static bool mIsInitialized = false;
	/// <summary>
	/// Handle to the worker thread; the worker keeps looping only while this still refers to
	/// itself, so setting it to null, as OnDestroy does, ends the loop.
	/// </summary>
	public static Thread           activeThread = null;
	/// <summary>
	/// Optional; when set, its shared material receives the water, reflection and specular colors
	/// each frame.
	/// </summary>
	public WaterBase water4base;
	public static AmbienceZoneThreadSafe[]                zonesThreadSafe      = null;
	public static int                                     zonesThreadSafeCount = 0;
	/// <summary>
	/// Holds whichever zone copy the worker thread is processing at the moment; it is overwritten
	/// on every loop step.
	/// </summary>
	public static AmbienceZoneThreadSafe                  ambienceZoneThreadSafe = null;
	/// <summary>
	/// Read by the worker thread without locking, as the point that zone distances are measured
	/// from.
	/// </summary>
	public static Vector3                                 cameraPosition = Vector3.zero;
	/// <summary>
	/// Copy of Time.deltaTime, written by AmbienceGameCycle each frame so the worker thread does
	/// not touch the Unity Time API; the worker uses it as the easing step for every current value.
	/// </summary>
	public static float                                   deltaTimeThreadSafe = 0;
	/// <summary>
	/// All-zero color set in Initialize; the worker resets every color target to it before summing
	/// weighted zone colors.
	/// </summary>
	public static Color                                   blackTransparent;
	/// <summary>
	/// One-shot switch: when true, the next worker pass snaps most current values straight to their
	/// targets instead of easing them, then sets it back to false.
	/// </summary>
	public static bool                                    isForceMode = false;
	/// <summary>
	/// Optional; when null, AmbienceGameCycle skips the color correction coefficients.
	/// </summary>
	public GFShaderPostProcessAntialiasingBrightnessGammeContrast brightnessContrastGamma = null;
	/// <summary>
	/// Optional, like the upper layer; each layer's shared material gets skyCloudTint as _TintColor
	/// every frame.
	/// </summary>
	public Renderer                                       skyCloudsLowerLayer= null;
	public Renderer                                       skyCloudsUpperLayer = null;
	/// <summary>
	/// Optional; receives skyLight and skyDark each frame.
	/// </summary>
	public SkySphere                                      skySphere = null;
	/// <summary>
	/// Optional; its Light gets color, intensity and shadow strength each frame.
	/// </summary>
	public GameObject                                     goSunlight = null;
	/// <summary>
	/// Replaced in Initialize by the camera's BloomAndLensFlares when a camera exists;
	/// glowEffectCutscene is written instead during cutscenes, but only while glowEffect is
	/// non-null.
	/// </summary>
	public BloomAndLensFlares                             glowEffect = null;
	public BloomAndLensFlares                             glowEffectCutscene = null;
	/// <summary>
	/// Written together with the water material, receiving waterReflectionClearColor as its clear
	/// color.
	/// </summary>
	public PlanarReflection                               planarReflection = null;

	/// <summary>
	/// Fog turns Unity fog on or off once, in Initialize.
	/// </summary>
	[HideInInspector]
	public bool                                         Fog = true;
	public float                                        ambienceCrossfadeDuration = 0.01f;  // seconds
	public float                                      nightDayCycleDuration = 15;
	/// <summary>
	/// Applied once in Initialize together with the default exponential density.
	/// </summary>
	public FogMode                                      fogModeSetting = FogMode.Linear;
	/// <summary>
	/// Set only through AmbienceChanged, which substitutes the default zone for null; DayNightCycle
	/// passes it back in on every cycle.
	/// </summary>
	public static AmbienceZone                          activeAmbienceZone = null;

	// Experimental Variables ^_^
	public float zoneInfluenceRadius = 500;             // How far away should the next zone start making an entire effect
#endregion

	public static AmbienceManager instance = null;

	/// <summary>
	/// Number of entries the worker treats as valid in mAmbienceZonesThreadSafe; ZoneAdd and
	/// ZoneRemove keep it in step with the list, and the worker loops up to it rather than to the
	/// list's Count.
	/// </summary>
	private static int                                mZoneCountThreadSafe = 0;
	/// <summary>
	/// Parallel to mAmbienceZonesThreadSafe: index i in one list and index i in the other belong to
	/// the same zone, which is what lets ZoneRemove delete both with one index. The worker uses
	/// only the copies.
	/// </summary>
	private static List<AmbienceZone>                 mAmbienceZones;
	private static List<AmbienceZoneThreadSafe>       mAmbienceZonesThreadSafe;
	/// <summary>
	/// Built in code by Initialize rather than from a scene object; it stands in for a null active
	/// zone and, through its copy, supplies every setting when no registered zone is close enough
	/// to carry weight.
	/// </summary>
	private static AmbienceZone                       mDefaultAmbienceZone = null;
	private static AmbienceZoneThreadSafe             mDefaultAmbienceZoneThreadSafe = null;

	/// <summary>
	/// The Default* fields are hidden from the Inspector but still serialized; Initialize copies
	/// them into the current values and RenderSettings once, so they decide only the starting look
	/// before the worker's easing takes over.
	/// </summary>
	[HideInInspector]
	public Color                      DefaultFogColorDay;
	[HideInInspector]
	public Color                      DefaultFogColorNight;
	[HideInInspector]
	public float                      DefaultFogReductionMultiplier;
	[HideInInspector]
	public float                      DefaultPortraitLightIntensity;
	[HideInInspector]
	public Color                      DefaultSunlightNight;
	[HideInInspector]
	public Color                      DefaultSunlightDay;
	[HideInInspector]
	public float                      DefaultSunlightIntensity;
	[HideInInspector]
	public float                      DefaultSunlightShadowStrength;
	[HideInInspector]
	public Color                      DefaultAmbientLightDay;
	[HideInInspector]
	public Color                      DefaultAmbientLightNight;
	[HideInInspector]
	public float                      DefaultColorCorrectionRed;
	[HideInInspector]
	public float                      DefaultColorCorrectionGreen;
	[HideInInspector]
	public float                      DefaultColorCorrectionBlue;
	[HideInInspector]
	public Color                      DefaultWaterDay;
	[HideInInspector]
	public Color                      DefaultWaterNight;
	[HideInInspector]
	public Color                      DefaultWaterReflection;
	[HideInInspector]
	public Color                      DefaultWaterReflectionClearColor;
	[HideInInspector]
	public Color                      DefaultWaterSpecularDay;
	[HideInInspector]
	public Color                      DefaultWaterSpecularNight;
	[HideInInspector]
	public float                      DefaultWaterIntensity;
	[HideInInspector]
	public float                      DefaultWaterBias;
	[HideInInspector]
	public float                      DefaultWaterFresnelIntensity;
	[HideInInspector]
	public float                      DefaultWaterFresnelPower;
	[HideInInspector]
	public float                      DefaultWaterWaveX;
	[HideInInspector]
	public float                      DefaultWaterWaveZ;
	[HideInInspector]
	public float                      DefaultWaterDepth;
	[HideInInspector]
	public float                      DefaultWaterDisplacement;
	[HideInInspector]
	public float                      DefaultWaterFoam;
	[HideInInspector]
	public float                      DefaultWaterEdgeFade;
	[HideInInspector]
	public float                      DefaultGlowThreshold;
	[HideInInspector]
	public float                      DefaultGlowIntensity;
	[HideInInspector]
	public float                      DefaultGlowAlphaMask;
	[HideInInspector]
	public Color                      DefaultSmokeParticlesDay;
	[HideInInspector]
	public Color                      DefaultSmokeParticlesNight;
	[HideInInspector]
	public float                      DefaultNightlightIntensityDay;
	[HideInInspector]
	public float                      DefaultNightlightIntensityNight;
	[HideInInspector]
	public float                      DefaultFogDistanceStart;   // Binned Value
	[HideInInspector]
	public float                      DefaultFogDistanceEnd;     // Binned Value
	[HideInInspector]
	public float                      DefaultFogDistanceEndAtAltitude;   // Binned Value
	[HideInInspector]
	public float                      DefaultFogExponentialDensity;      // Binned Value
	[HideInInspector]
	public Color                      DefaultSkyDayLight;
	[HideInInspector]
	public Color                      DefaultSkyDayDark;
	[HideInInspector]
	public Color                      DefaultSkyNightLight;
	[HideInInspector]
	public Color                      DefaultSkyNightDark;
	[HideInInspector]
	public Color                      DefaultSkyCloudDayTint;
	[HideInInspector]
	public Color                      DefaultSkyCloudNightTint;
	//Output Variables
	public static Color               AmbienceFogColorDay;
	/// <summary>
	/// The Ambience* statics are the blend targets: the worker zeroes them and rebuilds them as
	/// normalized weighted sums on every pass, then reads them as the destinations it eases the
	/// current values toward.
	/// </summary>
	public static Color               AmbienceFogColorNight;
	public static float               AmbienceFogReductionMultiplier;
	public static float               AmbienceColorCorrectionRed;
	public static float               AmbienceColorCorrectionGreen;
	public static float               AmbienceColorCorrectionBlue;

	public static float               AmbiencePortraitLightIntensity;
	public static Color               AmbienceSunlight;
	public static float               AmbienceSunlightIntensity;
	public static float               AmbienceSunlightShadowStrength;
	public static Color               AmbienceAmbientLight;

	public static Color               AmbienceWaterDay;
	public static Color               AmbienceWaterNight;
	public static Color               AmbienceWaterReflection;
	public static Color               AmbienceWaterReflectionClearColor;
	public static Color               AmbienceWaterSpecularDay;
	public static Color               AmbienceWaterSpecularNight;
	public static float               AmbienceWaterIntensity;
	public static float               AmbienceWaterBias;
	public static float               AmbienceWaterFresnelIntensity;
	public static float               AmbienceWaterFresnelPower;
	public static float               AmbienceWaterWaveX;
	public static float               AmbienceWaterWaveZ;
	public static float               AmbienceWaterDepth;
	public static float               AmbienceWaterDisplacement;
	public static float               AmbienceWaterFoam;
	public static float               AmbienceWaterEdgeFade;

	public static float               AmbienceGlowThreshold;
	public static float               AmbienceGlowIntensity;
	public static float               AmbienceGlowAlphaMask;

	public static Color               AmbienceSmokeParticlesDay;
	public static Color               AmbienceSmokeParticlesNight;
	public static float               AmbienceNightlightIntensityDay;
	public static float               AmbienceNightlightIntensityNight;
	public static float               AmbienceFogDistanceStart;
	public static float               AmbienceFogDistanceEnd;
	public static float               AmbienceFogDistanceEndAtAltitude;
	public static float               AmbienceFogExponentialDensity;

	public static Color               AmbienceSkyLight;
	public static Color               AmbienceSkyDark;
	public static Color               AmbienceSkyCloudTint;

	//Current Ambience Variables
	public static bool                isNighttime {             // This bool should be used and visible everywhere to determine day/night
		// Derived from mCurrentTimeOfDay on each read; the worker checks it per zone to choose
		// between day and night fields.
		get
		{
			return mCurrentTimeOfDay == TimeOfDay.Night ? true : false;
		}
	}

	/// <summary>
	/// DayNightCycle writes this field directly rather than through currentTimeOfDay, so its own
	/// flips do not restart it.
	/// </summary>
	static TimeOfDay mCurrentTimeOfDay;

	public static TimeOfDay currentTimeOfDay {
		get
		{
			return mCurrentTimeOfDay;
		}
		// Setting the time of day restarts DayNightCycle, which at once reapplies the active zone
		// and sets torches for the new value, then begins a fresh 180-second wait. Requires
		// instance to be set. StopCoroutine with a string only stops coroutines started by that
		// name, which is why the cycle is always started by name.
		set
		{
			mCurrentTimeOfDay = value;
			instance.StopCoroutine("DayNightCycle");
			instance.StartCoroutine("DayNightCycle");
		}
	}

	public static float               fogAltitudeModifier;
	/// <summary>
	/// Current values: the worker eases each toward its Ambience* target, and AmbienceGameCycle
	/// applies them on the main thread.
	/// </summary>
	public static float               fogDistanceStart;   // Binned Value
	public static float               fogDistanceEnd;     // Binned Value
	/// <summary>
	/// Recomputed from fogDistanceEnd on every worker pass; an end of 700 gives 490000.
	/// </summary>
	public static float               fogDistanceEndSqr;  // Binned Value
	public static float               fogDistanceEndAtAltitude;   // Binned Value
	public static float               fogExponentialDensity;      // Binned Value

	public static Color               fogColor;
	public static float               fogReductionMultiplier;
	public static float               colorCorrectionRed;
	public static float               colorCorrectionGreen;
	public static float               colorCorrectionBlue;
	public static float               portraitLightIntensity;
	public static Color               sunlight;
	public static float               sunlightIntensity;
	public static float               sunlightShadowStrength;
	public static Color               ambientLight;

	public static Color               water;
	public static Color               waterReflection;
	public static Color               waterReflectionClearColor;
	public static Color               waterSpecular;
	public static float               waterIntensity;
	public static float               waterBias;
	public static float               waterFresnelIntensity;
	public static float               waterFresnelPower;
	public static float               waterWaveX;
	public static float               waterWaveZ;
	public static float               waterDepth;
	public static float               waterDisplacement;
	public static float               waterFoam;
	public static float               waterEdgeFade;
	public static float               glowThreshold;
	public static float               glowIntensity;
	public static float               glowAlphaMask;

	public static Color               smokeParticles;
	public static float               nightlightIntensity;

	public static Color               skyLight;
	public static Color               skyDark;
	public static Color               skyCloudTint;

	private AmbienceZone zone = null;
	/// <summary>
	/// Scratch reference reused by CreateThreadSafeZone; each call stores a new object here and
	/// returns it, so this field always refers to the last zone copied.
	/// </summary>
	private static AmbienceZoneThreadSafe mZoneTS = null;

	private Vector4 v4;

	/// <summary>
	/// Eased toward 1.5 at night and 0 by day by the worker, then written to every registered
	/// window material's _Emission each frame.
	/// </summary>
	private static float nightWindowsEmission;

	/// <summary>
	/// Filled by RegisterNightWindow and read each frame by AmbienceGameCycle; Initialize replaces
	/// it with a new empty list.
	/// </summary>
	private static List<Material> mNightWindowsMaterialInstances;
#region MonoBehaviour functions
	/// <summary>
	/// Sets the singleton before initializing so static paths reached during Initialize find
	/// instance; useGUILayout = false turns off the OnGUI layout pass for this component.
	/// </summary>
	private void Awake()
	{
		useGUILayout = false;

		instance = this;
		instance.Initialize();
	}

	// Use this for initialization
	public void Initialize ()
	{
		if (mIsInitialized)
		{
			return;
		}
		mIsInitialized = true;

		// Fresh lists on each initialization, so zones registered before an OnDestroy are not
		// carried over and must be added again with ZoneAdd.
		mAmbienceZones = new List<AmbienceZone>();
		mAmbienceZonesThreadSafe = new List<AmbienceZoneThreadSafe>();
		mZoneCountThreadSafe = 0;
		mNightWindowsMaterialInstances = new List<Material>();

		// Current values start from the Inspector defaults, so the first frames show these and
		// then ease toward the blended zone targets.
		fogColor                                = DefaultFogColorDay;
		fogExponentialDensity                   = DefaultFogExponentialDensity;
		fogReductionMultiplier                  = DefaultFogReductionMultiplier;
		portraitLightIntensity                  = DefaultPortraitLightIntensity;
		sunlight                                = DefaultSunlightDay;
		sunlightIntensity                       = DefaultSunlightIntensity;
		sunlightShadowStrength 					= DefaultSunlightShadowStrength;
		ambientLight                            = DefaultAmbientLightDay;
		water                                   = DefaultWaterDay;
		waterReflection                         = DefaultWaterReflection;
		waterReflectionClearColor               = DefaultWaterReflectionClearColor;
		waterSpecular                           = DefaultWaterSpecularDay;
		waterIntensity                          = DefaultWaterIntensity;
		waterBias                               = DefaultWaterBias;
		waterFresnelIntensity                   = DefaultWaterFresnelIntensity;
		waterFresnelPower                       = DefaultWaterFresnelPower;
		waterWaveX                              = DefaultWaterWaveX;
		waterWaveZ                              = DefaultWaterWaveZ;
		waterDepth                              = DefaultWaterDepth;
		waterDisplacement                       = DefaultWaterDisplacement;
		waterFoam                               = DefaultWaterFoam;
		waterEdgeFade                           = DefaultWaterEdgeFade;
		glowThreshold                           = DefaultGlowThreshold;
		glowIntensity                           = DefaultGlowIntensity;
		glowAlphaMask                           = DefaultGlowAlphaMask;
		smokeParticles                          = DefaultSmokeParticlesDay;
		nightlightIntensity                     = DefaultNightlightIntensityDay;
		colorCorrectionRed                      = DefaultColorCorrectionRed;
		colorCorrectionGreen                    = DefaultColorCorrectionGreen;
		colorCorrectionBlue                     = DefaultColorCorrectionBlue;
		skyLight                                = DefaultSkyDayLight;
		skyDark                                 = DefaultSkyDayDark;
		skyCloudTint                            = DefaultSkyCloudDayTint;

		// The default zone is configured entirely in code; FogDistanceEnd is set twice below, and
		// the later 1400 is the value CreateThreadSafeZone copies.
		mDefaultAmbienceZone = new AmbienceZone();
		// Set some default values for the default zone
		mDefaultAmbienceZone.PortraitLightIntensityDay = 0.9f;
		mDefaultAmbienceZone.PortraitLightIntensityNight = 1.2f;
		mDefaultAmbienceZone.SunlightIntensity = 4.777603f;
		mDefaultAmbienceZone.SunlightShadowStrength = 1.0f;
		mDefaultAmbienceZone.AmbientLightDay = Helpers.GetColorFromRGBA(125, 138, 160, 255);
		mDefaultAmbienceZone.AmbientLightNight = Helpers.GetColorFromRGBA(19, 23, 108, 255);
		mDefaultAmbienceZone.WaterReflectionClearColor = Helpers.GetColorFromRGBA(255, 255, 255, 255);
		mDefaultAmbienceZone.WaterSpecularDay = Helpers.GetColorFromRGBA(14, 21, 20, 221);
		mDefaultAmbienceZone.WaterSpecularNight = Helpers.GetColorFromRGBA(18, 19, 23, 221);
		mDefaultAmbienceZone.WaterIntensity = 0.8f;
		mDefaultAmbienceZone.WaterDisplacement = 0.0372f;
		mDefaultAmbienceZone.WaterFresnelIntensity = 0.778f;
		mDefaultAmbienceZone.WaterFresnelPower = 3.25f;
		mDefaultAmbienceZone.WaterBias = 0.139587f;
		mDefaultAmbienceZone.WaterWaveX = 0.4f;
		mDefaultAmbienceZone.WaterWaveZ = 0.4f;
		mDefaultAmbienceZone.WaterDepth = 0.074f;
		mDefaultAmbienceZone.WaterFoam = 0.09f;
		mDefaultAmbienceZone.WaterEdgeFade = 0.0764f;
		mDefaultAmbienceZone.GlowThreshold = 1.0f;
		mDefaultAmbienceZone.GlowIntensity = 1.04f;
		mDefaultAmbienceZone.GlowAlphaMask = 0.67f;
		mDefaultAmbienceZone.SmokeParticlesDay = new Color(150/255.0f, 150/255.0f, 150/255.0f, 96/255.0f);
		mDefaultAmbienceZone.SmokeParticlesNight = new Color(71/255.0f, 69/255.0f, 84/255.0f, 53/255.0f);
		mDefaultAmbienceZone.NightlightIntensityDay = 0.0f;
		mDefaultAmbienceZone.NightlightIntensityNight = 0.9f;
		mDefaultAmbienceZone.FogDistanceStart = 300.0f;
		mDefaultAmbienceZone.FogDistanceEnd = 700.0f;
		mDefaultAmbienceZone.FogDistanceEndAtAltitude = 900.0f;
		mDefaultAmbienceZone.FogExponentialDensity = 0.0015f;
		mDefaultAmbienceZone.FogReductionMultiplier = 1.5f;
		mDefaultAmbienceZone.ColorCorrectionRed = 0.5f;
		mDefaultAmbienceZone.ColorCorrectionGreen = 0.5f;
		mDefaultAmbienceZone.ColorCorrectionBlue = 0.5f;
		mDefaultAmbienceZone.SkyDayLight = Helpers.GetColorFromRGBA(120, 174, 217, 255);
		mDefaultAmbienceZone.SkyDayDark = Helpers.GetColorFromRGBA(24, 102, 166, 255);
		mDefaultAmbienceZone.SkyNightLight = Helpers.GetColorFromRGBA(120, 174, 217, 255);
		mDefaultAmbienceZone.SkyNightDark = Helpers.GetColorFromRGBA(24, 102, 166, 255);
		mDefaultAmbienceZone.SkyCloudDayTint = Helpers.GetColorFromRGBA(255, 255, 255, 180);
		mDefaultAmbienceZone.SkyCloudNightTint = Helpers.GetColorFromRGBA(255, 255, 255, 120);
		mDefaultAmbienceZone.WaterDay =          Helpers.GetColorFromRGBA(9,17,13,175);
		mDefaultAmbienceZone.WaterNight =        Helpers.GetColorFromRGBA(18,26,36,96);
		mDefaultAmbienceZone.WaterReflection =   Helpers.GetColorFromRGBA(44,59,65,96);
		// Phew~
		mDefaultAmbienceZone.FogColorDay = Helpers.GetColorFromRGBA(123, 127, 152, 140);
		mDefaultAmbienceZone.FogColorNight = Helpers.GetColorFromRGBA(9, 9, 25, 140);
		mDefaultAmbienceZone.SunlightDay = Helpers.GetColorFromRGBA(48, 42, 31, 255);
		mDefaultAmbienceZone.SunlightNight = Helpers.GetColorFromRGBA(10, 19, 48, 255);
		mDefaultAmbienceZone.FogDistanceEnd = 1400.0f;
		// Copied only after every field is set, because the copy is a snapshot: later changes to
		// mDefaultAmbienceZone do not reach the worker.
		mDefaultAmbienceZoneThreadSafe = CreateThreadSafeZone(mDefaultAmbienceZone);

		// Get rid of some old baggage ^_^
		if (CameraManager.cam != null)
		{
			// Also takes the bloom component from the active camera, replacing any value set in
			// the Inspector; glowEffect keeps its assigned value when there is no camera.
			CameraManager.cam.backgroundColor = DefaultFogColorDay;
			glowEffect = CameraManager.cam.GetComponent<BloomAndLensFlares>();
		}
		// Seeds Unity's render settings from the defaults. From the first AmbienceGameCycle frame
		// on, ambient light, fog color and fog distances are overwritten every frame, while fog
		// on/off, mode, density and halo strength keep what is set here.
		RenderSettings.fog                      = Fog;
		RenderSettings.fogMode                  = fogModeSetting;
		RenderSettings.fogColor                 = DefaultFogColorDay;
		RenderSettings.fogEndDistance           = DefaultFogDistanceEnd;
		RenderSettings.fogStartDistance         = DefaultFogDistanceStart;
		RenderSettings.fogDensity               = DefaultFogExponentialDensity;
		RenderSettings.ambientLight             = DefaultAmbientLightDay;
		// Halo strength scales inversely with screen width: at 2200 pixels wide it is 0.1424419,
		// and at 1100 it doubles to about 0.2849.
		RenderSettings.haloStrength 			= 0.1424419f / (Screen.width / 2200f);
		blackTransparent                        = new Color(0,0,0,0);

		AmbienceChanged(mDefaultAmbienceZone);

		// Started after all the shared state above exists, since the worker reads
		// mAmbienceZonesThreadSafe, the default copy and blackTransparent on its first pass.
		activeThread = new Thread(CalculateZoneDistancesThreaded);
		activeThread.Start();

		// AmbienceGameCycle is started by reference, and DayNightCycle by name so that the
		// currentTimeOfDay setter can stop it by name.
		StartCoroutine(AmbienceGameCycle());
		StartCoroutine("DayNightCycle");
		mIsInitialized = true;
	}
#endregion

	/// <summary>
	/// Registers a zone for blending. It does nothing without an instance, initializes on first
	/// use, and ignores a zone whose GameObject instance ID is already registered. The zone's
	/// settings and position are copied now, so later edits to the zone are not seen until it is
	/// removed and added again.
	/// </summary>
	public static void ZoneAdd(AmbienceZone ambienceZone)
	{
		if (!instance)
		{
			return;
		}
		if (!mIsInitialized)
		{
			instance.Initialize();
		}
		if (!ZoneContains(ambienceZone))
		{
			mAmbienceZones.Add(ambienceZone);
			// The copy list is locked because the worker iterates it under the same lock. The
			// count is raised only after the add, so during an add the worker does not see a count
			// larger than the list.
			lock (mAmbienceZonesThreadSafe)
			{
				mAmbienceZonesThreadSafe.Add(CreateThreadSafeZone(ambienceZone));
			}
			mZoneCountThreadSafe++;
		}
	}

	/// <summary>
	/// Finds the zone by GameObject instance ID and removes the same index from both lists, which
	/// relies on them being parallel. Only the first match is removed, and an unregistered zone is
	/// ignored. Returns early if Initialize has not created the lists.
	/// </summary>
	public static void ZoneRemove(AmbienceZone ambienceZone)
	{
		if (mAmbienceZones == null)
		{
			return;
		}
		int count = mAmbienceZones.Count;
		int instanceID = ambienceZone.cachedGameObject.GetInstanceID();
		for (int i = 0; i < count; i++)
		{
			if (mAmbienceZones[i].cachedGameObject.GetInstanceID() == instanceID)
			{
				mAmbienceZones[i] = null;
				mAmbienceZones.RemoveAt(i);
				// The copy is removed and the count lowered inside the same lock, so the worker's
				// loop does not see a count larger than the list.
				lock (mAmbienceZonesThreadSafe)
				{
					mAmbienceZonesThreadSafe[i] = null;
					mAmbienceZonesThreadSafe.RemoveAt(i);
					mZoneCountThreadSafe--;
				}
				return;
			}
		}
	}

	/// <summary>
	/// Linear search by GameObject instance ID, so two zones sharing one cachedGameObject count as
	/// the same zone. Assumes Initialize has created the list.
	/// </summary>
	public static bool ZoneContains(AmbienceZone ambienceZone)
	{
		int count = mAmbienceZones.Count;
		int instanceID = ambienceZone.cachedGameObject.GetInstanceID();
		for (int i = 0; i < count; i++)
		{
			if (mAmbienceZones[i].cachedGameObject.GetInstanceID() == instanceID)
			{
				return true;
			}
		}
		return false;
	}

#region Util Cycles
	/// <summary>
	/// Runs while SceneManager.isRunning. Each pass reapplies the active zone, switches torches to
	/// match isNighttime, and waits 180 seconds of scaled game time. It then waits for any cutscene
	/// to end before flipping the time of day. The visuals follow the flip only through the
	/// worker's easing.
	/// </summary>
	public IEnumerator DayNightCycle()
	{
		while (SceneManager.isRunning)
		{
			AmbienceChanged(activeAmbienceZone);
			if (GameManager.instance)
			{
				GameManager.instance.ToggleTorches(isNighttime);
			}

			yield return new WaitForSeconds(180f);

			// If we set night/day in the middle of a cutscene, we should wait until it's over.
			while (MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE)
			{
				yield return null;
			}

			// Torches are updated at the top of the next loop pass, in the same frame as this
			// flip.
			mCurrentTimeOfDay = (mCurrentTimeOfDay == TimeOfDay.Day ? TimeOfDay.Night : TimeOfDay.Day);
		}
	}

	/// <summary>
	/// Worker-thread loop that turns zone positions into weights, weights into blend targets, and
	/// targets into eased current values, then sleeps. It exits when the scene stops running or
	/// when activeThread no longer refers to this thread. Apart from instance.zoneInfluenceRadius,
	/// it reads only the plain-data copies and static fields.
	/// </summary>
	public static void CalculateZoneDistancesThreaded()
	{
		float v = 0.0f;
		float zoneWeightTotal = 0.0f;
		int count = 0;
		Debug.Log("Starting threaded AmbienceManager...");
		while (SceneManager.isRunning && activeThread == Thread.CurrentThread)
		{
			if (mIsInitialized == false)
			{
				Thread.Sleep(50);
				continue;
			}
			zoneWeightTotal = 0.0f;
			// Both the weighting loop and the summing loop run under the lock, so ZoneAdd and
			// ZoneRemove wait until a whole pass of targets is built.
			lock (mAmbienceZonesThreadSafe)
			{
			for (count = 0; count < mZoneCountThreadSafe; count++)
			{
				ambienceZoneThreadSafe = mAmbienceZonesThreadSafe[count];
				// Distance is measured to the zone's edge rather than its center. It is floored at
				// 0.01, so a camera inside the zone gets a large but finite weight instead of a
				// division by zero or a negative weight.
				ambienceZoneThreadSafe.distanceFromPlayer = Vector3.Distance(cameraPosition, ambienceZoneThreadSafe.position);
				ambienceZoneThreadSafe.distanceFromPlayer -= ambienceZoneThreadSafe.ambientRadius;
				ambienceZoneThreadSafe.distanceFromPlayer = Mathf.Clamp(ambienceZoneThreadSafe.distanceFromPlayer, 0.01f, ambienceZoneThreadSafe.distanceFromPlayer);
				// Zones closer than twice zoneInfluenceRadius get weight zoneInfluenceRadius /
				// distance. With a radius of 500, an edge distance of 250 gives 2 and 500 gives 1,
				// while 1000 or more gives 0. Inside the zone the weight is 500 / 0.01 = 50000,
				// which swamps every other zone.
				if (ambienceZoneThreadSafe.distanceFromPlayer < instance.zoneInfluenceRadius*2 ) // Influence radius * 2 because we're using half values from each zone
				{
					ambienceZoneThreadSafe.influenceBlendWeight = instance.zoneInfluenceRadius/ambienceZoneThreadSafe.distanceFromPlayer;
					zoneWeightTotal += ambienceZoneThreadSafe.influenceBlendWeight;
				}
				else
				{
					ambienceZoneThreadSafe.influenceBlendWeight = 0.0f;
				}
			}
			// The default zone takes over where no zone has influence
			mDefaultAmbienceZoneThreadSafe.influenceBlendWeight = (zoneWeightTotal > 0.0f) ? 0.0f : 1.0f;
			// When no zone is in range, the default copy's weight of 1 makes the total 1, so the
			// default contributes exactly its own values. When any zone is in range, the default
			// weighs 0 and is skipped.
			zoneWeightTotal += mDefaultAmbienceZoneThreadSafe.influenceBlendWeight;
			// Reset Ambience
			AmbienceFogColorDay = blackTransparent;
			// Targets start from zero because BlendFloat and BlendColours add onto their first
			// argument; without this reset, each pass would add onto the previous pass's totals.
			AmbienceFogColorNight = blackTransparent;
			AmbienceColorCorrectionRed = 0;
			AmbienceColorCorrectionGreen = 0;
			AmbienceColorCorrectionBlue = 0;
			AmbienceSunlight = blackTransparent;
			AmbienceAmbientLight = blackTransparent;
			AmbienceWaterDay = blackTransparent;
			AmbienceWaterNight = blackTransparent;
			AmbienceWaterReflection = blackTransparent;
			AmbienceWaterReflectionClearColor = blackTransparent;
			AmbienceWaterSpecularDay = blackTransparent;
			AmbienceWaterSpecularNight = blackTransparent;
			AmbienceFogDistanceStart = 0.0f;
			AmbienceFogDistanceEnd = 0.0f;
			AmbienceFogDistanceEndAtAltitude = 0.0f;
			AmbienceFogExponentialDensity = 0.0f;
			AmbienceFogReductionMultiplier = 0.0f;
			AmbiencePortraitLightIntensity = 0.0f;
			AmbienceSunlightIntensity = 0.0f;
			AmbienceSunlightShadowStrength = 0.0f;
			AmbienceWaterIntensity = 0.0f;
			AmbienceWaterDisplacement = 0.0f;
			AmbienceWaterBias = 0.0f;
			AmbienceWaterFresnelIntensity = 0.0f;
			AmbienceWaterFresnelPower = 0.0f;
			AmbienceWaterWaveX = 0.0f;
			AmbienceWaterWaveZ = 0.0f;
			AmbienceWaterDepth = 0.0f;
			AmbienceWaterFoam = 0.0f;
			AmbienceWaterEdgeFade = 0.0f;
			AmbienceGlowThreshold = 0.0f;
			AmbienceGlowIntensity = 0.0f;
			AmbienceGlowAlphaMask = 0.0f;
			AmbienceNightlightIntensityDay = 0.0f;
			AmbienceNightlightIntensityNight = 0.0f;
			AmbienceSkyLight = blackTransparent;
			AmbienceSkyDark = blackTransparent;
			AmbienceSkyCloudTint = blackTransparent;
			// Start Calculating Influence
			for (count = 0; count <= mZoneCountThreadSafe; count++)
			{
				// The loop runs one step past the zone count. That extra step is the default copy,
				// so it is summed with the same code as the registered zones.
				ambienceZoneThreadSafe = (count < mZoneCountThreadSafe) ? mAmbienceZonesThreadSafe[count] : mDefaultAmbienceZoneThreadSafe;
				if(ambienceZoneThreadSafe.influenceBlendWeight > 0) // only calculate influences based on if they may be influential
				{
					// Normalizing makes the weights sum to 1, so the sums below are weighted
					// averages. Weights 2 and 0.5 give a total of 2.5 and shares of 0.8 and 0.2,
					// so fog starts of 300 and 700 blend to 0.8 × 300 + 0.2 × 700 = 380.
					ambienceZoneThreadSafe.influenceBlendWeight = ambienceZoneThreadSafe.influenceBlendWeight / zoneWeightTotal;
					v = ambienceZoneThreadSafe.influenceBlendWeight;
					AmbienceFogDistanceStart = BlendFloat(AmbienceFogDistanceStart, ambienceZoneThreadSafe.fogDistanceStart, v);
					AmbienceFogDistanceEnd = BlendFloat(AmbienceFogDistanceEnd, ambienceZoneThreadSafe.fogDistanceEnd, v);
					AmbienceFogDistanceEndAtAltitude = BlendFloat(AmbienceFogDistanceEndAtAltitude, ambienceZoneThreadSafe.fogDistanceEndAtAltitude, v);
					AmbienceFogColorDay = BlendColours(AmbienceFogColorDay, ambienceZoneThreadSafe.fogColorDay, v);
					AmbienceFogColorNight = BlendColours(AmbienceFogColorNight, ambienceZoneThreadSafe.fogColorNight, v);
					AmbienceFogExponentialDensity = BlendFloat(AmbienceFogExponentialDensity, ambienceZoneThreadSafe.fogExponentialDensity, v);
					AmbienceFogReductionMultiplier = BlendFloat(AmbienceFogReductionMultiplier, ambienceZoneThreadSafe.fogReductionMultiplier, v);
					AmbienceColorCorrectionRed = BlendFloat(AmbienceColorCorrectionRed, ambienceZoneThreadSafe.colorCorrectionRed, v);
					AmbienceColorCorrectionGreen = BlendFloat(AmbienceColorCorrectionGreen, ambienceZoneThreadSafe.colorCorrectionGreen, v);
					AmbienceColorCorrectionBlue = BlendFloat(AmbienceColorCorrectionBlue, ambienceZoneThreadSafe.colorCorrectionBlue, v);

					// Day or night fields are chosen here per zone using isNighttime. Fog color,
					// water color and water specular keep both variants in the targets and are
					// chosen later, during easing.
					AmbiencePortraitLightIntensity = BlendFloat(AmbiencePortraitLightIntensity, isNighttime ? ambienceZoneThreadSafe.portraitLightIntensityNight : ambienceZoneThreadSafe.portraitLightIntensityDay, v);
					if (isNighttime) {
						AmbienceSunlight = BlendColours (AmbienceSunlight, ambienceZoneThreadSafe.sunlightNight, v);
					} else {
						AmbienceSunlight = BlendColours (AmbienceSunlight, ambienceZoneThreadSafe.sunlightDay, v);
					}
					if (isNighttime) {
						AmbienceSunlightIntensity = BlendFloat (AmbienceSunlightIntensity, ambienceZoneThreadSafe.sunlightIntensityNight, v);
					} else {
						AmbienceSunlightIntensity = BlendFloat (AmbienceSunlightIntensity, ambienceZoneThreadSafe.sunlightIntensityDay, v);
					}
					AmbienceSunlightShadowStrength = BlendFloat(AmbienceSunlightShadowStrength, ambienceZoneThreadSafe.sunlightShadowStrength, v);
					if (isNighttime) {
						AmbienceAmbientLight = BlendColours (AmbienceAmbientLight, ambienceZoneThreadSafe.ambientLightNight, v);
					} else {
						AmbienceAmbientLight = BlendColours (AmbienceAmbientLight, ambienceZoneThreadSafe.ambientLightDay, v);
					}
					AmbienceWaterDay = BlendColours(AmbienceWaterDay, ambienceZoneThreadSafe.waterDay, v);
					AmbienceWaterNight = BlendColours(AmbienceWaterNight, ambienceZoneThreadSafe.waterNight, v);
					AmbienceWaterReflection = BlendColours(AmbienceWaterReflection, ambienceZoneThreadSafe.waterReflection, v);
					AmbienceWaterReflectionClearColor = BlendColours(AmbienceWaterReflectionClearColor, ambienceZoneThreadSafe.waterReflectionClearColor, v);
					AmbienceWaterSpecularDay = BlendColours(AmbienceWaterSpecularDay, ambienceZoneThreadSafe.waterSpecularDay, v);
					AmbienceWaterSpecularNight = BlendColours(AmbienceWaterSpecularNight, ambienceZoneThreadSafe.waterSpecularNight, v);
					AmbienceGlowThreshold = BlendFloat(AmbienceGlowThreshold, ambienceZoneThreadSafe.glowThreshold, v);
					AmbienceGlowIntensity = BlendFloat(AmbienceGlowIntensity, ambienceZoneThreadSafe.glowIntensity, v);
					AmbienceGlowAlphaMask = BlendFloat(AmbienceGlowAlphaMask, ambienceZoneThreadSafe.glowAlphaMask, v);

					// Both nightlight variants are summed; the one matching isNighttime is picked
					// when the current value is set below.
					AmbienceNightlightIntensityNight = BlendFloat(AmbienceNightlightIntensityNight, ambienceZoneThreadSafe.nightlightIntensityNight, v);
					AmbienceNightlightIntensityDay = BlendFloat(AmbienceNightlightIntensityDay, ambienceZoneThreadSafe.nightlightIntensityDay, v);

					if (isNighttime) {
						AmbienceSkyLight = BlendColours (AmbienceSkyLight, ambienceZoneThreadSafe.skyNightLight, v);
						AmbienceSkyDark = BlendColours (AmbienceSkyDark, ambienceZoneThreadSafe.skyNightDark, v);
						AmbienceSkyCloudTint = BlendColours (AmbienceSkyCloudTint, ambienceZoneThreadSafe.skyCloudNightTint, v);
					} else {
						AmbienceSkyLight = BlendColours (AmbienceSkyLight, ambienceZoneThreadSafe.skyDayLight, v);
						AmbienceSkyDark = BlendColours (AmbienceSkyDark, ambienceZoneThreadSafe.skyDayDark, v);
						AmbienceSkyCloudTint = BlendColours (AmbienceSkyCloudTint, ambienceZoneThreadSafe.skyCloudDayTint, v);
					}
				}
			}
			}
			// Normal path: each current value moves toward its target by a fraction taken from the
			// last frame time. With deltaTimeThreadSafe = 0.016, a Color.Lerp with t = 0.016
			// closes 1.6% of the gap per pass. Lerp clamps t to 1, so a very long frame snaps
			// straight to the target.
			if (isForceMode == false) {
				smokeParticles = isNighttime ? AmbienceSmokeParticlesNight : AmbienceSmokeParticlesDay;
				nightlightIntensity = isNighttime ? AmbienceNightlightIntensityNight : AmbienceNightlightIntensityDay;
				portraitLightIntensity = Mathf.Lerp (portraitLightIntensity, AmbiencePortraitLightIntensity, deltaTimeThreadSafe * 2f);
				sunlight = Color.Lerp (sunlight, AmbienceSunlight, deltaTimeThreadSafe);
				sunlightIntensity = Mathf.Lerp (sunlightIntensity, AmbienceSunlightIntensity, deltaTimeThreadSafe);
				sunlightShadowStrength = Mathf.Lerp (sunlightShadowStrength, AmbienceSunlightShadowStrength, deltaTimeThreadSafe);

				ambientLight = Color.Lerp (ambientLight, AmbienceAmbientLight, deltaTimeThreadSafe * 2f);
				fogColor = Color.Lerp (fogColor, (isNighttime ? AmbienceFogColorNight : AmbienceFogColorDay), deltaTimeThreadSafe);

				// Mathf.SmoothStep eases t before interpolating. With a 0.016 frame, fog distances
				// use t = 0.032, which after easing moves only about 0.3% of the gap per pass,
				// while color correction at t = 0.32 moves about 24%.
				fogDistanceStart = Mathf.SmoothStep (fogDistanceStart, AmbienceFogDistanceStart, deltaTimeThreadSafe * 2f);
				fogDistanceEnd = Mathf.SmoothStep (fogDistanceEnd, AmbienceFogDistanceEnd, deltaTimeThreadSafe * 2f);
				// fogDistanceEndAtAltitude is copied straight through without easing, in both
				// branches.
				fogDistanceEndAtAltitude = AmbienceFogDistanceEndAtAltitude;
				fogExponentialDensity = Mathf.SmoothStep (fogExponentialDensity, AmbienceFogExponentialDensity, deltaTimeThreadSafe * 10f);
				fogReductionMultiplier = Mathf.SmoothStep (fogReductionMultiplier, AmbienceFogReductionMultiplier, deltaTimeThreadSafe * 10.0f);
				colorCorrectionRed = Mathf.SmoothStep(colorCorrectionRed, AmbienceColorCorrectionRed, deltaTimeThreadSafe * 20.0f);
				colorCorrectionGreen = Mathf.SmoothStep(colorCorrectionGreen, AmbienceColorCorrectionGreen, deltaTimeThreadSafe * 20.0f);
				colorCorrectionBlue = Mathf.SmoothStep(colorCorrectionBlue, AmbienceColorCorrectionBlue, deltaTimeThreadSafe * 20.0f);
				fogDistanceEndSqr = fogDistanceEnd * fogDistanceEnd;

				water = Color.Lerp (water, (isNighttime ? AmbienceWaterNight : AmbienceWaterDay), deltaTimeThreadSafe);
				waterReflection = Color.Lerp (waterReflection, AmbienceWaterReflection, deltaTimeThreadSafe);
				waterReflectionClearColor = Color.Lerp(waterReflectionClearColor, AmbienceWaterReflectionClearColor, deltaTimeThreadSafe);
				waterSpecular = Color.Lerp (waterSpecular, (isNighttime ? AmbienceWaterSpecularNight : AmbienceWaterSpecularDay), deltaTimeThreadSafe);

				skyLight = Color.Lerp (skyLight, AmbienceSkyLight, deltaTimeThreadSafe * 2f);
				skyDark = Color.Lerp (skyDark, AmbienceSkyDark, deltaTimeThreadSafe * 2f);
				skyCloudTint = Color.Lerp (skyCloudTint, AmbienceSkyCloudTint, deltaTimeThreadSafe * 2f);

				glowThreshold = Mathf.SmoothStep(glowThreshold, AmbienceGlowThreshold, deltaTimeThreadSafe*8);
				glowIntensity = Mathf.SmoothStep(glowIntensity, AmbienceGlowIntensity, deltaTimeThreadSafe*8);
				glowAlphaMask = Mathf.SmoothStep(glowAlphaMask, AmbienceGlowAlphaMask, deltaTimeThreadSafe*8);

				// Window emission eases toward 1.5 at night or 0 by day, using a step six times
				// the frame time.
				nightWindowsEmission = Mathf.SmoothStep(nightWindowsEmission, isNighttime ? 1.5f : 0.0f, deltaTimeThreadSafe*6);
			} else {
				// Cleared first so the snap happens for one pass only. Most values take their
				// targets directly, but fog density, fog reduction and color correction still ease
				// as in the normal path.
				isForceMode = false;

				smokeParticles = isNighttime ? AmbienceSmokeParticlesNight : AmbienceSmokeParticlesDay;
				nightlightIntensity = isNighttime ? AmbienceNightlightIntensityNight : AmbienceNightlightIntensityDay;
				portraitLightIntensity = AmbiencePortraitLightIntensity;
				sunlight = AmbienceSunlight;
				sunlightIntensity = AmbienceSunlightIntensity;
				sunlightShadowStrength = AmbienceSunlightShadowStrength;

				ambientLight = AmbienceAmbientLight;
				fogColor = (isNighttime ? AmbienceFogColorNight : AmbienceFogColorDay);

				fogDistanceStart = AmbienceFogDistanceStart;
				fogDistanceEnd = AmbienceFogDistanceEnd;
				fogDistanceEndAtAltitude = AmbienceFogDistanceEndAtAltitude;
				fogExponentialDensity = Mathf.SmoothStep (fogExponentialDensity, AmbienceFogExponentialDensity, deltaTimeThreadSafe*10);
				fogReductionMultiplier = Mathf.SmoothStep(fogReductionMultiplier, AmbienceFogReductionMultiplier, deltaTimeThreadSafe*10.0f);
				colorCorrectionRed = Mathf.SmoothStep(colorCorrectionRed, AmbienceColorCorrectionRed, deltaTimeThreadSafe*20.0f);
				colorCorrectionGreen = Mathf.SmoothStep(colorCorrectionGreen, AmbienceColorCorrectionGreen, deltaTimeThreadSafe*20.0f);
				colorCorrectionBlue = Mathf.SmoothStep(colorCorrectionBlue, AmbienceColorCorrectionBlue, deltaTimeThreadSafe*20.0f);
				fogDistanceEndSqr = fogDistanceEnd * fogDistanceEnd;
				water = isNighttime ? AmbienceWaterNight : AmbienceWaterDay;
				waterReflection = AmbienceWaterReflection;
				waterReflectionClearColor = AmbienceWaterReflectionClearColor;
				waterSpecular = isNighttime ? AmbienceWaterSpecularNight : AmbienceWaterSpecularDay;

				skyLight = AmbienceSkyLight;
				skyDark = AmbienceSkyDark;
				skyCloudTint = AmbienceSkyCloudTint;

				glowThreshold = AmbienceGlowThreshold;
				glowIntensity = AmbienceGlowIntensity;
				glowAlphaMask = AmbienceGlowAlphaMask;

				nightWindowsEmission = isNighttime ? 1.5f : 0.0f;
			}

			// About 50 ms between passes, plus the pass itself. The easing fractions above are
			// applied per pass, not per frame, so changing this sleep changes how fast values
			// settle.
			Thread.Sleep(50);
		}
	}
#endregion

	/// <summary>
	/// Records which zone is active, substituting the default zone for null. It does not change the
	/// blend itself, which the worker computes from camera distance alone.
	/// </summary>
	public void AmbienceChanged(AmbienceZone ambienceZone)
	{
		if (ambienceZone == null)
		{
			ambienceZone = mDefaultAmbienceZone;
		}
		activeAmbienceZone = ambienceZone;
	}

#region MonoBehaviour
	/// <summary>
	/// Clears activeThread so the worker's identity check fails, then waits until the thread has
	/// finished, which can take one 50 ms sleep plus a pass. Clearing mIsInitialized lets a later
	/// instance run Initialize again.
	/// </summary>
	public void OnDestroy()
	{
		if (activeThread != null)
		{
			Thread aborted = activeThread;
			activeThread = null;
			while (aborted.IsAlive)
			{
				Thread.Sleep(1);
			}
			activeThread = null;
		}
		StopAllCoroutines();
		mIsInitialized = false;
	}
#endregion

#region Blending
	/// <summary>
	/// Adds blendColor scaled by blendWeight onto sourceColor. It is an accumulator, not an
	/// interpolation, so results stay in range only when the weights used across one sum add up to
	/// 1. A red of 0.2 plus 0.6 at weight 0.5 gives 0.5.
	/// </summary>
	public static Color BlendColours(Color sourceColor, Color blendColor, float blendWeight)
	{
		return new Color(sourceColor.r + (blendColor.r * blendWeight),
						 sourceColor.g + (blendColor.g * blendWeight),
						 sourceColor.b + (blendColor.b * blendWeight),
						 sourceColor.a + (blendColor.a * blendWeight)
		);
	}

	/// <summary>
	/// Same accumulation for floats: 100 plus 400 at weight 0.25 gives 200.
	/// </summary>
	public static float BlendFloat(float sourceFloat, float blendFloat, float blendWeight)
	{
		return sourceFloat + (blendFloat * blendWeight);
	}
#endregion

#region Coroutines
	/// <summary>
	/// Main-thread half of the system. Once per frame it hands Time.deltaTime to the worker and
	/// pushes the current values into the scene, ending when SceneManager.isRunning goes false.
	/// Unity objects are touched here, while the worker thread leaves them alone.
	/// </summary>
	public IEnumerator AmbienceGameCycle()
	{
		float crossfadeDuration = 0.1f;  // seconds
		float t = 0.0f;
		float rate = 1.0f / crossfadeDuration;

		while (SceneManager.isRunning)   // Main loop
		{
			t += Time.deltaTime * rate;
			deltaTimeThreadSafe = Time.deltaTime;
			if (goSunlight != null)
			{
				goSunlight.light.color = sunlight;
				goSunlight.light.intensity = sunlightIntensity;
				goSunlight.light.shadowStrength = sunlightShadowStrength;
			}
			RenderSettings.ambientLight = ambientLight;
			RenderSettings.fogColor = fogColor;
			RenderSettings.fogStartDistance = fogDistanceStart;
			RenderSettings.fogEndDistance = fogDistanceEnd;
			if (brightnessContrastGamma != null)
			{
				brightnessContrastGamma.redCoeff = colorCorrectionRed;
				brightnessContrastGamma.greenCoeff = colorCorrectionGreen;
				brightnessContrastGamma.blueCoeff = colorCorrectionBlue;
			}
			if (CameraManager.cam != null)
			{
				// The camera background is the fog color brightened by 2% per channel and clamped,
				// with alpha unchanged: a red of 0.5 becomes 0.51, and one of 0.99 is capped at 1.
				Color camBackground = new Color(Mathf.Clamp01(fogColor.r*1.02f), Mathf.Clamp01(fogColor.g*1.02f),Mathf.Clamp01(fogColor.b*1.02f),fogColor.a);
				CameraManager.cam.backgroundColor = camBackground;
			}
			if(water4base != null)
			{
				v4.x = waterFoam;
				v4.y = 0.5279f;
				v4.z = 0f;
				v4.w = 0f;

				// sharedMaterial changes the material used by every renderer that shares it, not a
				// per-object copy.
				water4base.sharedMaterial.SetColor("_BaseColor", water);
				water4base.sharedMaterial.SetColor("_ReflectionColor", waterReflection);
				water4base.sharedMaterial.SetColor("_SpecularColor", waterSpecular);
				planarReflection.clearColor = waterReflectionClearColor;
			}
			if (skySphere)
			{
				skySphere.colorLight = skyLight;
				skySphere.colorDark = skyDark;
			}
			if (skyCloudsLowerLayer)
			{
				// Both cloud layers receive the same tint.
				skyCloudsLowerLayer.sharedMaterial.SetColor("_TintColor", skyCloudTint);
			}
			if (skyCloudsUpperLayer)
			{
				skyCloudsUpperLayer.sharedMaterial.SetColor("_TintColor", skyCloudTint);
			}
			if (glowEffect != null)
			{
				// we have to do it this way...
				if (MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE) {
					// During cutscenes, the cutscene bloom receives the values instead of the main
					// one. The choice is made each frame, so the other effect keeps whatever it
					// last received.
					glowEffectCutscene.bloomIntensity = glowIntensity;
					glowEffectCutscene.bloomThreshhold = glowThreshold;
					glowEffectCutscene.useSrcAlphaAsMask = glowAlphaMask;
				} else {
					glowEffect.bloomIntensity = glowIntensity;
					glowEffect.bloomThreshhold = glowThreshold;
					glowEffect.useSrcAlphaAsMask = glowAlphaMask;
				}
			}
			// Every registered window material gets the same emission value each frame.
			int count = mNightWindowsMaterialInstances.Count;
			for (int i = 0; i < count; i++)
			{
				mNightWindowsMaterialInstances[i].SetFloat("_Emission", nightWindowsEmission);
			}

			// LightingManager.instance is used without a null check, so it has to exist for as
			// long as this coroutine runs.
			LightingManager.instance.SetNightLightIntensity(nightlightIntensity);
			LightingManager.instance.SetCharacterPortraitLight(portraitLightIntensity);
			yield return null;
		}
	}

	/// <summary>
	/// Adds a material to the per-frame emission update and skips one already in the list;
	/// Initialize must have run first, since it creates the list.
	/// </summary>
	public void RegisterNightWindow(Material windowMat)
	{
		int count = mNightWindowsMaterialInstances.Count;
		for (int i = 0; i < count; i++)
		{
			if (mNightWindowsMaterialInstances[i] == windowMat)
			{
				return;
			}
		}
		mNightWindowsMaterialInstances.Add(windowMat);
	}
#endregion

	/// <summary>
	/// Copies every setting of an AmbienceZone into a plain AmbienceZoneThreadSafe, so the worker
	/// thread reads only that copy and never the scene component. It is a snapshot: the position
	/// and values at call time stay until the zone is added again.
	/// </summary>
	private static AmbienceZoneThreadSafe CreateThreadSafeZone(AmbienceZone zone)
	{
		mZoneTS = new AmbienceZoneThreadSafe();

		mZoneTS.position = (zone.cachedTransform != null) ? zone.cachedTransform.position : Vector3.zero; // the default zone has no transform
		mZoneTS.ambientRadius = zone.AmbientRadius;
		mZoneTS.colorCorrectionRed = zone.ColorCorrectionRed;
		mZoneTS.colorCorrectionGreen = zone.ColorCorrectionGreen;
		mZoneTS.colorCorrectionBlue = zone.ColorCorrectionBlue;
		mZoneTS.fogColorDay = zone.FogColorDay;
		mZoneTS.fogColorNight = zone.FogColorNight;
		mZoneTS.fogDistanceStart = zone.FogDistanceStart;
		mZoneTS.fogDistanceEnd = zone.FogDistanceEnd;
		mZoneTS.fogDistanceEndAtAltitude = zone.FogDistanceEndAtAltitude;
		mZoneTS.fogExponentialDensity = zone.FogExponentialDensity;
		mZoneTS.fogReductionMultiplier = zone.FogReductionMultiplier;
		mZoneTS.portraitLightIntensityDay = zone.PortraitLightIntensityDay;
		mZoneTS.portraitLightIntensityNight = zone.PortraitLightIntensityNight;
		mZoneTS.sunlightDay = zone.SunlightDay;
		mZoneTS.sunlightNight = zone.SunlightNight;
		mZoneTS.sunlightIntensity = zone.SunlightIntensity;
		mZoneTS.sunlightIntensityDay = zone.SunlightIntensityDay;
		mZoneTS.sunlightIntensityNight = zone.SunlightIntensityNight;
		mZoneTS.sunlightShadowStrength = zone.SunlightShadowStrength;
		mZoneTS.ambientLightDay = zone.AmbientLightDay;
		mZoneTS.ambientLightNight = zone.AmbientLightNight;
		mZoneTS.waterDay = zone.WaterDay;
		mZoneTS.waterNight = zone.WaterNight;
		mZoneTS.waterReflection = zone.WaterReflection;
		mZoneTS.waterReflectionClearColor = zone.WaterReflectionClearColor;
		mZoneTS.waterSpecularDay = zone.WaterSpecularDay;
		mZoneTS.waterSpecularNight = zone.WaterSpecularNight;
		mZoneTS.waterIntensity = zone.WaterIntensity;
		mZoneTS.waterBias = zone.WaterBias;
		mZoneTS.waterFresnelIntensity = zone.WaterFresnelIntensity;
		mZoneTS.waterFresnelPower = zone.WaterFresnelPower;
		mZoneTS.waterWaveX = zone.WaterWaveX;
		mZoneTS.waterWaveZ = zone.WaterWaveZ;
		mZoneTS.waterDepth = zone.WaterDepth;
		mZoneTS.waterDisplacement = zone.WaterDisplacement;
		mZoneTS.waterFoam = zone.WaterFoam;
		mZoneTS.waterEdgeFade = zone.WaterEdgeFade;
		mZoneTS.glowThreshold = zone.GlowThreshold;
		mZoneTS.glowIntensity = zone.GlowIntensity;
		mZoneTS.glowAlphaMask = zone.GlowAlphaMask;
		mZoneTS.smokeParticlesDay = zone.SmokeParticlesDay;
		mZoneTS.smokeParticlesNight = zone.SmokeParticlesNight;
		mZoneTS.nightlightIntensityDay = zone.NightlightIntensityDay;
		mZoneTS.nightlightIntensityNight = zone.NightlightIntensityNight;
		mZoneTS.skyDayLight = zone.SkyDayLight;
		mZoneTS.skyDayDark = zone.SkyDayDark;
		mZoneTS.skyNightLight = zone.SkyNightLight;
		mZoneTS.skyNightDark = zone.SkyNightDark;
		mZoneTS.skyCloudDayTint = zone.SkyCloudDayTint;
		mZoneTS.skyCloudNightTint = zone.SkyCloudNightTint;

		return mZoneTS;
	}
}
