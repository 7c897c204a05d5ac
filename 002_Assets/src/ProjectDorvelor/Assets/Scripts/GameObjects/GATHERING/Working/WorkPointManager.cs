using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The workpoint manager handles automating the management of all resource gathering locations
/// it will automatically find working sites and link them to work sites
/// </summary>
public class WorkPointManager : MonoBehaviour
{
	public static WorkPointManager instance;
	public bool isInitialized = false;

    #region PRIVATE VARIABLES
	Character c;
	Building b;
	InventoryItem item;

    //Construction Points
    List<WorkPoint> lstConstructionPointHammering = null;
    List<WorkPoint> lstConstructionPointRepair = null;
    List<WorkPoint> lstConstructionPointSawing = null;
    //Drop Off Points
    List<WorkPoint> lstDropOffPoint = null;
    //Egg
    List<WorkPoint> lstEgg = null;
    //Milk
    List<WorkPoint> lstMilk = null;
    //IronOre
    List<WorkPoint> lstIronOre = null;
    //BlacksmithSmelter
    List<WorkPoint> lstBlacksmithSmelter = null;
    //BlacksmithAnvil
    List<WorkPoint> lstBlacksmithAnvil = null;
    //BlacksmithWaterBarrel
    List<WorkPoint> lstBlacksmithWaterBarrel = null;
    //FarmingTilling
    List<WorkPoint> lstFarmingTilling = null;
    //FarmingScattering
    List<WorkPoint> lstFarmingScattering = null;
    //FarmingReaping
    List<WorkPoint> lstFarmingReaping = null;
    //FarmingMilling
    List<WorkPoint> lstFarmingMilling = null;
    //Merchant
    List<WorkPoint> lstMerchant = null;
    //Pray
    List<WorkPoint> lstPray = null;
    //Tree
    List<WorkPoint> lstTree = null;
    //Stone
    List<WorkPoint> lstStone = null;
    //Stonecarving
    List<WorkPoint> lstStonecarving = null;
    //Wheat
    List<WorkPoint> lstWheat = null;
    //Honeycomb
    List<WorkPoint> lstHoneycomb = null;
    //Sitting
    List<WorkPoint> lstSitting = null;
    //Tavern
    List<WorkPoint> lstTavernConversation = null;
    List<WorkPoint> lstTavernServing = null;
    List<WorkPoint> lstTavernTableCleaning = null;
    //Woodcutter
    List<WorkPoint> lstWoodcutterLever = null;
    List<WorkPoint> lstWoodcutterLumberPush = null;
    List<WorkPoint> lstWoodcutterLumberPickup = null;

    List<WorkPoint> lstSleep = null;
	List<WorkPoint> lstCook = null;
	List<WorkPoint> lstEmptyField = null;
	List<WorkPoint> lstDrinkingWater = null;
	List<WorkPoint> lstDowse = null;
	#endregion
	#region PUBLIC VARIABLES
	public List<WorkPoint> mAvailableWork; //Contains all work points that are currently enabled and available to be worked
	#endregion
    #region ENUMS
    //Each tag corresponds to part of a facility on the map, these may include multiple resource points (so multiple bits of each type of workpoint)
    //Each assigned to *this* manager
    public enum ResourceType : byte {
        ConstructionPointHammering,
        ConstructionPointSawing,
        Egg,
        Milk,
        Wood, //This is the tree resource/harvesting spot, not the inventory resource
        IronOre,
        Honeycomb,
        BlacksmithSmelter,
        BlacksmithAnvil,
        BlacksmithWaterBarrel,
        Stone,
        Wheat,
        Sleep,
        Cook,
        EmptyField, //Where the farmer plants seeds
        DrinkingWater, //Where the players drink, it doesn't dispense water, it just signals for a dowser
        Dowse, //Where the dowser stands
        TavernConversation, //This is to allow villagers to communicate and socialize
        TavernServing, //This is to allow villagers to serve customers
        TavernTableCleaning, //This is to allow villagers to clean tables
        Sitting, //This is to allow villagers to sit down
        WoodcutterLever, 
        WoodcutterLumberPush, 
        WoodcutterLumberPickup, 
        Mead, //Mead barrel for Tavern
        DropOffPoint, 
        ConstructionPointRepair,
        Stonecarving,
        FarmingTilling,
        FarmingScattering,
        FarmingReaping,
        Merchant,
        Pray, //Naiad altar pray action
        FarmingMilling
    }
    #endregion
	#region METHODS
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize(){
		isInitialized = true;
		//Work Points
		AutoPopulateList(ResourceType.DropOffPoint.ToString());
		AutoPopulateList(ResourceType.Milk.ToString());
		AutoPopulateList(ResourceType.IronOre.ToString());
		AutoPopulateList("Tree");
		AutoPopulateList(ResourceType.Stone.ToString());
		AutoPopulateList(ResourceType.Wheat.ToString());
		AutoPopulateList(ResourceType.Sleep.ToString());
		AutoPopulateList(ResourceType.Cook.ToString());
		AutoPopulateList(ResourceType.EmptyField.ToString());
		AutoPopulateList(ResourceType.DrinkingWater.ToString());
		AutoPopulateList(ResourceType.Dowse.ToString());
		AutoPopulateList(ResourceType.Honeycomb.ToString());
		AutoPopulateList(ResourceType.Sitting.ToString());
		AutoPopulateList(ResourceType.WoodcutterLever.ToString());
		AutoPopulateList(ResourceType.WoodcutterLumberPush.ToString());
		AutoPopulateList(ResourceType.WoodcutterLumberPickup.ToString());

        //Available Points
        mAvailableWork = new List<WorkPoint>();

        //Set flag to true
        isInitialized = true;
	}
	public void Add(string tagName,WorkPoint resource){
		if (!isInitialized){return;}
		int idx = -1;
		if (!Helpers.Contains(GetWorkPointList(tagName),resource.cachedGameObject.GetInstanceID(),out idx))
			GetWorkPointList(tagName).Add(resource);
		else
			if (idx == -1){
				DebugManager.Warn ("WorkPointManager.Add()-> unhandled tagName {0}",tagName);
			}
	}
    public void Remove(string tagName, WorkPoint resource)
    {
		if (!isInitialized){return;}
		int idx = -1;
		if (Helpers.Contains(GetWorkPointList(tagName),resource.cachedGameObject.GetInstanceID(),out idx))
			GetWorkPointList(tagName).RemoveAt(idx);
    }
    public List<WorkPoint> GetWorkPointList(string tagName)
    {
        switch(tagName)
        {
            case "ConstructionPointHammering": return lstConstructionPointHammering;
            case "ConstructionPointRepair": return lstConstructionPointRepair;
            case "ConstructionPointSawing": return lstConstructionPointSawing;
            case "Dowse": return lstDowse;
            case "DrinkingWater": return lstDrinkingWater;
            case "DropOffPoint": return lstDropOffPoint;
            case "Egg": return lstEgg;
            case "FarmingTilling": return lstFarmingTilling;
            case "FarmingScattering": return lstFarmingScattering;
            case "FarmingReaping": return lstFarmingReaping;
            case "FarmingMilling": return lstFarmingMilling;
            case "Merchant": return lstMerchant;
            case "IronOre": return lstIronOre;
            case "BlacksmithAnvil": return lstBlacksmithAnvil;
            case "BlacksmithSmelter": return lstBlacksmithSmelter;
            case "BlacksmithWaterBarrel": return lstBlacksmithWaterBarrel;
            case "Honeycomb": return lstHoneycomb;
            case "Milk": return lstMilk;
            case "Pray": return lstPray;
            case "Stone": return lstStone;
            case "Stonecarving": return lstStonecarving;
            case "Tree": return lstTree;
            case "Wheat": return lstWheat;
            case "Sleep": return lstSleep;
            case "Cook": return lstCook;
            case "TavernConversation": return lstTavernConversation;
            case "TavernServing": return lstTavernServing;
            case "TavernTableCleaning": return lstTavernTableCleaning;
            case "Sitting": return lstSitting;
            case "WoodcutterLever": return lstWoodcutterLever;
            case "WoodcutterLumberPush": return lstWoodcutterLumberPush;
            case "WoodcutterLumberPickup": return lstWoodcutterLumberPickup;
            case "EmptyField": return lstEmptyField;
            default:
                DebugManager.Error("WorkPointManager::GetWorkPointList unhandled tagName {0} ", tagName);
                return null;
        }
    }
    /// <summary>
    /// Finds the nearest unreserved work point.
    /// </summary>
    /// <returns>The nearest unreserved work point, or null if none is found</returns>
    /// <param name="searcher">character that is searching.</param>
    /// <param name="type">The workPoint classificationType if searching will return all workpoints that match the classificationType</param>
    /// <param name="maxRange">If <=0 any range will be checked, else check for workpoints up to X units away</param>
    public WorkPoint FindNearestUnreservedByTag(Character searcher, ClassificationManager.ClassificationType type,float maxRange = 0f)
	{
		int idxToReturn = -1;
		float nearestDistance = Mathf.Infinity;
		float d = 0f;
        float rangeCheck = maxRange * maxRange;
        Vector3 v = searcher.cachedTransform.position;
        for(int i = 0, iLen = mAvailableWork.Count; i < iLen; i++) {
            if(mAvailableWork[i].classification.classificationType != type) continue;
			if (!mAvailableWork[i].IsNavigableTo) continue;
            if(mAvailableWork[i].state != WorkPoint.State.Enabled) continue;
            if(mAvailableWork[i].faction != searcher.faction && mAvailableWork[i].faction != AIFactionBias.Faction.Neutral) continue;
            if(!mAvailableWork[i].cachedGameObject.activeInHierarchy) continue;

            d = (v - mAvailableWork[i].cachedTransform.position).sqrMagnitude;
			if (d < nearestDistance) {
                if(rangeCheck > 0 && d > rangeCheck) continue;

				nearestDistance = d;
				idxToReturn = i;
			}
        }
        if(idxToReturn > -1)
            return mAvailableWork[idxToReturn];
        else
            return null;
    }
	/// <summary>
	/// Finds the nearest unreserved by tag.
	/// </summary>
	/// <returns>The nearest unreserved work point, or null if none is found</returns>
	/// <param name="searcher">Searcher.</param>
	/// <param name="type">Type.</param>
	/// <param name="maxRange">Max range.</param>
	public WorkPoint FindNearestUnreservedByTag(Building searcher,ClassificationManager.ClassificationType type,float maxRange)
	{
        int idxToReturn = -1;
        float d = 0f;
        float rangeCheck = maxRange * maxRange;
        Vector3 v = searcher.cachedTransform.position;
        for(int i = 0, iLen = mAvailableWork.Count; i < iLen; i++) {
            if(mAvailableWork[i].classification.classificationType != type) continue;
			if (!mAvailableWork[i].IsNavigableTo) continue;
            if(mAvailableWork[i].state != WorkPoint.State.Enabled) continue;
            if(searcher.faction != mAvailableWork[i].faction && mAvailableWork[i].faction != AIFactionBias.Faction.Neutral) continue;

			d = (v - mAvailableWork[i].cachedTransform.position).sqrMagnitude;
			if (d < rangeCheck) {
				if (type == ClassificationManager.ClassificationType.WorkPointTree) {
					if ((mAvailableWork[i] as WorkPointTree).resourceCountPerPrefab == 0) continue;
				}
				rangeCheck = d;
				idxToReturn = i;
			}
		}
		if (idxToReturn != -1)
			return mAvailableWork [idxToReturn];
		else {
			return null;
		}
	}
	public WorkPoint FindNearestUnreservedByTag(Building searcher,string tagName,float maxRange)
    {
        List<WorkPoint> lst = GetWorkPointList(tagName);

        //Find Nearest
        int idxToReturn = -1;
        float rangeCheck = maxRange*maxRange;
        Vector3 v = searcher.cachedTransform.position;
        float d = 0f;
        int cachedCount = lst.Count;

        for(int i = 0; i < cachedCount; i++)
        {
            if (!lst[i].IsNavigableTo) continue;
            if(lst[i].state != WorkPoint.State.Enabled) continue;
            if(searcher.faction != lst[i].faction && lst[i].faction != AIFactionBias.Faction.Neutral) continue;

            d = (v - lst[i].cachedTransform.position).sqrMagnitude;

            if(d < rangeCheck)
            {
                rangeCheck = d;
                idxToReturn = i;
            }
        }

        if(idxToReturn != -1)
            return lst[idxToReturn];
        else
            return null;
	}
	public void OnStateChanged(WorkPoint obj)
	{
		obj.ProgressReset();
		switch(obj.state)
		{
			case WorkPoint.State.Enabled:
				AvailableWorkAdd (obj);
				//Shortcut - any worker with an idle job is instantly given this job (avoids delay in checking)
				if(obj.priority > 0)
				{
					c = FindWorker(obj);
					if(c != null)
						c.GetNextTask(obj);
				}
				break;
			case WorkPoint.State.Disabled:
			case WorkPoint.State.Reserved:
				AvailableWorkRemove (obj);
				break;
		}
	}
    #endregion
	#region MONOBEHAVIOUR METHODS
	void Awake(){
		instance = this;
		this.useGUILayout = false;
		//Initialize all of the lists
		lstBlacksmithAnvil = new List<WorkPoint> ();
		lstBlacksmithSmelter = new List<WorkPoint> ();
		lstBlacksmithWaterBarrel = new List<WorkPoint> ();
		lstCook = new List<WorkPoint> ();
		lstConstructionPointHammering = new List<WorkPoint> ();
		lstConstructionPointRepair = new List<WorkPoint> ();
		lstConstructionPointSawing = new List<WorkPoint> ();
		lstDowse = new List<WorkPoint> ();
		lstDrinkingWater = new List<WorkPoint> ();
		lstDropOffPoint = new List<WorkPoint> ();
		lstEgg = new List<WorkPoint> ();
		lstEmptyField = new List<WorkPoint> ();
		lstFarmingTilling = new List<WorkPoint> ();
		lstFarmingScattering = new List<WorkPoint> ();
		lstFarmingReaping = new List<WorkPoint> ();
		lstFarmingMilling = new List<WorkPoint> ();
		lstMerchant = new List<WorkPoint> ();
		lstHoneycomb = new List<WorkPoint> ();
		lstIronOre = new List<WorkPoint> ();
		lstMilk = new List<WorkPoint> ();
		lstPray = new List<WorkPoint> ();
		lstTree = new List<WorkPoint> ();
		lstSitting = new List<WorkPoint> ();
		lstSleep = new List<WorkPoint> ();
		lstStone = new List<WorkPoint> ();
		lstStonecarving =  new List<WorkPoint> ();
		lstTavernConversation = new List<WorkPoint> ();
		lstTavernServing = new List<WorkPoint>();
		lstTavernTableCleaning = new List<WorkPoint> ();
		lstWheat = new List<WorkPoint> ();
		lstWoodcutterLever = new List<WorkPoint> ();
		lstWoodcutterLumberPush = new List<WorkPoint> ();
		lstWoodcutterLumberPickup = new List<WorkPoint> ();
	}
	void AutoPopulateList(string tagName){
		//Used to auto-populate list with all instances of a tag, eg: Workpoints, etc
		GameObject[] gos = GameObject.FindGameObjectsWithTag (tagName);
		WorkPoint obj;
		for (int i = 0, iLen = gos.Length; i < iLen; i++) {
			obj = gos [i].GetComponent<WorkPoint> ();
			if (obj == null) {
				Debug.LogError ("An object tagged with '" + tagName + "' is missing the WorkPoint component->" + gos [i].name);
				continue;
			}
			Add (tagName, obj);
		}
		obj = null;
		gos = null;
	}

	Character FindWorker(WorkPoint obj)
	{
		int cachedCount = CharacterManager.actors.Count;
		int idx = -1;
		float nearestDistance = Mathf.Infinity;
		for (int i = 0; i < cachedCount; i++) {
			if (CharacterManager.actors [i].faction != obj.faction)
				continue;
			if (!CharacterManager.actors [i].isBusy) {
				//Make sure the worker is one that can do jobs that will work me
				if (!Helpers.Contains (obj.characterTypesWhoCanWorkMe, CharacterManager.actors [i].classification.classificationType))
					continue;

				//Worker is idle
				float d = (obj.cachedTransform.position - CharacterManager.actors [i].cachedTransform.position).sqrMagnitude;
				if (d < nearestDistance) {
					nearestDistance = d;
					idx = i;
				}
			}
		}
		return (idx > -1) ? CharacterManager.actors [idx] : null;
	}
	void OnDestroy()
	{
		//Lists
		lstConstructionPointHammering.Clear ();
		lstConstructionPointRepair.Clear ();
		lstConstructionPointSawing.Clear ();
		lstDowse.Clear ();
		lstDrinkingWater.Clear ();
		lstDropOffPoint.Clear ();
		lstEgg.Clear ();
		lstMilk.Clear ();
		lstIronOre.Clear ();
		lstBlacksmithAnvil.Clear ();
		lstBlacksmithSmelter.Clear ();
		lstBlacksmithWaterBarrel.Clear ();
		lstFarmingTilling.Clear ();
		lstFarmingScattering.Clear ();
		lstFarmingReaping.Clear ();
		lstFarmingMilling.Clear ();
		lstMerchant.Clear ();
		lstPray.Clear ();
		lstTree.Clear ();
		lstStone.Clear ();
		lstStonecarving.Clear ();
		lstWheat.Clear ();
		//Nullify
		lstConstructionPointHammering = null;
		lstConstructionPointSawing = null;
		lstEgg =null;
		lstMilk = null;
		lstIronOre = null;
		lstTree = null;
		lstStone = null;
		lstWheat = null;
		lstHoneycomb = null;
		lstTavernConversation = null;
		lstTavernServing = null;
		lstTavernTableCleaning = null;
		lstSitting = null;
	}
	#endregion
	#region AVAILABLE JOB METHODS
	public bool AvailableWorkContains(WorkPoint obj)
	{
		int cachedCount = mAvailableWork.Count;
		int iid = obj.cachedGameObject.GetInstanceID();
		for (int i = 0; i < cachedCount; i++)
			if (mAvailableWork[i].cachedGameObject.GetInstanceID() == iid) return true;
		return false;
	}
	public void AvailableWorkAdd(WorkPoint obj)
	{
		if (obj.classification.classificationType == ClassificationManager.ClassificationType.WorkPointDropOffPoint) return;
		if (!AvailableWorkContains(obj))
			mAvailableWork.Add (obj);
	}
	public void AvailableWorkRemove(WorkPoint obj)
	{
		if (obj.classification.classificationType == ClassificationManager.ClassificationType.WorkPointDropOffPoint) return;
		int cachedCount = mAvailableWork.Count;
		int iid = obj.cachedGameObject.GetInstanceID();
		for (int i = 0; i < cachedCount; i++)
		{
			if (mAvailableWork[i].cachedGameObject.GetInstanceID() == iid)
			{
				mAvailableWork.RemoveAt(i);
				return;
			}
		}
	}
	#endregion
	#region WORKPOINT INITIALIZATION
	/// <summary>
	/// Initilizes the workpoint - The workpoint manager subscribes to state changed events, sets isInitialized flag and 
	/// sets classificationType and stores it in the various state machine lists
	/// </summary>
	/// <param name="obj">Object.</param>
	public void WorkPointInitialize(WorkPoint obj)
	{
		//Subscribe to event
		obj.StateChanged += OnStateChanged;
		//Mark the workpoint as initialized
		obj.isInitialized = true;
		//Determine and store the classification type
		switch(obj.tag)
		{
			case "BlacksmithAnvil": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointBlacksmithAnvil; break;
			case "BlacksmithSmelter": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointBlacksmithSmelter; break;
			case "BlacksmithWaterBarrel": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointBlacksmithWaterBarrel;break;
			case "ConstructionPointHammering": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointConstructionPointHammering; break;
			case "ConstructionPointRepair": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointConstructionPointRepair; break;
			case "ConstructionPointSawing": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointConstructionPointSawing; break;
			case "Cook":obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointCook; break;
			case "Dowse": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointDowse; break;
			case "DrinkingWater": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointDrinkingWater; break;
			case "DropOffPoint": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointDropOffPoint; break;
			case "Egg": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointEgg; break;
			case "EmptyField": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointEmptyField; break;
			case "FarmingTilling": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointFarmingTilling; break;
			case "FarmingScattering": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointFarmingScattering; break;
			case "FarmingReaping": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointFarmingReaping; break;
			case "FarmingMilling": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointFarmingMilling;break;
			case "Merchant": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointMerchant; break;
			case "Milk": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointMilk; break;
			case "Pray": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointPray; break;
			case "Tree": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointTree; break;
			case "Honeycomb": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointHoneycomb;break;
			case "IronOre": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointIronOre; break;
			case "Stone": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointStone; break;
			case "Stonecarving": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointStoneCarving; break;
			case "TavernConversation": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointTavernConversation; break;
			case "TavernServing": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointTavernServing; break;
			case "TavernTableCleaning": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointTavernTableCleaning; break;
			case "Wheat": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointWheat; break;
			case "Sleep":obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointSleep; break;
			case "Sitting": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointSitting; break;
			case "WoodcutterLever": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointWoodcutterLever;break;
			case "WoodcutterLumberPush": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointWoodcutterLumberPush;break;
			case "WoodcutterLumberPickup": obj.classification.classificationType = ClassificationManager.ClassificationType.WorkPointWoodcutterLumberPickup; break;
		}
	}
	/// <summary>
	/// Work point harvest.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void WorkPointHarvest(WorkPoint obj,Transform assignedWorker)
	{
		obj.TaskStartedAtTime = Time.time;
		obj.worker = assignedWorker;
		if (obj.worker == null) {
			Debug.LogError ("Worker cannot be null!");
			Debug.Break ();
		}
		//Set Animation & Time Duration if found, else just time duration
		CheckCharacterHasRequiredAnimations(obj,obj.animationIntro);
		CheckCharacterHasRequiredAnimations(obj,obj.animationLoop);
		CheckCharacterHasRequiredAnimations(obj,obj.animationOutro);
		//Check if orientation is required (mostly for crafting tasks)
		if (obj.IsOrientationRequired){
			obj.worker.rotation = obj.cachedTransform.rotation;
			//Additionally position Character on the work point
			obj.worker.position = obj.cachedTransform.position;
		}
		switch(obj.cachedGameObject.tag)
		{
			case "BlacksmithAnvil":
			case "BlacksmithSmelter":
			case "BlacksmithWaterBarrel":
			case "ConstructionPointHammering":
			case "ConstructionPointRepair":
			case "ConstructionPointSawing":
			case "Cook":
			case "Dowse":
			case "Egg":
			case "FarmingTilling":
			case "FarmingScattering":
			case "FarmingReaping":
			case "FarmingMilling":
			case "Honeycomb":
			case "IronOre":
			case "Milk":
			case "Pray":
			case "Tree":
			case "Sleep":
			case "Sitting":
			case "Stone":
			case "Stonecarving":
			case "TavernConversation":
			case "TavernServing":
			case "TavernTableCleaning":
			case "WoodcutterLever":
			case "WoodcutterLumberPush":
			case "WoodcutterLumberPickup":
				obj.worker.GetComponent<Character>().Work(obj.taskAnimation,true);
				break;
			case "DrinkingWater":
				obj.worker.GetComponent<Character>().Work(obj.taskAnimation,true);
				//Setup a timer to simulate a delay and bring back the worker
				obj.Invoke("HarvestComplete",obj.TaskDuration); 
				//Turn on the particle fx on the front of the well
				obj.cachedTransform.parent.parent.GetComponent<Building>().SetAnimationState(true);
				break;
			case "DropOffPoint":
				obj.HarvestComplete ();
				break;
			case "Merchant":
				//No work required, simply harvest it
				obj.HarvestComplete();
				break;
		}
	}
	
	/// <summary>
	/// Checks that the reserving character has the required animation, adding it from the animation cache if it is missing
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="animationName">Animation name.</param>
	void CheckCharacterHasRequiredAnimations(WorkPoint obj, string animationName)
	{
		//Sometimes you may want to take an animation variant, this is where you use "_?" within the string and every variant of it will be checked
		//eg: work_sitting_? checks work_sitting_{sitdown,chillin,cold,lounging,thinker,standup}
		if (!string.IsNullOrEmpty (animationName) && animationName.Contains ("_?")) {
			switch(animationName) {
				case "work_sitting_?":
					CheckCharacterHasRequiredAnimations (obj, "work_sitting_sitdown");
					CheckCharacterHasRequiredAnimations (obj, "work_sitting_chillin");
					CheckCharacterHasRequiredAnimations (obj, "work_sitting_cold");
					CheckCharacterHasRequiredAnimations (obj, "work_sitting_lounging");
					CheckCharacterHasRequiredAnimations (obj, "work_sitting_thinker");
					CheckCharacterHasRequiredAnimations (obj, "work_sitting_standup");
					break;
			}
			return;
		}
		if (!string.IsNullOrEmpty (animationName) && obj.reserver != null) {
			//Goblins will have their animationName changed to goblin_{animationName}
			if (obj.reserver.faction == AIFactionBias.Faction.Goblin || obj.reserver.faction == AIFactionBias.Faction.Dwarven) {
				animationName = "goblin_" + animationName;
			}
			//If character does not have required animation
			if (obj.reserver.aiAnimation.cachedAnimation [animationName] == null) {
				DebugManager.Log (DebugManager.DebugMode.Low, string.Format("{0} does not have animation {1}, adding it from the cache",obj.reserver.cachedName,animationName));
				//check if it exists in the stored animation clips
				if (AnimationManager.cache.ContainsKey (animationName)) {
					CharacterManager.instance.AddAnimation (obj.reserver, AnimationManager.cache[animationName]);
				} else {
					DebugManager.Warn (string.Format("AnimationManager.cache does not contain animation {0}", animationName));
                }
            }
		}
	}
	/// <summary>
	/// Cancels the work point: resets its machine, cancels a pending harvest, stops the particle effects and unreserves it
	/// </summary>
	/// <param name="obj">Object.</param>
	public void WorkPointCancel(WorkPoint obj)
	{
		if(obj.state == WorkPoint.State.Reserved && obj.parentBuilding != null && obj.parentBuilding is IMachine) {
			(obj.parentBuilding as IMachine).MachineReset();
		}
		//Cancel outstanding invokations
		if (obj.IsInvoking ("HarvestComplete")) {
			obj.CancelInvoke ("HarvestComplete");
			//Stop any audio source
			if (obj.animationSound != null) {
				obj.animationSound.Stop ();
				obj.animationSound.gameObject.GetComponent<ObjectPoolSoundEffect> ().Reset ();
			}
		}
		obj.ParticleFXStopStart (false);
		WorkPointUnreserve (obj);
	}
	/// <summary>
	/// Work point unreserve - releases it
	/// </summary>
	/// <param name="obj">Object.</param>
	public void WorkPointUnreserve(WorkPoint obj)
	{
		obj.worker = null;
		obj.reserver = null;
		if (obj.state == WorkPoint.State.Reserved) {
			if (obj.parentBuilding != null) {
				//Make sure it exists (didn't get destroyed)
				if (obj.parentBuilding.state != Building.ConstructionState.DESTROYED) {
					obj.ChangeState (obj.stateOnCancel, true);
				} else {
					//Building has been destroyed
					obj.ChangeState (WorkPoint.State.Disabled, true);
				}
			} else {
				obj.ChangeState (obj.stateOnCancel, true);
			}
		}
	}
	/// <summary>
	/// Works the point harvest complete.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void WorkPointHarvestComplete(WorkPoint obj)
	{
		obj.ParticleFXStopStart (false);
		switch(obj.cachedGameObject.tag)
		{
			case "ConstructionPointHammering": obj.ConstructionPoint(); break;
			case "ConstructionPointRepair": obj.ReleaseToRallyPoint(WorkPoint.State.Disabled); break;
			case "ConstructionPointSawing": obj.ConstructionPoint(); break;
			case "Cook": obj.ReleaseToRallyPoint(obj.stateAtStartup); break;
			case "Dowse": obj.Dowse(); break;							
			case "DrinkingWater": obj.DrinkingWater(); break;
			case "Egg": obj.StartCoroutine(obj.EatEgg()); break;
			case "FarmingMilling": ((obj.parentBuilding as BuildingWindmill)).MachineReset(); break;
			case "FarmingScattering": obj.ReleaseToRallyPoint(obj.stateAtStartup); break;
			case "FarmingReaping": (obj.parentBuilding as BuildingFarmersField).MachineReset(); break;
			case "Merchant": obj.ReleaseToRallyPoint(WorkPoint.State.Enabled); break;
			case "Pray": obj.ReleaseToRallyPoint(WorkPoint.State.Enabled); break;
			case "Tree": 
				//Hack-fix for woodcutter lever harvesting
				if (obj.animationObject == null)
					obj.animationObject = obj.cachedTransform;
				(obj as WorkPointTree).lumberCamp.ExtractResource (); //To building
				//One resource has been gathered
				obj.resourceCountPerPrefab--;
				//Tree is now fully felled
				if(obj.resourceCountPerPrefab == 0){
                    iTween.RotateTo(obj.animationObject.gameObject, iTween.Hash("z", 90f, "time", 3.3f, "easetype", "easeInQuart"));
					obj.Invoke ("FellTree",3.3f);
					SoundManager.instance.Play(SoundManager.instance.sfxClips["foley/resources/resource_special_felling"] as AudioClip,obj.cachedTransform.position,1f);
				}else{ //Tree still has resources - just invoke it later
					obj.Invoke ("FellTree", 3.3f);
				}
				break;
			//Simple release to idle
			case "BlacksmithSmelter": case "BlacksmithAnvil": case "BlacksmithWaterBarrel":
			case "FarmingTilling": 
			case "Honeycomb": 
			case "Sitting": case "Sleep": case "Stonecarving":
			case "TavernConversation": case "TavernServing": case "TavernTableCleaning": 
			case "WoodcutterLever": case "WoodcutterLumberPush": case "WoodcutterLumberPickup": 
				obj.ChangeState (obj.stateAtStartup, true);
				obj.reserver = null;
				obj.Unreserve ();
				break;
			case "Milk": 
			case "Stone":
				obj.ChangeState (WorkPoint.State.Enabled, true);
				obj.reserver = null;
				obj.Unreserve ();
				break;
			case "DropOffPoint": break; //No Action
		}
	}
	/// <summary>
	/// Releases the WorkPointTree (tree) from logging to idle and removes it from existence
	/// </summary>
	public void WorkPointFellTree(WorkPoint obj)
	{
		if (obj.resourceCountPerPrefab == 0) {
			//Control process, remove it from the lists and remove it from existence as is the design of the game when trees are shaken
			//Also the particle fx will be done on the animation event
			if (obj.IsDestroyedOnHarvesting) {
                //Disable workpoint
                obj.ChangeState (WorkPoint.State.Disabled, true);
			}
			base.StartCoroutine ((obj as WorkPointTree).Felled ());
		}
		//Play a sound
		SoundManager.instance.Play(SoundManager.instance.sfxClips["foley/resources/resource_wood_gather"] as AudioClip,obj.cachedTransform.position,1f);
		//Create Wood & Send worker back home
		WorkPointSendWorkerHome(obj,"Wood");
	}
	/// <summary>
	/// Work point construction point. Releases to the rally point after adjusting the construction point of the parent building.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void WorkPointConstructionPoint(WorkPoint obj)
	{
		//Control process, disable the workpoint if it is destroyed on harvesting
		if (obj.IsDestroyedOnHarvesting) {
            //Disable workpoint
            obj.ChangeState (WorkPoint.State.Disabled, true);
		}
        c = obj.worker.GetComponent<Character>();
        c.reservedWorkPoint = null;
		c.HideAllTools ();
		c.Stop ();
        //Check if theres a chained resource
        //If its null then force a rethink
        if(obj.chainedResource == null)
        {
            c.ForceRethink();
        } else {
            //Set the chained resource as available again
            WorkPoint.State chainedPreviousState = obj.chainedResource.state;
            obj.chainedResource.ChangeState(WorkPoint.State.Enabled,false);
			//Give to another player
			if(obj.chainedResource.worker != null ){
				//Another player has targeted it and they are on their way, so force a rethink
				c.ForceRethink();
			}
			else
			{
				if(chainedPreviousState == WorkPoint.State.Reserved && obj.chainedResource.reserver != null){
					//Character was assigned to another task
					obj.chainedResource.reserver.Stop();
                    obj.chainedResource.reserver.WorkPointUnreserve();
	            }
		        c.reservedWorkPoint = obj.chainedResource;
				c.reservedWorkPoint.Reserve(c);
				//Walk to it
				c.targetDestination = c.reservedWorkPoint.cachedTransform;
                c.SetState(CharacterBase.State.STATE_WALKING);
				c.WalkToTargetDestination ();
            }
        }
        c = null;
		obj.Unreserve ();
	}
	/// <summary>
	/// Works the point drinking water.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void WorkPointDrinkingWater(WorkPoint obj)
	{
		if (obj.worker == null) return;
		//Turn off the particle fx on the front of the well
		obj.cachedTransform.parent.parent.GetComponent<Building>().SetAnimationState(false);
		//If the worker still has an empty inventory
		c = obj.worker.GetComponent<Character>();
		if(obj.inventoryType != ClassificationManager.ClassificationType.Unassigned) {
			c.Work ("walking_carrybucket",true);
			//Force stop (clears the outstanding 'walk to destination') so we can issue a new one
			c.Stop();
			//Try to find a nearest BMP_FireIgnited
			b = BuildingManager.GetNearestIgnited(c,true);
			if (b != null){
				b.dowsePoint.Reserve (c);
				c.targetDestination = b.dowsePoint.cachedTransform;
				//No animation for walking at the moment
				c.WalkToTargetDestination (c.runningSpeed);
			} else { //No fires remaining, so return it immediately
				//No fire, so send me back - assuming the building still exists (buildingserf-> fishing dock)
				c.WalkToPoint (obj.parentBuilding.GetNextRallyPoint(),c.walkingSpeed,false,false,false);
				c.reservedWorkPoint = null;
			}
		} else {
			//Character can do whatever they like now.
			c.SetState (CharacterBase.State.STATE_IDLE);
			c.reservedWorkPoint = null;
		}
		//Release it and then indicate its available (below)
		obj.Unreserve ();
		b = BuildingManager.GetNearestIgnited(c,true);
		//2. While a fire is available, always set it to Ready (if that fire is empty)
		if (b != null) {
			//This work can be done all day
			obj.ChangeState (WorkPoint.State.Enabled, true);
		}
		b = null;
		c = null;
	}
	/// <summary>
	/// Works the point dowse. - Take water from the dowser's inventory and release the work point to idle
	/// </summary>
	/// <param name="obj">Object.</param>
	public void WorkPointDowse(WorkPoint obj)
	{
		if (obj.worker == null) return;
		//Simply remove the inventory that a DrinkingWater workpoint contributed to the dowser
		if (obj.reserver != null) {
			obj.reserver.inventory.Remove (ClassificationManager.ClassificationType.ItemDrinkingWater, 1);
		}
		//Release
		obj.ReleaseToIdle ();
	}
	/// <summary>
	/// Works the point send worker home.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void WorkPointSendWorkerHome(WorkPoint obj,string inventoryItemName, int quantity = 1)
	{
		if (obj.worker == null) return;
		//If the inventory was anything other than none
		if(obj.inventoryType != ClassificationManager.ClassificationType.Unassigned)
		{
			//Not sure if gui is in use but show indicators if it is
			if (obj.reserver.GUIMiniStatus != null){
				obj.reserver.GUIMiniStatus.SetIcon ("Icon_" + inventoryItemName);
			}
			//Otherwise, set character state to carrying
            obj.reserver.SetState (CharacterBase.State.STATE_CARRYING);
			//No waypoint
			obj.reserver.reservedWorkPoint = null;
			//Send the character with the target
			switch (obj.inventoryType) {
                case ClassificationManager.ClassificationType.ItemIronIngotHammered: 
				case ClassificationManager.ClassificationType.ItemIronIngotSmelted: 
					break; //Don't set - done elsewhere
				case ClassificationManager.ClassificationType.ItemTankardEmpty:
					obj.reserver.targetDestination = (obj.reserver.permanentResidence as BuildingTavern).bar;
					obj.reserver.WalkToTargetDestination ();
					break;
				default:
					//Send him to the nearest drop off building of the associated type, or his permanent residence
					obj.reserver.targetDestination = GetDropOffBuilding(obj,obj.reserver);
					obj.reserver.WalkToTargetDestination ();
                    break;
			}
		} else {
			//No inventory to give to another place, so send him directly back to work
			obj.reserver.SetState (CharacterBase.State.STATE_WALKING);
			//No waypoint
			obj.reserver.reservedWorkPoint = null;
			//Walk to the current target destination
			obj.reserver.WalkToTargetDestination ();
		}
		//Release it back to its own building
        obj.Unreserve();
	}
	/// <summary>
	/// Works the point get drop off building - locate the nearest building of a target type when a construction worker is ready to drop off a craft
	/// </summary>
	/// <returns>The point get drop off building.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="character">Character.</param>
	public Transform GetDropOffBuilding(WorkPoint obj,Character character)
	{
		//Find nearest of a target type
		int idx = -1;
		float nearestDistance = Mathf.Infinity;
		for (int i = 0, iLen = BuildingManager.buildings.Count; i < iLen; i++) {
			//Only buildings of the associated type
			if (BuildingManager.buildings [i].classification.classificationType == obj.associatedBuildingType) {
				float f = (BuildingManager.buildings[i].cachedTransform.position - character.cachedTransform.position).sqrMagnitude;
				if (f < nearestDistance) {
					idx = i;
					nearestDistance = f;
				}
			}
		}
		//Set them as the target destination
		if(idx > -1){
			//Checks if dropoffpoint is NULL, then simply uses the door of the building itself
			if(BuildingManager.buildings [idx].dropOffPoint != null)
				return BuildingManager.buildings[idx].dropOffPoint.cachedTransform;
			else
				return BuildingManager.buildings[idx].cachedTransform.FindChild("Door");
		}
		else
		{
			//Otherwise, they will return to their permanent residence
			return character.permanentResidence.cachedTransform.FindChild("Door");
		}
	}
	#endregion
}
