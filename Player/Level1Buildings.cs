// Level 1's construction, training, fire and capture: the build plots the player clicks (BuildPlot, with
// its blueprint sign, the collider MouseManager picks by the tag Blueprint), the construction menu's buttons, what the
// tavern needs to train innkeepers, the town well's crank for fire-fighting, the ogres' iron mine's faction flag, and
// the scene's PlayerManager, which gives the player's faction. No art.
using UnityEngine;

namespace FolkTale.Player
{
	public static class Level1Buildings
	{
		public const string Plots = "Build Plots";
		/// <summary>
		/// GameObject.Find matches the whole name, spaces and brackets included, and only finds
		/// active objects. The scene's tavern must carry exactly this name and be active here.
		/// </summary>
		public const string Tavern = "Human Tavern_Prefab ( USE THIS FOR PREFAB UPDATES )";
		public const string Mine = "WorldResource_IronOre_OgreMines";

		// Twelve plots east of the village, in front of the game camera as the intro leaves it; two in the village the
		// goblins burn in Grim Discovery (WorldEventBurningVillage sets fire to the cottages within 200 of its centre).
		public static readonly Vector3[] PlotPositions = {
			new Vector3(190, 5, 290), new Vector3(190, 5, 310), new Vector3(190, 5, 330), new Vector3(190, 5, 350),
			new Vector3(210, 5, 290), new Vector3(210, 5, 310), new Vector3(210, 5, 330), new Vector3(210, 5, 350),
			new Vector3(230, 5, 290), new Vector3(230, 5, 310), new Vector3(230, 5, 330), new Vector3(230, 5, 350),
			new Vector3(575, 5, 390), new Vector3(595, 5, 405) };

		// After the rest of the level.
		public static void Build()
		{
			// The plots' root stays inactive while they are built, so BuildPlot wakes only after
			// its blueprint sign is set and the root is deserialized.
			GameObject plots = new GameObject(Plots);
			plots.SetActive(false);
			for (int i = 0; i < PlotPositions.Length; i++)
				Plot(plots, "Build Plot " + (i + 1).ToString("00"), PlotPositions[i]);
			Level1.Deserialized(plots);
			plots.SetActive(true);

			// The tavern trains the peasant women as innkeepers (and takes them back): they walk in at its door.
			Building tavern = GameObject.Find(Tavern).GetComponent<Building>();
			// This gives the tavern the same collider, tag, door, rally point and two repair
			// points as a placed building.
			Level1BuildingPrefabs.Placeable(tavern);
			tavern.allowedResidents = new ClassificationManager.ClassificationType[] {
				ClassificationManager.ClassificationType.CharacterHumanPeasantFemale, ClassificationManager.ClassificationType.CharacterHumanInnkeeper };
			// The wizards and knights live at the tavern too (their HousingCheck): room for the level's six heroes and its innkeeper.
			tavern.specialistsMax = 7;
			Level1.Deserialized(tavern.gameObject);

			// The town's well: the crank where the peasants draw water when a building burns (BuildingManager.TownWells
			// enables it, as high a priority as the fire), the winch it turns.
			BuildingWell well = GameObject.Find("Human Well_Prefab").GetComponent<BuildingWell>();
			// The Animation sits on the "Winch" child, and the well keeps that child's GameObject.
			well.well = Scenes.Add<Animation>(well, "Winch").gameObject;
			WorkPoint crank = Scenes.Add<WorkPoint>(well, "Work Points/DrinkingWater");
			crank.tag = "DrinkingWater";
			crank.resourceType = WorkPointManager.ResourceType.DrinkingWater;
			crank.transform.localPosition = new Vector3(0, 0, -3);
			crank.animationLoop = "work_well_handlecrank";
			// Drawing water takes 9 per task.
			crank.TaskDuration = 9;
			crank.inventoryType = ClassificationManager.ClassificationType.ItemDrinkingWater;
			// The crank stays off until BuildingManager.TownWells enables it when a building
			// burns.
			crank.stateAtStartup = WorkPoint.State.Disabled;
			crank.priority = WorkPoint.Priority.High;
			crank.characterTypesWhoCanWorkMe = new ClassificationManager.ClassificationType[] {
				ClassificationManager.ClassificationType.CharacterHumanPeasantMale, ClassificationManager.ClassificationType.CharacterHumanPeasantFemale };
			// One crank is both the well's handle and its task point.
			well.workPointHandleCrank = well.taskWorkPoint = crank;
			Level1.Deserialized(well.gameObject);

			// The ogres' iron mine: its faction flag (a trigger; the characters standing by move its bias to their faction; one
			// flag a faction, in AIFactionBias.Faction's order) and the ore the capture opens to the player. The site wakes
			// once they are in: BuildingExtractableResource.Awake gives the flag the site and its work points to notify.
			BuildingExtractableResource mine = Level1.Asleep(Mine).GetComponent<BuildingExtractableResource>();
			GameObject flag = Scenes.Node(mine.gameObject, "Faction Flag");
			// The flag stays inactive while its components are added, so their Awake waits until
			// their fields are set.
			flag.SetActive(false);
			SphereCollider area = flag.AddComponent<SphereCollider>();
			area.isTrigger = true;
			AIFactionBiasFlag bias = flag.AddComponent<AIFactionBiasFlag>();
			bias.radius = 25;
			bias.rate = 0.01f;
			bias.controllingFactionAtStart = AIFactionBias.Faction.Ogre;
			// One slot per faction. The index cast to AIFactionBias.Faction gives the child's
			// name, so slot i holds the flag of the i-th faction. A value the enum does not define
			// prints as its number.
			bias.factionFlags = new Transform[7];
			for (int i = 0; i < 7; i++)
				bias.factionFlags[i] = Scenes.Node(flag, "Flag " + (AIFactionBias.Faction)i).transform;
			mine.factionFlag = bias;
			WorkPoint ore = Scenes.Add<WorkPoint>(mine, "Work Points/IronOre");
			ore.tag = "IronOre";
			ore.resourceType = WorkPointManager.ResourceType.IronOre;
			ore.transform.localPosition = new Vector3(0, 0, -6);
			ore.animationLoop = "work_mining";
			ore.inventoryType = ClassificationManager.ClassificationType.ItemIronOre;
			// The ore is delivered to the storehouse.
			ore.associatedBuildingType = ClassificationManager.ClassificationType.BuildingHumanStorehouse;
			// The ore stays shut until the capture opens it.
			ore.stateAtStartup = WorkPoint.State.Disabled;
			Level1.Deserialized(mine.gameObject);
			// The flag is switched on before the mine, so both wake together when the mine is
			// activated.
			flag.SetActive(true);
			mine.gameObject.SetActive(true);

			// The player's side (PlayerManager sets it when it wakes): the captured sites and the town's wells are theirs.
			new GameObject("PlayerManager").AddComponent<PlayerManager>();
		}

		// A plot: the blueprint sign is the collider the player clicks; BuildPlot.Activate is on its parent.
		static void Plot(GameObject parent, string name, Vector3 position)
		{
			BuildPlot plot = Scenes.Add<BuildPlot>(parent, name);
			plot.transform.position = position;
			BoxCollider sign = Scenes.Add<BoxCollider>(plot, "Blueprint Sign");
			sign.tag = "Blueprint";
			// The sign is flat, 10 by 10 and 2 high, centred on the plot.
			sign.size = new Vector3(10, 2, 10);
			plot.blueprintSign = sign.transform;
		}

		// The construction menu's buttons (found by NGUIConstructionOptions.Initialize below its panel), each with its icon;
		// the modal dialog's title, which asks whether to send the peasants for training, and the sprite of its No button,
		// which the answer resets.
		internal static void Interface(UserInterfaceManager ui)
		{
			NGUIModalDialog dialog = ui.modalDialog;
			// Parts are added only where missing, so calling this again adds no second title or
			// sprite.
			if (dialog.labelWindowTitle == null)
				dialog.labelWindowTitle = Scenes.Add<UILabel>(dialog, "Label_Title");
			if (dialog.buttonB.target == null)
				dialog.buttonB.target = Scenes.Add<UISprite>(dialog.buttonB, "Background");

			foreach (string[] option in Level1BuildingPrefabs.Menu)
			{
				// The suffix is Menu's first column, so those keys must match the buttons
				// NGUIConstructionOptions looks for.
				NGUI_ImageButtonWithDisabled button = Scenes.Add<NGUI_ImageButtonWithDisabled>(ui.constructionOptions, "ImageButton_ConstructionIcon_" + option[0]);
				Scenes.Add<UISprite>(button, "Sprite");
			}
		}
	}
}
