using UnityEngine;

/// <summary>
/// Hands all culling decisions to ObjectCullingManager. It registers in Awake and unregisters in
/// OnDestroy.
/// </summary>
public class ObjectCulling : ObjectBase {

    public float 							cullDistance = 600.0f;
	public float 							lodSwitchBoundary = 0.5f;				// determines the mininum distance from the Player that this object must be in order for it's LOD model to switch to the LOD1 model
	[HideInInspector]
	public float 							cullDistanceSqr;
	public bool 							isCulled;
	public bool 							isLODSupported;
	public bool 							isFadeSupported;
	public ObjectCullingManager.FadeMode 	fadeMode = ObjectCullingManager.FadeMode.CullImmediate;
	public bool 							isAudioAutoPlay = true;
	[HideInInspector]
	public bool 							previousIsCulled;
	public ParticleSystem[] 				particleSystems;
	public AnimateLight[] 					lights;
	public Character 						character;
	public Vector3 							cullingReferencePoint;					// This is the world space point that will be used for visibility/fog-of-war/distance checks on this object
	public Renderer[] 						LOD0;
	public Renderer[] 						LOD1;
	[HideInInspector]
	public ObjectCullingManager.LODLevel 	showLOD = ObjectCullingManager.LODLevel.LOD0;
	public ObjectCullingManager.LODLevel 	activeLODLevel;
	[HideInInspector]
	public ObjectCullingManager.LODLevel 	previousLODLevel;
	public bool 							isFOWAware;
	[HideInInspector]
	public AudioSource 						audioSource;
	[HideInInspector]
	public float							audioSourceMaxDistanceSqr;
	[HideInInspector]
    public Color                            col;


    public override void Awake()
    {
        base.Awake();
        // With no manager instance present, registration is skipped, and this object is then not
        // known to the manager.
        if (ObjectCullingManager.instance != null)
        {
            ObjectCullingManager.instance.CullingAwake(this);
        }
    }

	public void CullingCheck(Vector3 camPosition, float cullingDistanceMultiplier, bool forceRecheck = false)
	{
		// Inactive objects are not evaluated, so their culling fields keep their last values.
		if (cachedGameObject.activeInHierarchy == true)
		{
			// Unlike Awake and OnDestroy, this call requires ObjectCullingManager.instance to be
			// non-null.
			ObjectCullingManager.instance.CullingCheck(this, camPosition, cullingDistanceMultiplier, forceRecheck);
		}
	}

	public void OnDestroy()
	{
		if (ObjectCullingManager.instance != null)
		{
			ObjectCullingManager.instance.UnregisterCulledObject(this);
		}
	}
}
