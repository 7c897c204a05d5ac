/*
 * Singleton that keeps user-named squads and ten numbered control groups of characters. Initialize
 * runs once and builds an empty squad list and ten permanent empty groups. CreateSquad and
 * CreateGroup capture the current CharacterManager selection. SelectGroup reselects a group's
 * living, active members and removes the rest. GetNextCharacterInGroup cycles through the group
 * used last, and SelectCharacter records the chosen index and instance ID for the next step.
 * Guarding and AddPatrolPoint give each selected unit its own spot from GetMarkerPoints, which
 * lays points out in rings around a target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AISquadManager : MonoBehaviour
{
	/// <summary>
	/// Raised only by SelectCharacter, after a single member of a group has been picked.
	/// </summary>
	public static event System.Action SelectionChanged;

    public enum Direction : byte
    {
        Next, 
        Previous
    }
	
    private static AISquadManager mInstance = null;

    /// <summary>
    /// Finds an existing manager in the scene first. Otherwise it creates one under a "Managers"
    /// object, creating that parent if missing, and keeps it across scene loads.
    /// </summary>
    public static AISquadManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(AISquadManager)) as AISquadManager;
                if (mInstance == null)
                {
					GameObject managers = GameObject.Find("/Managers");
					
					if(managers ==  null)
						managers = new GameObject("Managers");
						
                    GameObject singletonObject = new GameObject("AISquadManager");
                    mInstance = singletonObject.AddComponent<AISquadManager>();

					singletonObject.transform.parent = managers.transform;
					
                    DontDestroyOnLoad(singletonObject);
                }
            }

            return mInstance;
        }
    }


    /// <summary>
    /// Static, so it is shared by every instance and is not cleared in OnApplicationQuit.
    /// </summary>
    private static bool mIsInitialized = false;
    /// <summary>
    /// Squad names are built before the increment in CreateSquad, so the first squad is "User
    /// Defined 0".
    /// </summary>
    private static int counter;

    public List<AISquad> squads;
    public AISquad[] groups;

    /// <summary>
    /// Scratch field reused by the loops below.
    /// </summary>
    private Character c;

    // Control over selection cycling
    private float mLastTimeGroupSelected = 0.0f;
    /// <summary>
    /// Each of the following -1 values means no group or member has been picked yet.
    /// </summary>
    private int mLastGroupKeyNum = -1;
    private int mLastGroupCharacterIndex = -1;
    private int mLastGroupCharacterInstanceID = -1;

    void Awake ()
    {
		useGUILayout = false;
    }

    /// <summary>
    /// The array size of 10 matches number keys 0 to 9. RemoveMemberFromGroups walks all ten and
    /// expects every slot to be filled.
    /// </summary>
    public void Initialize ()
    {
        if (mIsInitialized)
        {
            return;
        }

        squads = new List<AISquad>();
        groups = new AISquad[10];
		
        // set up numbered groups 0 - 9
        for (int i = 0; i < 10; i++)
        {
            groups[i] = new AISquad(string.Empty);
			groups[i].isPermanentSquad = true;
        }

        mIsInitialized = true;
    }

    /// <summary>
    /// Each selected character leaves its previous squad before joining. An empty selection still
    /// adds an empty squad and advances the name counter.
    /// </summary>
    public void CreateSquad ()
    {
        int unitCount = CharacterManager.selectedUnits.Count;
        AISquad squad = new AISquad(GetNextSquadName());
        counter++;

        for (int i = 0; i < unitCount; i++)
        {
            c = CharacterManager.selectedUnits[i];

            if (c.squad != null)
            {
                // remove from previous squad
                c.squad.RemoveMember(c);
            }

            // Use character for member management
            c.squad = squad;
            squad.members.Add(c);
        }

        squads.Add(squad);
    }

    public string GetNextSquadName ()
    {
        return "User Defined " + counter.ToString();
    }

    /// <summary>
    /// Linear search that returns the first squad whose name matches, or null.
    /// </summary>
    public AISquad Find (string searchSquadName)
    {
        for (int i = squads.Count, j = 0; j < i; j++)
        {
            if (squads[j].name == searchSquadName)
            {
                return squads[j];
            }
        }

        return null;
    }

    /// <summary>
    /// Ignores a squad that is already listed, so the list holds no duplicates.
    /// </summary>
    public void Add (AISquad squad)
    {
        if (!squads.Contains(squad))
        {
            squads.Add(squad);
        }
    }

    public void Remove (AISquad squad)
    {
        if (squads.Contains(squad))
        {
            squads.Remove(squad);
        }
    }

    /// <summary>
    /// keyNum must be 0 to 9, or the array access throws. Unlike CreateSquad, this leaves each
    /// character's squad field untouched, so group membership is separate from squad membership.
    /// </summary>
    public void CreateGroup (int keyNum)
    {
        int i;
        int unitCount = CharacterManager.selectedUnits.Count;

        if (groups[keyNum] != null)
        {
            // Delete previous members
            groups[keyNum].OnDestroy();
        }

        AISquad squad = new AISquad(string.Empty);
        for (i = 0; i < unitCount; i++)
        {
            c = CharacterManager.selectedUnits[i];
            squad.members.Add(c);
        }

        groups[keyNum] = squad;

        mLastGroupKeyNum = keyNum;
    }

    /// <summary>
    /// Walks the members backwards so that RemoveAt does not shift entries not yet visited. Null,
    /// collapsed and inactive members are dropped. Pressing a different key resets the cycling
    /// state. Pressing the same key again within 0.6 s starts camera tracking. For example, presses
    /// at 10.0 s and 10.4 s differ by 0.4, which is under 0.6.
    /// </summary>
    public void SelectGroup (int keyNum)
    {
        if (groups[keyNum] == null)
        {
            return;
        }

        if (groups[keyNum].members == null)
        {
            return;
        }

        int count = groups[keyNum].members.Count;
        // Clear selection
        CharacterManager.UnselectUnits(false);

        for (int i = count - 1; i > -1; i--)
        {
            if (groups[keyNum].members[i] == null)
            {
                // Member died
                groups[keyNum].members.RemoveAt(i);
                continue;
            }

            c = groups[keyNum].members[i].GetComponent<Character>();
            if (c != null)
            {
                if (c.currentState != Character.State.STATE_COLLAPSED && c.cachedGameObject.activeInHierarchy)
                {
                    c.Select();
                }
                else
                {
                    groups[keyNum].members.RemoveAt(i);
                }
            }
            else
            {
                groups[keyNum].members.RemoveAt(i);
            }
        }

        // Reset for first run
        if (mLastGroupKeyNum != keyNum)
        {
            mLastGroupCharacterInstanceID = -1;
            mLastGroupCharacterIndex = -1;
        }
        else
        {
            // Follow the active
            if (Time.time - mLastTimeGroupSelected < 0.6f)
            {
                CameraManager.instance.CameraTracking();
            }
        }

        mLastGroupKeyNum = keyNum;
        mLastTimeGroupSelected = Time.time;
		
		CharacterManager.OnSelectionChanged();
    }

    /// <summary>
    /// Marker i goes to selected unit i. Marker 0 is the clicked spot itself.
    /// </summary>
    public void Guarding (Vector3 guardPointPosition)
    {
        int unitSelectCount = CharacterManager.selectedUnits.Count;
        Vector3[] markerPoints = instance.GetMarkerPoints(unitSelectCount, guardPointPosition);

        // Tell all characters to ToggleGuardMode
        for (int i = 0; i < unitSelectCount; i++)
        {
            CharacterManager.selectedUnits[i].ToggleModeGuard(markerPoints[i]);
        }
    }

    public void AddPatrolPoint (Vector3 guardPointPosition)
    {
        int unitSelectCount = CharacterManager.selectedUnits.Count;
        Vector3[] markerPoints = instance.GetMarkerPoints(unitSelectCount, guardPointPosition);

        // Tell all characters to add a patrol point
        for (int i = 0; i < unitSelectCount; i++)
        {
            CharacterManager.selectedUnits[i].AddPatrolPoint(markerPoints[i]);
        }		
    }

    /// <summary>
    /// Returns null if no group has been used or the group is empty. Otherwise it unselects
    /// everything first. With no prior pick, it takes the first living, active member. Next scans
    /// upward from the last index and skips the last-picked instance. Previous wraps index 0 to
    /// count - 1 and scans downward. If neither finds anyone, the final loop falls back to the
    /// first living member. With members A, B, C and B last picked, Next gives C, Previous gives A,
    /// and Next from C falls back to A.
    /// </summary>
    public Character GetNextCharacterInGroup (Direction direction)
    {
		if(mLastGroupKeyNum == -1)
		{
			return null;
		}

        int count = groups[mLastGroupKeyNum].members.Count;
		
		if(count == 0)
		{
			return null;
		}
		
		// Unselected all first
		CharacterManager.UnselectUnits(true);
		
        if ((mLastGroupCharacterInstanceID == -1) || mLastGroupCharacterIndex >= count)
        {
            // Use first active
            for (int i = 0; i < count; i++)
            {
                // Don't count dead ones
                if (groups[mLastGroupKeyNum].members[i].currentState == Character.State.STATE_COLLAPSED)
                {
                    continue;
                }

                // Don't count inactive ones
                if (groups[mLastGroupKeyNum].members[i].cachedGameObject.activeInHierarchy == false)
                {
                    continue;
                }

                return SelectCharacter(i);
            }
        }

        if (direction == Direction.Next)
        {
            for (int i = mLastGroupCharacterIndex; i < count; i++)
            {
                // Don't count dead ones
                if (groups[mLastGroupKeyNum].members[i].currentState == Character.State.STATE_COLLAPSED)
                {
                    continue;
                }
                
                // Don't count inactive ones
				if (groups[mLastGroupKeyNum].members[i].cachedGameObject.activeInHierarchy == false)
                {
                    continue;
                }

                if (groups[mLastGroupKeyNum].members[i].cachedGameObject.GetInstanceID() != mLastGroupCharacterInstanceID) 
				{
					return SelectCharacter(i);
				}
            }
        }
        else if (direction == Direction.Previous)
        {
            if (mLastGroupCharacterIndex == 0)
            {
                mLastGroupCharacterIndex = count - 1;
            }

            for (int i = mLastGroupCharacterIndex; i > -1; i--)
            {
                // Don't count dead ones
                if (groups[mLastGroupKeyNum].members[i].currentState == Character.State.STATE_COLLAPSED)
                {
                    continue;
                }
                
                // Don't count inactive ones
                if (groups[mLastGroupKeyNum].members[i].cachedGameObject.activeInHierarchy == false)
                {
                    continue;
                }

                if (groups[mLastGroupKeyNum].members[i].cachedGameObject.GetInstanceID() != mLastGroupCharacterInstanceID)
				{
					return SelectCharacter(i);
				}
            }
        }

        for (int i = 0; i < count; i++)
        {
            // Don't count dead ones
            if (groups[mLastGroupKeyNum].members[i].currentState == Character.State.STATE_COLLAPSED)
            {
                continue;
            }

            // Don't count inactive ones
            if (groups[mLastGroupKeyNum].members[i].cachedGameObject.activeInHierarchy == false)
            {
                continue;
            }                                  

            return SelectCharacter(i);
        }

        // We didn't find anything
        return null;
    }

    /// <summary>
    /// Stores the index and instance ID that the next call of GetNextCharacterInGroup starts from.
    /// </summary>
    Character SelectCharacter (int index)
    {
        // Get this character and call select
        groups[mLastGroupKeyNum].members[index].Select();

        mLastGroupCharacterInstanceID = groups[mLastGroupKeyNum].members[index].cachedGameObject.GetInstanceID();
        mLastGroupCharacterIndex = index;

        if (SelectionChanged != null)
        {
            SelectionChanged();
        }

        return groups[mLastGroupKeyNum].members[index];
    }

    /// <summary>
    /// Calls RemoveMember on all ten numbered groups.
    /// </summary>
    public void RemoveMemberFromGroups (Character character)
    {
        for (int i = 0; i < 10; i++)
        {
            groups[i].RemoveMember(character);
        }
    }

    /// <summary>
    /// Slot 0 is the origin. Up to 6 points go on a ring of radius spread, up to 11 on radius 2 ×
    /// spread, and any rest on 3 × spread. Every height is sampled from the terrain. For headCount
    /// 10, slots 1 to 6 fill ring one and slots 7 to 9 go on ring two at radius 10. A supplied
    /// array shorter than headCount makes the writes throw.
    /// </summary>
    public Vector3[] GetMarkerPoints (int headCount, Vector3 origin, Vector3[] resultPoints = null, float spread = 5.0f)
    {         
        DebugManager.Log(DebugManager.DebugMode.High, "Solving crowd layout for {0} people", headCount);

        // Units will shift to these positions
        if (resultPoints == null)
        {
            resultPoints = new Vector3[headCount];
        }

        if(resultPoints.Length == 0)
        {
            Debug.Log("HERE");
            return resultPoints;
        }

        resultPoints[0] = new Vector3(origin.x, 
            Helpers.GetTerrainAltitudeAboveSeaLevel(origin.x, origin.z, 400.0f, Helpers.layerMaskTerrainWaterDefault), 
            origin.z);

        if (headCount == 1)
        {
            return resultPoints;
        }

        int level1AreaPopCap = headCount - 1;
        if (level1AreaPopCap > 6)
        {
            level1AreaPopCap = 6;
        }

        // Generate points for circle 1
        Vector2[] point1Positions = Helpers.GetPointsOnCircle(spread, level1AreaPopCap);
        for (int i = 0; i < level1AreaPopCap; i++)
        {
            resultPoints[i + 1] = new Vector3(origin.x + point1Positions[i].x,
                Helpers.GetTerrainAltitudeAboveSeaLevel(origin.x + point1Positions[i].x, 
                origin.z + point1Positions[i].y, 400.0f, Helpers.layerMaskTerrainWaterDefault), 
                origin.z + point1Positions[i].y);
        }

        if (headCount < 8)
        {
            return resultPoints;
        }

        int level2AreaPopCap = headCount - 7;
        if (level2AreaPopCap > 11)
        {
            level2AreaPopCap = 11;
        }

        Vector2[] point2Positions = Helpers.GetPointsOnCircle(spread * 2.0f, level2AreaPopCap);
        for (int i = 0; i < level2AreaPopCap; i++)
        {
            resultPoints[i + 7] = new Vector3(origin.x + point2Positions[i].x,
                Helpers.GetTerrainAltitudeAboveSeaLevel(origin.x + point2Positions[i].x, 
                origin.z + point2Positions[i].y, 400.0f, Helpers.layerMaskTerrainWaterDefault), 
                origin.z + point2Positions[i].y);
        }

        if (headCount < 19)
        {
            return resultPoints;
        }

        int level3AreaPopCap = headCount - 18;

        Vector2[] point3Positions = Helpers.GetPointsOnCircle(spread * 3.0f, level3AreaPopCap);
        for (int i = 0; i < level3AreaPopCap; i++)
        {
            resultPoints[i + 18] = new Vector3(origin.x + point3Positions[i].x,
                Helpers.GetTerrainAltitudeAboveSeaLevel(origin.x + point3Positions[i].x, 
                origin.z + point3Positions[i].y, 400.0f, Helpers.layerMaskTerrainWaterDefault), 
                origin.z + point3Positions[i].y);
        }

        return resultPoints;
    }

    /// <summary>
    /// Clearing the static instance keeps the getter from returning the destroyed object.
    /// </summary>
    void OnApplicationQuit()
    {
        if (squads != null)
        {
            squads.Clear();
            squads = null;
        }

        mInstance = null;
        DestroyImmediate(gameObject);
    }
}
