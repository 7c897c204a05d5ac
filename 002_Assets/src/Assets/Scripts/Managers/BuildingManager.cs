/*
 * Keeps a static registry of the buildings in play and answers queries over it: a random enterable
 * building, the nearest burning one, the first match by type. Buildings are matched by the
 * instance ID of their cached GameObject, so one GameObject is registered at most once. The list
 * is created only by Initialize, which the instance property does not call, so Initialize must run
 * before Add, Contains or any query. The currently selected building is also static; Select,
 * Unselect and Delete act on it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingManager : MonoBehaviour 
{
	public static List<Building> buildings;

	private static BuildingManager mInstance;
	private static bool mIsInitialize;
	private static Building mSelectedBuilding;

	private Building mBuilding;

	public static BuildingManager instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(BuildingManager)) as BuildingManager;

				if(mInstance == null)
				{
					GameObject managers = GameObject.Find("/Managers");
					
					if(managers == null) 
					{
						managers = new GameObject("Managers");
					}
				
					GameObject instance = new GameObject("BuildingManager");
					mInstance = instance.AddComponent<BuildingManager>();
					instance.transform.parent = managers.transform;
					DontDestroyOnLoad(instance);
				}
			}
			return mInstance;
		}
	}

	void Awake()
	{
		useGUILayout = false;
	}

	public void Initialize()
	{
		if(mIsInitialize) return;

		buildings = new List<Building>();
		
		mIsInitialize = true;
	}

	public static void Add(Building building)
	{
		if(Contains(building)) return;
		buildings.Add(building);
	}

	/// <summary>
	/// Cleans up the building's specialists, work points, occupants and pathfinding data before it
	/// leaves the list; nothing happens if it is not registered.
	/// </summary>
	public static void Remove(Building building)
	{				
		int instanceID = building.cachedGameObject.GetInstanceID();
		int count = buildings.Count;
		for(int i = 0; i < count; i++)
		{
			if(buildings[i].cachedGameObject.GetInstanceID() == instanceID)
			{
				CharacterManager.RehouseSpecialists(building);
				building.CancelWorkPoints();
				CharacterManager.EvacuateBuilding(building);		
				building.RefreshAstarData();								
				buildings.RemoveAt(i);				
				break;
			}
		}		
	}
	
	public static bool Contains(Building building)
	{
		int instanceID = building.cachedGameObject.GetInstanceID();
		int count = buildings.Count;
		for(int i = 0; i < count; i++)
		{
			if(buildings[i].cachedGameObject.GetInstanceID() == instanceID)
			{
				return true;
			}
		}		
		return false;
	}

	/// <summary>
	/// Makes at most four random draws, and the same building may be drawn more than once: count
	/// reaches 5 on the fifth pass and returns null. A draw is accepted when the NPC's
	/// classification may live there, the building's component ID differs from optionalResidenceID
	/// (0 means no exclusion), it is constructed and its door is unlocked. It returns the door
	/// transform of the accepted building.
	/// </summary>
	public Transform GetRandomBuilding(Transform npc, int optionalResidenceID)
	{		
		DebugManager.Log(DebugManager.DebugMode.High, "BuildingManager->GetRandomBuilding()");
		bool found = false;
		int index = 0;
		int count = 0;
		while(!found)
		{
			count++;
			if(count == 5 || buildings.Count == 0) return null;
			
			index = Random.Range(0, buildings.Count);
			mBuilding = buildings[index];
			if(mBuilding == null) continue;
			if(!mBuilding.IsAllowedResident(npc.GetComponent<Character>().classification.classificationType)) continue;

			if(optionalResidenceID == 0)
			{
				found = true;
			}
			else if(mBuilding.GetInstanceID() != optionalResidenceID)
			{
				found = true;
			}
			
			if(mBuilding.state != Building.ConstructionState.CONSTRUCTED)
			{
				found = false;
			}

			if(!mBuilding.isDoorUnlocked)
			{
				found = false;
			}
		}		
		return mBuilding.door;
	}

	/// <summary>
	/// Only buildings of the character's faction that are burning and have a dowse point count, and
	/// by default only those whose dowse point is not reserved. Squared distance gives the same
	/// ordering without a square root; index stays -1 and null is returned when none qualifies.
	/// </summary>
	public static Building GetNearestIgnited(Character c, bool unreservedOnly = true)
	{
		int i,
			count = buildings.Count,
			index = -1;
		float d;
		float distance = Mathf.Infinity;
		for(i = 0; i < count; i++)
		{
			if(buildings[i].faction != c.faction) continue;
			if(!buildings[i].isIgnited) continue;
			if(buildings[i].dowsePoint == null) continue;
			if(unreservedOnly && buildings[i].dowsePoint.state == WorkPoint.State.Reserved) continue;

			d = (buildings[i].cachedTransform.position - c.cachedTransform.position).sqrMagnitude;
			if(d < distance)
			{
				distance = d;
				index = i;
			}					
		}	
			
		return index > - 1 ? buildings[index] : null;
	}
	
	/// <summary>
	/// Returns the first match in list order, not the nearest; an excludeInstanceID of 0 or less
	/// excludes nothing, and it is compared with the GameObject instance ID.
	/// </summary>
	public static Building GetBuildingByType(ClassificationManager.ClassificationType type, Building.ConstructionState constructionState, int excludeInstanceID = 0, bool onlyWithSpecialistVacancies = false)
	{
		int count = buildings.Count;
		for(int i = 0; i < count; i++)
		{
			if(buildings[i].classification.classificationType == type)
			{				
				if(!buildings[i].cachedGameObject.activeSelf) continue;
				if(buildings[i].state != constructionState) continue;				
				if(excludeInstanceID > 0 && buildings[i].cachedGameObject.GetInstanceID() == excludeInstanceID) continue;				
				if(onlyWithSpecialistVacancies && !buildings[i].hasSpecialistVacancies) continue;
				return buildings[i];
			}
		}
		return null;
	}

	public static void TownWells(AIFactionBias.Faction faction, WorkPoint.State state)
	{
		int count = buildings.Count;
		for(int i = 0; i < count; i++)
		{
			if(buildings[i].faction != faction) continue;
			if(buildings[i].classification.classificationType != ClassificationManager.ClassificationType.BuildingHumanWell) continue;

			// Reserved cranks keep their state, so wells already claimed are left as they are. The
			// cast assumes every building classified as a human well is a BuildingWell.
			if((buildings[i] as BuildingWell).workPointHandleCrank.state != WorkPoint.State.Reserved)
			{				
				(buildings[i] as BuildingWell).workPointHandleCrank.ChangeState(state, true);
			}
		}
	}

	/// <summary>
	/// Only reports buildings still registered in the UNASSIGNED state and does not remove them;
	/// the actual deletion applies only to the selected building, when it can be demolished.
	/// </summary>
	public static void Delete()
	{		
		int count = buildings.Count;
		for(int i = 0; i < count; i++)
		{
			if(buildings[i].state == Building.ConstructionState.UNASSIGNED)
			{
				DebugManager.Error(string.Format("{0} has stateus REPOOLED but is in BuildingManager.buildings", buildings[i].cachedName));
			}
		}

		if(mSelectedBuilding && mSelectedBuilding.isDemolishable) mSelectedBuilding.Demolish();
	}

	public static void Select(Building building)
	{
		// Unselecting first lets the previous building run its own Unselect before the reference
		// is replaced.
		Unselect();
		mSelectedBuilding = building;
	}

	public static void Unselect()
	{
		if(mSelectedBuilding) mSelectedBuilding.Unselect();
		mSelectedBuilding = null;
	}

	void OnApplicationQuit()
	{
		if(buildings != null)
		{
			buildings.Clear();
			buildings = null;
		}

		DestroyImmediate(gameObject);
	}
}
