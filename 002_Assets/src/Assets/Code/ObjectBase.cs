using System;
using UnityEngine;

/// <summary>
/// Base of the game's scene objects (characters, buildings, work points, dialogs, pooled effects...).
/// Caches the transform, game object and name, carries the classification, tooltip and camera data the managers read,
/// relays the Arrived event of characters reaching the object and hands pooled objects back to the ObjectPoolManager.
/// Awake, Initialize, Reset and OnDestroy are virtual: subclasses extend them and call the base.
/// </summary>
public class ObjectBase : MonoBehaviour
{
	#region Events
	public enum EventType
	{
		Arrived
	}

	// Raised through RaiseEvent(EventType.Arrived, new object[]{ character }) when a character reaches this object.
	public event Action<Character> Arrived;
	#endregion

	#region Public fields
	[HideInInspector] public Transform cachedTransform;
	[HideInInspector] public GameObject cachedGameObject;

	// Set by the subclasses once their own initialisation has run (the base Initialize leaves it to them, so that
	// their one-time set-up guarded by "if (!isInitialized)" still runs after base.Initialize()).
	[HideInInspector] public bool isInitialized;

	// The object's life is managed by the object pool: Reset takes it out of the world.
	[HideInInspector] public bool isObjectPooled;

	// Always: a pooled object goes back under the pool's container; Never: it keeps its parent (NGUI panels under the UI root).
	[HideInInspector] public ObjectPoolManager.ParentingMode parentingMode = ObjectPoolManager.ParentingMode.Always;

	// Localization keys (or plain text) shown by the tooltip.
	public string tooltipTitle = string.Empty;
	public string tooltipText = string.Empty;

	// Squared distance to the active camera, refreshed by the culling and character managers.
	[HideInInspector] public float distanceFromCameraSqr;

	// Distance at which the camera frames this object when it tracks it.
	public float cameraTrackingDistance = 50.0f;
	#endregion

	#region Protected / private fields
	protected bool mIsAwake;

	private string mCachedName;
	private Classification mClassification;
	private int mClassificationOwnerID;
	#endregion

	#region Accessors
	public bool isAwake
	{
		get { return mIsAwake; }
	}

	// The game object's name, read once and kept (the object pool matches pooled objects to their prefab by it).
	public string cachedName
	{
		get
		{
			if (mCachedName == null)
			{
				mCachedName = cachedGameObject != null ? cachedGameObject.name : gameObject.name;
			}
			return mCachedName;
		}
	}

	// Each object has its own classification; a copy of another object's fields (an instantiated clone) gets a fresh one.
	public Classification classification
	{
		get
		{
			int ownerID = GetInstanceID();
			if (mClassification == null || mClassificationOwnerID != ownerID)
			{
				mClassification = new Classification();
				mClassificationOwnerID = ownerID;
			}
			return mClassification;
		}
	}
	#endregion

	#region Unity messages and life cycle
	public virtual void Awake()
	{
		cachedTransform = transform;
		cachedGameObject = gameObject;
		mIsAwake = true;
	}

	// Makes sure the cached references exist even when the object is initialised before Unity woke it.
	public virtual void Initialize()
	{
		if (cachedTransform == null)
		{
			cachedTransform = transform;
		}

		if (cachedGameObject == null)
		{
			cachedGameObject = gameObject;
		}
	}

	// Returns the object to the object pool: the pool deactivates it and, with ParentingMode.Always, re-parents it
	// under its container. An object the pool holds no prefab of is taken out of the world if it is pool-managed.
	public virtual void Reset()
	{
		if (cachedGameObject == null)
		{
			cachedTransform = transform;
			cachedGameObject = gameObject;
		}

		// Already back in the pool (or out of the world): a second Reset must not add it to the pool twice.
		if (!cachedGameObject.activeSelf)
		{
			return;
		}

		if (ObjectPoolManager.isInitialized)
		{
			ObjectPoolManager.instance.PoolObject(this, parentingMode == ObjectPoolManager.ParentingMode.Always);
		}

		if (isObjectPooled && cachedGameObject.activeSelf)
		{
			cachedGameObject.SetActive(false);
		}
	}

	public virtual void OnDestroy()
	{
		Arrived = null;
	}
	#endregion

	#region Events
	public void RaiseEvent(EventType type, object[] args)
	{
		switch (type)
		{
			case EventType.Arrived:
				Action<Character> arrived = Arrived;
				Character character = (args != null && args.Length > 0) ? args[0] as Character : null;
				if (arrived != null && character != null)
				{
					arrived(character);
				}
				break;
		}
	}
	#endregion
}
