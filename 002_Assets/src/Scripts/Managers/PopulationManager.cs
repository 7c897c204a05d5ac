//
// PopulationManager
//

using UnityEngine;
using System.Collections.Generic;

public class PopulationManager : MonoBehaviour 
{
	private static PopulationManager mInstance;
	private static bool mIsInitialized;

	/// <summary>
	/// Queue of replacement prefab names, oldest first. It is created in Awake, so RegisterDeath
	/// needs Awake to have run.
	/// </summary>
	private static List<string> mPrefabQueue;

	//
	//	singleton access
	//
	public static PopulationManager instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(PopulationManager)) as PopulationManager;
				if(mInstance == null)
				{
					GameObject managers = GameObject.Find("Managers");
					if(managers == null)
					{
						managers = new GameObject("Managers");
					}
					
					GameObject obj = new GameObject("PopulationManager");
					mInstance = obj.AddComponent<PopulationManager>();
					
					// Assign as a child of the Managers object
					obj.transform.parent = managers.transform;
					
					DontDestroyOnLoad(obj);
				}
			}
			
			return mInstance;
		}
	}
	public static bool isInitialized
	{
		get { return mIsInitialized; }
	}

	void Awake()
	{
		// Disable the unnecessary GUILayout overhead
		useGUILayout = false;

		mPrefabQueue = new List<string>(20);
	}

	public void Initialize()
	{
		if( mIsInitialized )
			return;

		mIsInitialized = true;
	}
	
	// queues a replacement for the character that died
	public static void RegisterDeath(Character character)
	{
		// The replacement's gender follows the dead character's isMale.
		string template;
		if(character.isMale == true)
		{
			template = "Human Peasant Male_Prefab";
		}
		else
		{
			template = "Human Peasant Female_Prefab";
		}
		
		mPrefabQueue.Add(template);
	}
	
	// gets the next creature in the queue
	public static string NextPrefabToBeBorn()
	{
		// An empty string means nothing is queued, including before Awake. Callers should test for
		// it.
		if(mPrefabQueue == null) {
			return string.Empty;
		} else if(mPrefabQueue.Count == 0) {
			return string.Empty;
		}
		
		string templateToReturn = mPrefabQueue[0];
		mPrefabQueue.RemoveAt(0);		// remove it since it has been returned
		
		return templateToReturn;
	}
	
	// reset all per-scene totals and counts
	public void Reset()
	{
	}
}
