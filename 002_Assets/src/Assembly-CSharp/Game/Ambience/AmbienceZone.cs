/*
 * Defines a spherical trigger zone that carries fog, light, water, sky, glow, smoke and nightlight
 * settings, and registers itself with AmbienceManager while it is enabled. When the object named
 * CameraHolder enters the trigger, the zone switches to its soundtrack. The first time a
 * PlayerParty-layer collider enters, it marks itself activated, asks GameManager to trigger its
 * spawn points and switches on any fog-of-war revealers under fogOfWarRevealersGroup.
 * ManualTrigger does the same track change and first-time activation without any collider checks.
 * The editor gizmo keeps the collider radius equal to AmbientRadius.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class AmbienceZone : ObjectBase
{
	/// <summary>
	/// Also written into the SphereCollider radius by OnDrawGizmos, so the trigger volume follows
	/// this value.
	/// </summary>
	public float AmbientRadius = 500f;
	public Color FogColorDay = Helpers.GetColorFromRGBA(58, 78, 71);
	public Color FogColorNight = Helpers.GetColorFromRGBA(3, 11, 3);
	public float FogDistanceEnd = 350f;
	public float FogDistanceEndAtAltitude = 500f;
	public float FogDistanceStart = 180f;
	public float FogExponentialDensity = 0.0015f;
	public float FogReductionMultiplier = 1.5f;
	public float ColorCorrectionRed = 0.5f;
	public float ColorCorrectionGreen = 0.5f;
	public float ColorCorrectionBlue = 0.5f;
	public float PortraitLightIntensityDay = 0.9f;
	public float PortraitLightIntensityNight = 1.2f;
	public Color SunlightDay = Helpers.GetColorFromRGBA(29, 25, 25);
	public Color SunlightNight = Helpers.GetColorFromRGBA(8, 13, 21);
    public float SunlightIntensity = 2.0f; // Overall Intensity. Day and Night will determine starting and ending values panned thru
	public float SunlightIntensityDay = 2f;
	public float SunlightIntensityNight = 2f;
	public float SunlightShadowStrength = 1f;
	public Color AmbientLightDay = Helpers.GetColorFromRGBA(52, 74, 56);
	public Color AmbientLightNight = Helpers.GetColorFromRGBA(52, 74, 56);
	public Color WaterDay = Helpers.GetColorFromRGBA(10, 25, 11, 221);
	public Color WaterNight = Helpers.GetColorFromRGBA(0, 11, 2);
	public Color WaterReflection = Helpers.GetColorFromRGBA(54, 74, 58, 140);
	public Color WaterReflectionClearColor = Helpers.GetColorFromRGBA(40, 72, 37);
	public Color WaterSpecularDay = Helpers.GetColorFromRGBA(19, 32, 20, 221);
	public Color WaterSpecularNight = Helpers.GetColorFromRGBA(10, 17, 11, 221);
	public float WaterIntensity = 0.4f;
	public float WaterBias = -0.3471f;
	public float WaterFresnelIntensity = 0.4754f;
	public float WaterFresnelPower = 1.145914f;
	public float WaterDepth = 0.0821f;
	public float WaterDisplacement = 0.0075f;
	public float WaterEdgeFade = 0.07640353f;
	public float GlowThreshold = 0.48f;
	public float GlowIntensity = 1.04f;
	public float GlowAlphaMask = 0.67f;
	public float WaterWaveX;
	public float WaterWaveZ;
	public float WaterFoam;
	public Color SkyDayLight;
	public Color SkyDayDark;
	public Color SkyNightLight;
	public Color SkyNightDark;
	public Color SkyCloudDayTint;
	public Color SkyCloudNightTint;
	public Color SmokeParticlesDay = new Color(150/255f, 150/255f, 150/255f, 96/255f);
	public Color SmokeParticlesNight = new Color(71/255f, 69/255f, 84/255f, 53/255f);
	public float NightlightIntensityDay = 1f;
	public float NightlightIntensityNight = 1.2f;
	public Transform[] ParticleEmitters;
	
	[HideInInspector]
	public float DistanceFromPlayer;
	[HideInInspector]
	public float InfluenceBlendWeight;
	[HideInInspector]
	public int SoundtrackIndex;
	[HideInInspector]
	public Transform fogOfWarRevealersGroup;
	/// <summary>
	/// Once true, spawn points and revealers are not triggered again for this zone; nothing shown
	/// resets it.
	/// </summary>
	[HideInInspector]
	public bool activated;
	
	public override void Awake()
	{
		useGUILayout = false;
		base.Awake();
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		if (cachedTransform != null)
			Gizmos.DrawWireSphere(cachedTransform.position, AmbientRadius);
		// Runs whenever gizmos draw, even when cachedTransform is null, so the collider radius is
		// overwritten from AmbientRadius in the editor.
		GetComponent<SphereCollider>().radius = AmbientRadius;
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// Before the game starts, every entry is ignored, including the soundtrack change.
		if (!GameManager.isGameStarted)
			return;
		
		// If we are in a cutscene do absolutely nothing
		if (MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE)
			return;
		
		// We'll use camerageometry instead of player so it triggers faster, also not every level has the player
		if(collider.name == "CameraHolder")
		{
			// The track change does not depend on activated, so it happens on every camera entry,
			// and it runs before the layer check.
			SoundManager.instance.ChangeTrack(SoundtrackIndex);	
		}
		
		// Only PlayerParty colliders go on to the one-time activation below.
		if (collider.gameObject.layer != (int)Bralavio.Globals.Layers.PlayerParty)
			return;
		
		if(!activated)
		{
			activated = true;
			GameManager.instance.TriggerZoneSpawnPoints(this);
			//Enable any revealers we have
			if(fogOfWarRevealersGroup != null)
			{
				// The true argument includes inactive children, so revealers on disabled objects
				// are switched on as well.
				FOWRevealer[] revealers = fogOfWarRevealersGroup.GetComponentsInChildren<FOWRevealer>(true);
				for (int i = 0, iMax = revealers.Length; i < iMax; i++)
				{
					revealers[i].isActive = true;
				}
			}
		}
	}
	
	void OnEnable()
	{
		// Paired with ZoneRemove in OnDisable, so the zone is registered only while it is enabled.
		AmbienceManager.ZoneAdd(this);
	}
	
	void OnDisable()
	{
		AmbienceManager.ZoneRemove(this);
	}
	
	// Makes this dynamic for safezone indoor area
	public void ManualTrigger()
	{
		// If we are in a cutscene do absolutely nothing
		if (MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE)
			return;
		
		// Unlike OnTriggerEnter, this path does not check isGameStarted and does not enable
		// fog-of-war revealers.
		SoundManager.instance.ChangeTrack(SoundtrackIndex);
		if(!activated)
		{
			activated = true;
			GameManager.instance.TriggerZoneSpawnPoints(this);	
		}
	}
}
