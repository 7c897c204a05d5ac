/*
 * Preallocates a fixed set of reusable objects of five ClassPool types in one array and hands them
 * out by type, with isClassPooled serving as the available flag. Initialize fills the array once,
 * and GetFromPool calls it on first use if needed. No objects are created on demand: when every
 * object of a type is handed out, the request fails.
 */
using UnityEngine;


public class ClassPoolManager : MonoBehaviour
{
	private static ClassPoolManager mInstance = null;

	/// <summary>
	/// Static, so every caller shares the same set of pooled objects.
	/// </summary>
	private static ClassPool[] pool;
	private int mCountTotal = 0;
	private int mCountEventNotification = 40;
	private int mCountInventoryItem = 200;
	private int mCountModifierEffect = 40;
	private int mCountClassPoolVector3 = 10;
	private int mCountClassPoolRect = 10;
	private int mCountRequiredAttribute = 40;

	public static ClassPoolManager instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(ClassPoolManager)) as ClassPoolManager;
				if(mInstance == null)
				{
					var managers = GameObject.Find("/Managers");
					if(managers == null)
					{
						managers = new GameObject("Managers");
					}
					
					GameObject container = new GameObject("ClassPoolManager");
					mInstance = container.AddComponent<ClassPoolManager>();
					
					container.transform.parent = managers.transform;
					DontDestroyOnLoad(container);
				}
			}
			
			return mInstance;
		}
	}

	private static bool mIsInitialized = false;
	public static bool isInitialized
	{
		get
		{
			return mIsInitialized;
		}
	}

	public void Initialize()
	{
		if(mIsInitialized)
		{
			return;
		}

		// Total capacity is the sum of the five counts: 40 + 40 + 10 + 10 + 40 = 140 slots.
		pool = new ClassPool[
				mCountEventNotification
			+	mCountModifierEffect
			+	mCountClassPoolVector3
			+	mCountClassPoolRect
			+	mCountRequiredAttribute
		];

		// Each block fills the next contiguous range starting at mCountTotal, which then advances.
		// For example, EventNotification takes 0–39 and ModifierEffect takes 40–79, ending with
		// RequiredAttribute at 100–139.
		for(int i = mCountTotal; i < mCountTotal + mCountEventNotification; i++)
		{
			pool[i] = new EventNotification();
			pool[i].isClassPooled = true;
		}
		mCountTotal += mCountEventNotification;

		for(int i = mCountTotal; i < mCountTotal + mCountModifierEffect; i++)
		{
			pool[i] = new ModifierEffect();
			pool[i].isClassPooled = true;
		}
		mCountTotal += mCountModifierEffect;

		for(int i = mCountTotal; i < mCountTotal + mCountClassPoolVector3; i++)
		{
			pool[i] = new ClassPoolVector3();
			pool[i].isClassPooled = true;
		}
		mCountTotal += mCountClassPoolVector3;

		for(int i = mCountTotal; i < mCountTotal + mCountClassPoolRect; i++)
		{
			pool[i] = new ClassPoolRect();
			pool[i].isClassPooled = true;
		}
		mCountTotal += mCountClassPoolRect;

		for(int i = mCountTotal; i < mCountTotal + mCountRequiredAttribute; i++)
		{
			pool[i] = new RequiredAttribute();
			pool[i].isClassPooled = true;
		}
		mCountTotal += mCountRequiredAttribute;

		mIsInitialized = true;
	}

	/// <summary>
	/// Scans linearly for the first available object of type T. Marking it taken before returning
	/// keeps it from being handed out twice. Returns null and logs an error when none is free.
	/// </summary>
	public ClassPool GetFromPool<T>()
	{
		if(!mIsInitialized)
		{
			Initialize();
		}

		int count = pool.Length;
		for(int i = 0; i < count; i++)
		{
			if(pool[i] is T && pool[i].isClassPooled)
			{
				pool[i].isClassPooled = false;
				return pool[i];
			}
		}

		Debug.LogError("INCREASE CLASS POOL SIZE ON " + typeof(T));

		return null;
	}
	
	private void Awake()
	{
		useGUILayout = false;
	}
	
	void OnApplicationQuit()
	{
		DestroyImmediate(gameObject);
	}
}
