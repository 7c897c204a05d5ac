//
// PLAYER MANAGER
//

using UnityEngine;

/// <summary>
/// Holds per-machine static allegience and faction values.
/// </summary>
public class PlayerManager : MonoBehaviour
{
	private static PlayerManager mInstance;
	private static bool mIsInitialized;

	// Allegience for all characters on this computer
	public static CharacterBase.Allegience allegience;
	
	// Faction to dynamically load all required assets
	public static AIFactionBias.Faction faction;

	//
	//	singleton access
	//
	public static PlayerManager instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(PlayerManager)) as PlayerManager;
				if(mInstance == null)
				{
					GameObject managers = GameObject.Find("/Managers");
					if(managers == null)
					{
						managers = new GameObject("Managers");
					}
					
					GameObject obj = new GameObject("PlayerManager");
					mInstance = obj.AddComponent<PlayerManager>();
					
					// Assign as a child of the Managers object
					obj.transform.parent = managers.transform;
					
					DontDestroyOnLoad(obj);
				}
			}
			
			// Unlike the other managers, this getter also initializes on first access.
			if(!mIsInitialized)
			{
				mInstance.Initialize();
			}

			return mInstance;
		}
	}
	
	public void Initialize()
	{
		if( mIsInitialized )
			return;

		mIsInitialized = true;
	}

	void Awake()
	{
		// Disable the unnecessary GUILayout overhead
		useGUILayout = false;
		
		// Every Awake resets these statics to ORDER and Human, overwriting values set before it.
		allegience = CharacterBase.Allegience.ORDER;
		faction = AIFactionBias.Faction.Human;
	}

	void OnApplicationQuit()
	{
		DestroyImmediate(gameObject);
	}
}
