using UnityEngine;

/// <summary>
/// Player construction. BuildPlot.Activate remembers the build plot the player clicked (selectedBuildingPlot) and opens
/// the construction options; the option chosen calls Initialise with the building's prefab name. The building comes
/// from the object pool onto the plot; when the stock holds its costs they are taken and its construction begins,
/// otherwise the missing resources are announced (events and advisor) and the building goes back to the pool.
/// </summary>
public class ConstructionManager : MonoBehaviour
{
	public Transform selectedBuildingPlot;

	private static ConstructionManager mInstance;

	public static ConstructionManager instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(ConstructionManager)) as ConstructionManager;

				if(mInstance == null)
				{
					GameObject managers = GameObject.Find("/Managers");

					if(managers == null)
					{
						managers = new GameObject("Managers");
					}

					GameObject go = new GameObject("ConstructionManager");
					mInstance = go.AddComponent<ConstructionManager>();
					go.transform.parent = managers.transform;
					DontDestroyOnLoad(go);
				}
			}
			return mInstance;
		}
	}

	void Awake()
	{
		useGUILayout = false;
	}

	public void Initialise(string buildingName)
	{
		DebugManager.Log(DebugManager.DebugMode.High, "ConstructionManager->Initialise({0})", buildingName);

		BuildPlot plot = selectedBuildingPlot != null ? selectedBuildingPlot.GetComponent<BuildPlot>() : null;
		if(plot == null)
		{
			DebugManager.Warn("ConstructionManager->Initialise(" + buildingName + ") without a selected build plot");
			Finish();
			return;
		}

		if(plot.isPopulated)
		{
			DebugManager.Warn("ConstructionManager->Initialise(" + buildingName + ") on a build plot already in use");
			Finish();
			return;
		}

		GameObject go = ObjectPoolManager.instance.GetObjectForType(buildingName, selectedBuildingPlot.position, selectedBuildingPlot.eulerAngles, false);
		Building building = go != null ? go.GetComponent<Building>() : null;
		if(building == null)
		{
			DebugManager.Error("ConstructionManager->Initialise() the object pool has no building called " + buildingName);
			Finish();
			return;
		}

		// An instance made beyond the pool's buffer keeps the prefab's name, so that the pool takes it back later.
		if(go.name != buildingName)
		{
			go.name = buildingName;
		}

		// Raises EventManager.Type.ResourcesNotEnough* for each resource the stock lacks.
		string requirements = building.ConstructionRequirements();
		if(!string.IsNullOrEmpty(requirements))
		{
			DebugManager.Log(DebugManager.DebugMode.Medium, "ConstructionManager->Initialise({0}) refused: {1}", buildingName, requirements.Replace("\n", " "));
			AdviseNotEnough(building);

			// Back to the pool where it stands, so that the notifications still point at the plot.
			ObjectPoolManager.instance.PoolObject(building, false);
			Finish();
			return;
		}

		PayConstructionCosts(building);

		building.Initialise();
		building.buildPlot = plot;

		plot.isPopulated = true;
		plot.cachedGameObject.SetActive(false); // BuildPlot.Reset brings it back when the building is demolished.

		building.StartCoroutine(building.BeginConstruction());

		StatisticsManager.instance.ModifyStatistic(building.classification.classificationType, StatisticsManager.GameEvent.BuildingPlaced, string.Empty, 1, true);

		Finish();
	}

	private void PayConstructionCosts(Building building)
	{
		Inventory stock = InventoryManager.instance.globalInventory;

		if(building.resourceCostIron > 0) stock.Remove(ClassificationManager.ClassificationType.ItemIronIngot, building.resourceCostIron);
		if(building.resourceCostWood > 0) stock.Remove(ClassificationManager.ClassificationType.ItemLog, building.resourceCostWood);
		if(building.resourceCostStone > 0) stock.Remove(ClassificationManager.ClassificationType.ItemStone, building.resourceCostStone);
		if(building.resourceCostWheat > 0) stock.Remove(ClassificationManager.ClassificationType.ItemWheat, building.resourceCostWheat);
		if(building.resourceCostGold > 0) stock.Remove(ClassificationManager.ClassificationType.ItemGold, building.resourceCostGold);
	}

	// The advisor names the first resource missing (one line at a time: advisor lines do not overlap).
	private void AdviseNotEnough(Building building)
	{
		Inventory stock = InventoryManager.instance.globalInventory;
		string group = null;

		if(stock.StockCheck(ClassificationManager.ClassificationType.ItemIronIngot) < building.resourceCostIron)
		{
			group = "Human Advisor Not Enough Iron";
		}
		else if(stock.StockCheck(ClassificationManager.ClassificationType.ItemLog) < building.resourceCostWood)
		{
			group = "Human Advisor Not Enough Wood";
		}
		else if(stock.StockCheck(ClassificationManager.ClassificationType.ItemStone) < building.resourceCostStone)
		{
			group = "Human Advisor Not Enough Stone";
		}
		else if(stock.StockCheck(ClassificationManager.ClassificationType.ItemWheat) < building.resourceCostWheat)
		{
			group = "Human Advisor Not Enough Food";
		}
		else if(stock.StockCheck(ClassificationManager.ClassificationType.ItemGold) < building.resourceCostGold)
		{
			group = "Human Advisor Not Enough Gold";
		}

		if(group != null && SoundManager.isInitialized && SoundManager.groups.ContainsKey(group))
		{
			SoundManager.groups[group].Play(string.Empty, building.cachedTransform.position, string.Empty, 128);
		}
	}

	// Ends the construction dialog opened by BuildPlot.Activate: plot released, options hidden, tooltip gone, free play.
	private void Finish()
	{
		selectedBuildingPlot = null;
		CursorManager.instance.SetCursor(CursorManager.CursorType.Default);

		if(UserInterfaceManager.instance != null)
		{
			UserInterfaceManager.instance.ClosePopups();
		}
	}
}
