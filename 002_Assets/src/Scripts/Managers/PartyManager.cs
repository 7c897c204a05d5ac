//
// PARTY MANAGER
//

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds up to four party members, shown in four mini portraits. The leader is at index 0.
/// </summary>
public class PartyManager : MonoBehaviour
{
	private static PartyManager mInstance;
	private static bool mIsInitialized;
	
	// list of party members, party leader is always 0!
	public List<Character> 			members;
	private Character				c;
	
	//
	//	singleton access
	//
	public static PartyManager instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(PartyManager)) as PartyManager;
				if(mInstance == null)
				{
					GameObject managers = GameObject.Find("/Managers");
					if(managers == null)
					{
						managers = new GameObject("Managers");
					}
					
					GameObject obj = new GameObject("PartyManager");
					mInstance = obj.AddComponent<PartyManager>();
					
					// Assign as a child of the Managers object
					obj.transform.parent = managers.transform;
					
					DontDestroyOnLoad(obj);
				}
			}
			
			return mInstance;
		}
	}

	void Awake()
	{
		// Disable the unnecessary GUILayout overhead
		useGUILayout = false;
	}
	
	/// <summary>
	/// The members list is created only here, so Add, Remove and Contains need Initialize first.
	/// </summary>
	public void Initialize()
	{
		if( mIsInitialized )
			return;
		
		members = new List<Character>();
		
		mIsInitialized = true;
	}
	
	// Try to add a new member to the party
	//  - returns success unless party is already at its max
	public bool Add(Character newMember)
	{
		// The limit of 4 matches the four portrait slots in RefreshUI.
		if(members.Count == 4)
		{
			return false;	// party full
		}
		
		// The same character is never added twice, so Remove finds at most one match.
		if(Contains(newMember))
		{
			return false;	// already in the party
		}

		members.Add(newMember);
		
		// update UI
		RefreshUI();
		
		return true;
	}
	
	// Try to remove the member from the party.
	//  - returns failure if character isn't in the party
	public bool Remove(Character member)
	{
		for(int i=0, memberCount=members.Count; i<memberCount; ++i)
		{
			if(members[i] == member)
			{
				members.RemoveAt(i);
				RefreshUI();
				return true;
			}
		}
		return false;
	}
	
	// Does the party have this character in it?
	public bool Contains(Character member)
	{
		for(int i=0, memberCount=members.Count; i<memberCount; ++i)
		{
			if(members[i] == member)
			{
				return true;
			}
		}
		return false;
	}

	private void RefreshUI()
	{
		// Always updates four slots. Slots past the member count get null, which clears them. This
		// needs at least four portraits.
		for(int i=0, userInterfaceCount=4; i<userInterfaceCount; ++i)
		{
			UserInterfaceManager.instance.partyMiniPortraits[i].UpdatePortrait((members.Count > i) ? members[i] : null);
		}
	}

	void OnApplicationQuit()
	{
		DestroyImmediate(gameObject);
	}
}
