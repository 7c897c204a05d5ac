//
// ObjectCullingManager
// - Use this to manage LOD switching and culling calculations
//
#define	DEBUG_LEVEL_LOG
#define DEBUG_LEVEL_WARN

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps every registered ObjectCulling and re-evaluates its cull and LOD state on a repeating
/// timer rather than every frame.
/// </summary>
public class ObjectCullingManager : MonoBehaviour
{
	#region SETUP

	// singleton reference (INTERNAL)
	private static ObjectCullingManager		mInstance;

	// initialization variable (INTERNAL)
	private static bool						mIsInitialized;

	// our main camera transform
	public Transform						camTransform;

	// list of objects that are under management by this manager
	private List<ObjectCulling>				culledObjects;

	// count of the list
	private int								culledObjectsCount;

	// distance multiplier representing the scale of the scene (to make LOD and Culling distances work)
	public float 							cullingDistanceMultiplier = 1f;

	// control variable for culling checks per second.
	private float							cullingCheckInterval;

	public enum LODLevel : byte
	{
		Unassigned,
		Culled,
		LOD0,
		LOD1,
		LOD2
	}

	public enum FadeMode : byte
	{
		Alpha,
		Scale,
		CullImmediate
	}
	#endregion

	#region INITIALIZATION

	/// <summary>
	/// Reuses any instance already in the scene. Otherwise it creates one under a "Managers" object
	/// and keeps it across scene loads.
	/// </summary>
	public static ObjectCullingManager instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(ObjectCullingManager)) as ObjectCullingManager;
				if(mInstance == null)
				{
					GameObject managers = GameObject.Find("Managers");
					if(managers == null)
					{
						managers = new GameObject("Managers");
					}

					GameObject obj = new GameObject("ObjectCullingManager");
					mInstance = obj.AddComponent<ObjectCullingManager>();

					// Assign as a child of the Managers object
					obj.transform.parent = managers.transform;

					DontDestroyOnLoad(obj);
				}
			}
			
			return mInstance;
		}
	}

	// Only allow outside entities to read intialization status.
	public static bool isInitialized
	{
		get { return mIsInitialized; }
	}

	void Awake ()
	{
		useGUILayout = false;

		// create instance of the list
		culledObjects = new List<ObjectCulling>();
	}

	/// <summary>
	/// Runs only once. CameraManager.cam must exist by now. The first CullingCycle runs
	/// immediately, then every 0.25 seconds.
	/// </summary>
	public void Initialize()
	{
		if( mIsInitialized )
			return;

		// set our check time to once every 250 milliseconds
		cullingCheckInterval = 0.25f;
		
		camTransform = CameraManager.cam.transform;
		InvokeRepeating("CullingCycle", 0.0f, cullingCheckInterval);

		mIsInitialized = true;
	}

	#endregion

	#region PROCESSING

	// add an object to the list of objects for processing
	public void RegisterCulledObject(ObjectCulling obj)
	{
		culledObjects.Add( obj );
		// CullingCycle loops up to this cached count, so the count is refreshed after every add or
		// remove.
		culledObjectsCount = culledObjects.Count;
	}

	// remove it from the list
	public void UnregisterCulledObject(ObjectCulling obj)
	{
		if( culledObjects.Contains(obj) )
		{
			culledObjects.Remove( obj );
		}

		culledObjectsCount = culledObjects.Count;
	}

	// process each object per tick
	public void CullingCycle()
	{
		CullingCycle( false );
	}

	/// <summary>
	/// With forceRecheck, every enabled object reapplies its state even when its LOD level has not
	/// changed.
	/// </summary>
	public void CullingCycle(bool forceRecheck)
	{
		// list must exist
		if(this.culledObjects == null)
			return;

		if( camTransform == null )
			return;
		
		for(int n = 0; n < culledObjectsCount; n++)
		{
			CullingCheck( culledObjects[ n ], camTransform.position , cullingDistanceMultiplier, forceRecheck);
		}
	}

	// changes main camera for culling and LOD calculations
	public void ChangeCameraForCullingCalculations(Camera cam)
	{
		DebugManager.Log(DebugManager.DebugMode.High, "ObjectCullingManager->ChangeCameraForCullingCalculations()");

		cam.enabled = true;
		
		camTransform = cam.transform;

		CameraManager.activeCamera = cam;
		CameraManager.activeCameraTransform = cam.transform;
		
		// The audio listener is moved to the new camera so sound distance follows the view. The
		// forced cycle below is needed because every object's distance has changed.
		SoundManager.audioListenerHolder.parent = camTransform;
		SoundManager.audioListenerHolder.localPosition = Vector3.zero;
		
		// perform culling check for all objects immediately
		CullingCycle( true );
	}

	#endregion

	#region CULLING

	/// <summary>
	/// Called once per object before its first check. It squares cullDistance so later checks
	/// compare against sqrMagnitude without a square root, e.g. cullDistance 50 gives 2500.
	/// </summary>
	public void CullingAwake(ObjectCulling obj)
	{
		// Disable the unnecessary GUILayout overhead
		obj.useGUILayout = false;
		
		// calculate culling range bsed on the distance from it to the main camera , store internally for quick access.
		obj.cullDistanceSqr = obj.cullDistance * obj.cullDistance;

		// cache for our use!
		obj.character = obj.cachedGameObject.GetComponent<Character>();

		// set it so we can switch LOD states without our check counting it as already existing
		obj.previousLODLevel = ObjectCullingManager.LODLevel.Unassigned;

		if(obj.audioSource == null)
		{
			obj.audioSource = obj.gameObject.GetComponent<AudioSource>();
		}

		ObjectCullingManager.instance.RegisterCulledObject(obj);

		if(obj.audioSource != null)
		{
			// Stays 0 when no AudioSource was found. CullingCheck treats 0 as "no audio handling".
			obj.audioSourceMaxDistanceSqr = obj.audioSource.maxDistance * obj.audioSource.maxDistance;
		}

		// if no reference point is set, assume we want the LOD 0's center
		if(obj.cullingReferencePoint == Vector3.zero && obj.LOD0.Length > 0)
		{
			// calculate the difference from the LOD model's center with our origin point.
			obj.cullingReferencePoint = obj.LOD0[0].bounds.center - obj.cachedTransform.position;
		}

		// With both levels Unassigned, the first CullingCheck always sees a change and applies
		// lights, particles and renderers.
		obj.activeLODLevel = ObjectCullingManager.LODLevel.Unassigned;
	}

	public void CullingCheck(ObjectCulling obj, Vector3 camPosition, float cullingDistanceMultiplier, bool forceRecheck = false)
	{
		// skip this if we are inactive
		if(!obj.enabled) 
			return;  


		/////////////////////////////
		// calculate distance sqrs //
		/////////////////////////////
		float 	distanceFromCameraSqr;
		// The multiplier scales the squared distance, so the radius grows by its square root. For
		// example, 2500 * 4 = 10000 means a radius of 100, not 200.
		float 	distanceFromCameraSqrCull;
		bool 	explored;
		bool 	finalVisibilityCheck;
		
		// calculate distance from target and store
		distanceFromCameraSqr = (camPosition - (obj.cachedTransform.position + obj.cullingReferencePoint)).sqrMagnitude;
		
		// multiply our cull distance by the cullingDistanceMultiplier value
		distanceFromCameraSqrCull = obj.cullDistanceSqr * cullingDistanceMultiplier;

		// check if this object is beyond its culling range
		obj.isCulled = ( distanceFromCameraSqr > ( distanceFromCameraSqrCull ) );


		///////////////////////////////////
		// calculate our new LOD's state //
		///////////////////////////////////
		if(obj.isCulled == true)
		{
			obj.activeLODLevel = ObjectCullingManager.LODLevel.Culled;
		}
		else if(distanceFromCameraSqr < (distanceFromCameraSqrCull * obj.lodSwitchBoundary))
		{
			// The LOD boundary is also a fraction of the squared cull distance. For example, 2500
			// * 0.25 = 625 gives LOD0 within 25 units.
			obj.activeLODLevel = ObjectCullingManager.LODLevel.LOD0;
		}
		else
		{
			obj.activeLODLevel = ObjectCullingManager.LODLevel.LOD1;
		}
		
		////////////////////////////////////////
		// process changes based on the state //
		////////////////////////////////////////
		if(obj.activeLODLevel != obj.previousLODLevel || forceRecheck)
		{
			// default to explored = true here, if this cullingobj doesn't care about fog of war anyway.
			explored = true;
			// Fog of war is only consulted when the level changes or a recheck is forced. A newly
			// explored area does not reveal an object until then.
			if( obj.isFOWAware )
			{
				// calculate whether the object is being seen by the local player
				explored = FOWSystem.instance.IsExplored( obj.cachedTransform.position + obj.cullingReferencePoint );
			}
			// make it so objects cull if not explored
			finalVisibilityCheck = (obj.isCulled == false && explored);
			// An unexplored object is stored as Culled, so it is reprocessed once its distance
			// level differs from Culled.
			if( finalVisibilityCheck == false )
				obj.activeLODLevel = ObjectCullingManager.LODLevel.Culled;

			
			//////////////////////////////
			// Handle Particle Emissions
			//////////////////////////////
			if(obj.particleSystems.Length > 0 && PreferenceManager.instance.particleEffects)
			{
				int i, len;
				len = obj.particleSystems.Length;
				for(i = 0; i < len; i++)
				{
					// Only touched when the particle effects preference is on. Otherwise emission
					// and renderers are left as they are.
					obj.particleSystems[ i ].enableEmission = finalVisibilityCheck;
					obj.particleSystems[ i ].renderer.enabled = finalVisibilityCheck;
				}
			}
			
			////////////////////////////
			// Handle Lights
			////////////////////////////
			if(obj.lights.Length > 0)
			{
				int i, len;
				len = obj.lights.Length;
				for(i = 0; i < len; i++)
				{
					if( obj.lights[i] == null)
					{
						DebugManager.Warn(obj.cachedName + " has null objectculling.lights");
						continue;
					}
					// At Low and Medium, NightlightAdvanced lights are always off. Any other
					// quality value leaves the light unchanged.
					switch(PreferenceManager.instance.lightingQuality)
					{
					case LightingManager.LightingQuality.Low:
					case LightingManager.LightingQuality.Medium:
						obj.lights[ i ].light.enabled = (obj.lights[i].lightMode == LightingManager.LightMode.NightlightAdvanced)? false : finalVisibilityCheck;
						break;
					case LightingManager.LightingQuality.High:
						obj.lights[ i ].light.enabled = finalVisibilityCheck;
						break;
					}
				}
			}

			////////////////////////////
			// Handle Renderer states based on fade mode
			////////////////////////////
			switch(obj.fadeMode)
			{
			// Only CullImmediate switches renderers here. Alpha and Scale leave renderer state
			// unchanged.
			case ObjectCullingManager.FadeMode.CullImmediate:
				{
					// we need to cull
					if(obj.activeLODLevel == ObjectCullingManager.LODLevel.Culled)
					{
						ToggleRenderers(obj.LOD0, false);
						ToggleRenderers(obj.LOD1, false);
					}
					else
					{
						// if we have a seperate LOD1 setup, use it
						if(obj.LOD1.Length > 0)
						{
							// switch back to LOD0
							if(obj.activeLODLevel == ObjectCullingManager.LODLevel.LOD0)
							{
								ToggleRenderers(obj.LOD1, false);
								ToggleRenderers(obj.LOD0, true);
							}
							// switch to LOD1
							else if(obj.activeLODLevel == ObjectCullingManager.LODLevel.LOD1)
							{
								ToggleRenderers(obj.LOD0, false);
								ToggleRenderers(obj.LOD1, true);
							}
						}
						// we have just one model for the object
						else
						{
							// With no LOD1 renderers the object always shows LOD0, and LOD0 is
							// recorded as its level.
							obj.activeLODLevel = ObjectCullingManager.LODLevel.LOD0;
							
							ToggleRenderers(obj.LOD0, true);
						}
					}
					break;
				}
			}

			// remember what we just did
			obj.previousLODLevel = obj.activeLODLevel;
		}

		// Audio is checked every cycle, whether or not the LOD level changed.
		if(obj.audioSourceMaxDistanceSqr != 0f)
		{		
			if(distanceFromCameraSqr > obj.audioSourceMaxDistanceSqr)
			{
				if(obj.audioSource.isPlaying == true)
				{
					obj.audioSource.Stop();
				}
			}
			else
			{
				// Playback starts only inside range, on an active object, with auto-play set.
				if(obj.audioSource.isPlaying == false && obj.cachedGameObject.activeInHierarchy == true && obj.isAudioAutoPlay == true)
				{
					obj.audioSource.Play();
				}
			}
		}

		obj.isInitialized = true;

	}
	/// <summary>
	/// A null array is ignored.
	/// </summary>
	private void ToggleRenderers(Renderer[] renderers, bool enabled)
	{
		if(renderers == null)
			return;
		
		int i, len;
		len = renderers.Length;
		for(i = 0; i < len; i++)
		{
			renderers[ i ].enabled = enabled;
		}
	}
	#endregion

	#region OPERATIONS

	void OnApplicationQuit()
	{
		// Static state is cleared so a later instance access creates a fresh manager.
		mIsInitialized = false;
		CancelInvoke("CullingCycle");

		if(culledObjects != null)
		{
			culledObjects.Clear();
			culledObjects = null;
		}

		mInstance = null;
		
		DestroyImmediate(gameObject);
	}
	#endregion
}
