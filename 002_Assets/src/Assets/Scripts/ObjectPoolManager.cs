/*
 * Keeps per-prefab stocks of inactive instances so objects are reused rather than created and
 * destroyed. Initialize runs as a coroutine: it instantiates a buffer for each prefab and parks
 * every instance through PoolObject under one "ObjectPool" container. GetObjectForType hands out
 * the front instance of the matching list, and PoolObject takes used objects back. Both depend on
 * the name array and lists that Initialize builds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour
{
	/// <summary>
	/// Prefab name whose buffered instances set isSoundPoolReady, so it turns true as soon as the
	/// first one is cached, while caching may still be running.
	/// </summary>
	const string			mObjectPoolSFXName = "ObjectPoolSoundEffect";

	public enum ParentingMode
	{
		Always,
		Never
	}


	public static bool		isSoundPoolReady;

	static ObjectPoolManager	mInstance;
	static bool					mIsInitialized;

	public static bool isInitialized
	{
		get
		{
			return mIsInitialized;
		}
	}

	/// <summary>
	/// Finds a manager in the scene, or else creates one under the root "Managers" object (creating
	/// that too if needed) and keeps it across scene loads.
	/// </summary>
	public static ObjectPoolManager instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(ObjectPoolManager)) as ObjectPoolManager;
				if (mInstance == null)
				{
					GameObject managers = GameObject.Find("/Managers");
					if (managers == null)
					{
						managers = new GameObject("Managers");
					}

					GameObject container = new GameObject("ObjectPoolManager");
					mInstance = container.AddComponent<ObjectPoolManager>();
					container.transform.parent = managers.transform;
		            Object.DontDestroyOnLoad (container);
				}
			}

			if (!mIsInitialized)
			{
			}
			return mInstance;
		}
	}

	public int					defaultBufferAmount = 50;

	// An array of all the object prefabs that will be object pooled.
	public GameObject[]			objectPrefabs;

	// A flag indicating is all objects have been cached.
	public bool					isWarmedUp;

	// A parallel list of objects that are pooled.  This is what holds our pool buffer.
	public List<GameObject>[]	pooledObjects;

	// The amount of each object that should be buffered at the start of the level.
	public int[]				amountToBuffer;

	// A container object that holds all pre-allocated objects.
	public GameObject			containerObject;

	float						timestampLastYield = 0f;

	string[]					mObjectPrefabNames;
	Transform					mContainerObjectTransform;


	private void Awake()
	{
		useGUILayout = false;
	}

	public IEnumerator Initialize()
	{
		if (mIsInitialized)
		{
			yield break;
		}

		int		i = 0;

		containerObject = new GameObject("ObjectPool");
		mContainerObjectTransform = containerObject.transform;

		// Lists, names and prefabs share indices. Names are cached before the loop because
		// PoolObject, called inside it, matches against them.
		pooledObjects = new List<GameObject>[objectPrefabs.Length];
		int count = objectPrefabs.Length;
		mObjectPrefabNames = new string[count];
		for (int j = 0; j < count; j++)
		{
			mObjectPrefabNames[j] = objectPrefabs[j].name;
		}

		foreach (GameObject objectPrefab in objectPrefabs)
		{
			pooledObjects[i] = new List<GameObject>();

			string	objectName = objectPrefab.name;
			int		bufferAmount = 0;
			// Missing entries fall back to defaultBufferAmount: with three prefabs and
			// amountToBuffer {10, 5}, the third prefab buffers 50.
			if (i < amountToBuffer.Length)
			{
				bufferAmount = amountToBuffer[i];
			}
			else
			{
				bufferAmount = defaultBufferAmount;
			}

			LevelManager.instance.IncrementProgress("Caching " + objectName);

			for (int n = 0; n < bufferAmount; n++)
			{
				GameObject	newObj = Instantiate(objectPrefab) as GameObject;
				newObj.name = objectName;

				if (newObj.GetComponent<ObjectBase>() == null)
				{
					Debug.LogError(newObj.name + " is not ObjectBase");
				}
				PoolObject(newObj.GetComponent<ObjectBase>());

				if (objectName == mObjectPoolSFXName)
				{
					isSoundPoolReady = true;
				}
				// Yields once 0.0167 s of real time has passed since the last yield, spreading
				// large buffers over several frames.
				if (Time.realtimeSinceStartup - timestampLastYield >= 0.0167f)	// rough measurement of 60Hz
				{
					timestampLastYield = Time.realtimeSinceStartup;
					yield return null;	// returning null means to suspend until the next frame
				}
			}

			i++;

		} // end foreach ObjectPrefab

		mIsInitialized = true;

	}

	public GameObject GetObjectForType(string objectType, bool onlyPooled = false)
	{
		return GetObjectForType(objectType, Vector3.zero, Vector3.zero, onlyPooled);
	}

	public GameObject GetObjectForType(string objectType, Vector3 position, bool onlyPooled = false)
	{
		return GetObjectForType(objectType, position, Vector3.zero, onlyPooled);
	}

	/// <summary>
	/// Uses the first prefab with that name. An unknown name, or an empty pool with onlyPooled
	/// true, returns null; otherwise an empty pool yields a fresh instance that is not placed under
	/// the pool container.
	/// </summary>
	public GameObject GetObjectForType(string objectType, Vector3 position, Vector3 rotation, bool onlyPooled = false)
	{
		int	count = objectPrefabs.Length;
		for (int i = 0; i < count; i++)
		{
			if (mObjectPrefabNames[i] == objectType)
			{
				if (pooledObjects[i] == null)
				{
					Debug.Log("ObjectPoolManager.GetObjectForType->null");
				}
				else
				{
					if (pooledObjects[i].Count > 0)
					{
						// Taken from the front while PoolObject appends to the back, so instances
						// are reused in the order they came back.
						GameObject go = pooledObjects[i][0];
						pooledObjects[i].RemoveAt(0);
						go.transform.position = position;
						// The shorter overloads pass Vector3.zero, which differs from
						// Vector3.forward, so eulerAngles is then set to (0, 0, 0), the same
						// identity orientation.
						go.transform.rotation = Quaternion.LookRotation(Vector3.forward);
						go.SetActive(true);
						if (rotation != Vector3.forward)
						{
							go.transform.eulerAngles = rotation;
						}
						return go;
					}
					else
					{
						if (!onlyPooled)
						{
							Debug.Log("WARNING! INCREASE POOLED OBJECT SIZE FOR " + objectType);
							GameObject newObj = Instantiate(objectPrefabs[i], position, Quaternion.LookRotation(Vector3.forward)) as GameObject;
							newObj.name = mObjectPrefabNames[i];
							if (rotation != Vector3.forward)
							{
								newObj.transform.eulerAngles = rotation;
							}
							return newObj;
						}
						else
						{
							break;
						}
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Deactivates the object and appends it to the list of the first prefab named obj.cachedName;
	/// an object matching no name is not pooled. With resetParent false, its parent and position
	/// are kept.
	/// </summary>
	public void PoolObject(ObjectBase obj, bool resetParent = true)
	{
		int	count = objectPrefabs.Length;
		if (obj != null)
		{
			for (int i = 0; i < count; i++)
			{
				if (mObjectPrefabNames[i] == obj.cachedName)
				{
					obj.cachedGameObject.SetActive(false);
					if (resetParent)
					{
						if (obj.cachedTransform.parent != mContainerObjectTransform)
						{
							obj.cachedTransform.parent = mContainerObjectTransform;
						}
						obj.cachedTransform.localPosition = Vector3.zero;
					}
					pooledObjects[i].Add(obj.cachedGameObject);
					return;
				}
			}
		}
		else
		{
			Debug.Log("here");
		}
	}


	/// <summary>
	/// Waits one frame, then sets isWarmedUp; it caches nothing itself.
	/// </summary>
	public IEnumerator WarmUp()
	{
		yield return null;
		isWarmedUp = true;
	}


	/// <summary>
	/// Moves the object under the pool container without deactivating it or adding it to any list.
	/// </summary>
	public void ReParentToPool(ObjectBase obj)
	{
		obj.cachedTransform.parent = mContainerObjectTransform;
	}

}
