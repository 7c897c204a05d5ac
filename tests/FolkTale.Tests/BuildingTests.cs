// Construction, training, fire, capture and demolition in the tutorial level, each played through Player's
// scenes, frames and steps from the level's start, the intro skipped and the tutorial locks taken off the menu.
using System.Collections.Generic;
using FolkTale.Player;
using UnityEngine;
using Xunit;
using Type = ClassificationManager.ClassificationType;

namespace FolkTale.Tests
{
	public class BuildingTests
	{
		const string Prefs = "Panel_Preferences";

		// Free play in the level, with the construction menu's buttons enabled (the Tutorials preference off), the camera
		// moved a little to the right: the plots and the village's peasants are on the screen.
		static void Play()
		{
			Game.StartLevel();
			// Escape skips the intro.
			Game.Run("wait 1", "key Escape", "wait 1");
			Game.TutorialsOff();
			Game.Run("hold D 0.4");
		}

		// The plot clicked, then the menu's button: the building placed there, or null.
		static Building Place(int plot, string option)
		{
			// Plots are counted from 0 here but named from 01: plot 0 is "Build Plot 01" and plot
			// 11 is "Build Plot 12".
			Game.Run("pick " + Level1Buildings.Plots + "/Build Plot " + (plot + 1).ToString("00") + "/Blueprint Sign",
				"click Panel_ConstructionOptions/ImageButton_ConstructionIcon_" + option);
			// The building is found by the plot it was bound to, so a refused placement gives
			// null.
			foreach (Building building in BuildingManager.buildings)
				if (building.buildPlot != null && building.buildPlot.name == "Build Plot " + (plot + 1).ToString("00"))
					return building;
			return null;
		}

		// The '/'-path of a placed building: in the object pool's container, or at the root when the pool had run dry.
		static string Path(Building building)
		{
			// For example "/ObjectPool/Human Barracks_Prefab", or "/Human Barracks_Prefab" at the
			// root.
			return (building.transform.parent != null ? "/" + building.transform.parent.name : "") + "/" + building.name;
		}

		static int Stock(Type type)
		{
			return InventoryManager.instance.globalInventory.StockCheck(type);
		}

		static bool Playing(string clip)
		{
			// A prefix match, so one name covers every clip whose name starts with it, such as
			// "human-advisor-building-newoptions-".
			foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
				if (source.clip != null && source.clip.name.StartsWith(clip) && source.isPlaying)
					return true;
			return false;
		}

		[Fact]
		public void Each_menu_building_is_placed_and_paid_for_and_refused_when_the_wood_runs_out()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Type[] resources = { Type.ItemIronIngot, Type.ItemLog, Type.ItemStone, Type.ItemWheat, Type.ItemGold };
			// Menu[i][0] is the button's option and Menu[i][1] the building's name. Entry i goes
			// on plot i, which must match PlotPositions[i].
			for (int i = 0; i < Level1BuildingPrefabs.Menu.Length; i++)
			{
				int[] before = new int[resources.Length];
				for (int r = 0; r < resources.Length; r++)
					before[r] = Stock(resources[r]);
				Building building = Place(i, Level1BuildingPrefabs.Menu[i][0]);
				if (i == Level1BuildingPrefabs.Menu.Length - 1)
				{
					// 240 logs pay for eleven buildings (21 each): the woodcutters' lodge is refused.
					Assert.Null(building);
					// 240 − 11 × 21 = 9 logs are left, short of the 21 the twelfth building needs.
					Assert.Equal(9, Stock(Type.ItemLog));
					EventNotification last = EventManager.instance.eventNotifications[EventManager.instance.eventNotifications.Count - 1];
					Assert.Equal(LocalizationManager.Get("UI_EVENT_TITLE_RESOURCESNOTENOUGHWOOD"), last.tooltipTitle);
					Assert.True(Playing("human-advisor-notenough-wood"));
					// The sign on plot 12 still shows, so the refused placement left the plot
					// free.
					Assert.True(GameObject.Find(Level1Buildings.Plots + "/Build Plot 12/Blueprint Sign").activeInHierarchy);
					InventoryManager.instance.globalInventory.Add(Type.ItemLog, 21, -1);
					// Logs are resources[1]. Raising the baseline by the 21 added makes the cost
					// check below measure only the placement.
					before[1] += 21;
					building = Place(i, Level1BuildingPrefabs.Menu[i][0]);
				}
				Assert.Equal(Level1BuildingPrefabs.Menu[i][1], building.name);
				Assert.Equal(Building.ConstructionState.PLANNING, building.state);
				Assert.Equal(Level1Buildings.PlotPositions[i], building.transform.position);
				Assert.False(building.buildPlot.gameObject.activeSelf);
				// Must stay in the order of resources: iron, wood (logs), stone, wheat, gold.
				int[] cost = { building.resourceCostIron, building.resourceCostWood, building.resourceCostStone, building.resourceCostWheat, building.resourceCostGold };
				for (int r = 0; r < resources.Length; r++)
					Assert.Equal(before[r] - cost[r], Stock(resources[r]));
			}
			Assert.False(UserInterfaceManager.instance.constructionOptions.isVisible);
		}

		[Fact]
		public void Delete_demolishes_the_selected_building_and_frees_its_plot()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Building barracks = Place(0, "Barracks");
			// Deselected by a right click, it stays.
			Game.Run("pick ObjectPool/Human Barracks_Prefab", "mouse 960 540 1", "wait 0.1", "key Delete", "wait 1");
			Assert.Contains(barracks, BuildingManager.buildings);
			Game.Run("pick ObjectPool/Human Barracks_Prefab", "key Delete", "wait 1");
			Assert.DoesNotContain(barracks, BuildingManager.buildings);
			Assert.False(barracks.gameObject.activeSelf);
			Assert.Null(barracks.buildPlot);
			Assert.True(GameObject.Find(Level1Buildings.Plots + "/Build Plot 01/Blueprint Sign").activeInHierarchy);
			// The demolition object stands where the building stood.
			Assert.Equal(Level1Buildings.PlotPositions[0], GameObject.Find("Building Demolish_Prefab").transform.position);
		}

		// The two cottages StartGame raised pay 10 gold each a minute, at the Fast game speed (the Timescale preference).
		[Fact]
		public void Constructed_cottages_pay_their_tax_every_minute()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Fast();
			int gold = Stock(Type.ItemGold);
			List<float> paid = new List<float>();
			while (paid.Count < 2)
			{
				Game.Run("wait 0.03");
				if (Stock(Type.ItemGold) == gold)
					continue;
				// Any change to the gold must be both cottages' tax at once: 2 × 10 = 20.
				Assert.Equal(gold + 20, Stock(Type.ItemGold));
				gold = Stock(Type.ItemGold);
				paid.Add(Time.time);
				// Each cottage shows its 10 (the villagers' drop-offs show theirs in announcements of the same name).
				NGUI_WorldAnnouncement[] announcements = (NGUI_WorldAnnouncement[])Object.FindObjectsOfType(typeof(NGUI_WorldAnnouncement));
				Assert.Equal(2, System.Array.FindAll(announcements, delegate(NGUI_WorldAnnouncement a) { return a.isVisible && a.message == "10"; }).Length);
			}
			// Time.time is scaled game time, so the gap is a minute of game time at any speed. The
			// 0.1 s margin allows for the 0.03 s polling.
			Assert.InRange(paid[1] - paid[0], 59.9f, 60.1f);
		}

		static int Statistic(Type type, StatisticsManager.GameEvent gameEvent)
		{
			return StatisticsManager.instance.FindStatistic(type, gameEvent, string.Empty).counter;
		}

		// Waits (at most that long) until the building is constructed.
		static void Erected(Building building, float seconds)
		{
			// Checked every 0.5 s, so the limit is rounded up to the next half second.
			for (float t = 0; t < seconds && building.state != Building.ConstructionState.CONSTRUCTED; t += 0.5f)
				Game.Run("wait 0.5");
			Assert.Equal(Building.ConstructionState.CONSTRUCTED, building.state);
		}

		[Fact]
		public void Peasants_erect_a_placed_building_and_its_completion_is_counted_once()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Building barracks = Place(0, "Barracks");
			// A placed building starts at 1 health and reaches healthMax only once constructed.
			Assert.Equal(1, barracks.health);
			bool erecting = false;
			for (float t = 0; t < 60 && barracks.state != Building.ConstructionState.CONSTRUCTED; t += 0.5f)
			{
				Game.Run("wait 0.5");
				// ERECTING is recorded at every poll because it may be over before the building is
				// constructed.
				erecting |= barracks.state == Building.ConstructionState.ERECTING;
			}
			Assert.True(erecting);
			Assert.Equal(Building.ConstructionState.CONSTRUCTED, barracks.state);
			Assert.Equal(barracks.healthMax, barracks.health);
			Assert.Equal(1, Statistic(Type.BuildingHumanBarracks, StatisticsManager.GameEvent.BuildingCompleted));
			EventNotification last = EventManager.instance.eventNotifications[EventManager.instance.eventNotifications.Count - 1];
			Assert.Equal(LocalizationManager.Get("UI_EVENT_TITLE_BUILDINGCONSTRUCTIONCOMPLETED"), last.tooltipTitle);
			Assert.True(Playing("human-advisor-building-newoptions-"));
			Game.Run("wait 2");
			// Two seconds after completion, no character may still hold a reserved work point at
			// the barracks.
			foreach (Character c in CharacterManager.actors)
				Assert.False(c.reservedWorkPoint != null && c.reservedWorkPoint.parentBuilding == barracks);
		}

		// The selected unit sent into the building (a click on it, then Yes in the modal dialog): the one who comes out.
		static Character Train(string building)
		{
			string log = Game.Run();
			// The last 3000 characters of the run's log become the failure message. Math.Max
			// covers a shorter log.
			Assert.True(CharacterManager.selectedUnits.Count > 0, log.Substring(System.Math.Max(0, log.Length - 3000)));
			Character trainee = CharacterManager.selectedUnits[0];
			Game.Run("pick " + building);
			Assert.True(NGUIModalDialog.instance.isVisible);
			// The count must be a single digit from 1 to 9.
			Assert.Matches("^Send [1-9] for training\\?$", NGUIModalDialog.instance.labelWindowTitle.text);
			Game.Run("click Panel_ModalDialog/Image Button A");
			// The trainee is deactivated on going in. Up to 60 × 0.5 = 30 s are allowed.
			for (int i = 0; i < 60 && trainee.gameObject.activeSelf; i++)
				Game.Run("wait 0.5");
			Building b = Steps.Find(building).GetComponent<Building>();
			Assert.False(trainee.gameObject.activeSelf, building + " " + b.specialistsCurrent + "/" + b.specialistsMax + " " + b.state + " " + trainee.currentState + " " + trainee.transform.position + " " + b.transform.position + " cmd " + trainee.isCommanded + " assign " + trainee.isOccupationAssignable + " td " + trainee.targetDestination);
			// The unit that comes out is left as the only selection, which the next Train call
			// picks up.
			return Assert.Single(CharacterManager.selectedUnits);
		}

		// A peasant is trained at each building and sent back. (The barracks and the tavern can't take him: the level's
		// militia fill a barracks as soon as it stands, the heroes fill the tavern; see the refusals below.)
		[Fact]
		public void Peasants_train_at_each_training_building_and_return_to_peasants()
		{
			if (Game.Isolate(this))
				return;
			Play();
			// Each row pairs a menu option with the class trained there. Row i goes on plot i.
			object[][] trades = {
				new object[] { "WoodcutterLodge", typeof(CharacterHumanWoodcutter) }, new object[] { "Windmill", typeof(CharacterHumanFarmer) },
				new object[] { "Smelt", typeof(CharacterHumanMiner) }, new object[] { "StonecutterLodge", typeof(CharacterHumanStonecutter) },
				new object[] { "Monastery", typeof(CharacterHumanMonk) } };
			// A peasant is selected first because Train needs a selected unit.
			Game.Run("pick ObjectPool/Human Peasant Male_Prefab");
			List<Building> buildings = new List<Building>();
			for (int i = 0; i < trades.Length; i++)
				buildings.Add(Place(i, (string)trades[i][0]));
			foreach (Building building in buildings)
				Erected(building, 120);
			for (int i = 0; i < trades.Length; i++)
			{
				int gold = Stock(Type.ItemGold), count = buildings[i].specialistsCurrent;
				string path = Path(buildings[i]);
				Character specialist = Train(path);
				Assert.IsType((System.Type)trades[i][1], specialist);
				// Training costs 100 gold.
				Assert.Equal(gold - 100, Stock(Type.ItemGold));
				Assert.Equal(count + 1, buildings[i].specialistsCurrent);
				Assert.Contains(specialist, CharacterManager.actors);
				// Sent into the same building, the specialist comes out a peasant again at no
				// cost. The gold stays 100 down and the count returns.
				Assert.IsType<CharacterHumanPeasantMale>(Train(path));
				Assert.Equal(gold - 100, Stock(Type.ItemGold));
				Assert.Equal(count, buildings[i].specialistsCurrent);
			}
		}

		// The selected unit sent to the building through the modal dialog, then turned away at its door: no gold paid.
		static void Refused(string building)
		{
			Character trainee = CharacterManager.selectedUnits[0];
			int gold = Stock(Type.ItemGold);
			Game.Run("pick " + building, "click Panel_ModalDialog/Image Button A");
			Assert.True(trainee.isCommanded, "sent");
			// Waits up to 40 × 0.5 = 20 s for the command to end.
			for (int i = 0; i < 40 && trainee.isCommanded; i++)
				Game.Run("wait 0.5");
			// Argument order: the building's path must end with the name of the trainee's
			// residence.
			Assert.EndsWith(trainee.currentResidence.name, building);
			Assert.True(trainee.gameObject.activeSelf);
			Assert.Equal(gold, Stock(Type.ItemGold));
		}

		// The level's militia fill a barracks as soon as it stands: no room for a trainee. Without 100 gold no one trains.
		// A peasant man can't train at the tavern (its innkeepers are women).
		[Fact]
		public void Training_is_refused_when_the_building_is_full_the_gold_short_or_the_class_wrong()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Game.Run("pick ObjectPool/Human Peasant Male_Prefab");
			Building barracks = Place(0, "Barracks");
			Building smelt = Place(1, "Smelt");
			Erected(barracks, 60);
			Erected(smelt, 60);
			Game.Run("wait 2");
			Assert.Equal(barracks.specialistsMax, barracks.specialistsCurrent);
			Refused(Path(barracks));
			EventNotification last = EventManager.instance.eventNotifications[EventManager.instance.eventNotifications.Count - 1];
			Assert.Equal(LocalizationManager.Get("UI_EVENT_TITLE_BUILDINGSPECIALISTSATMAXIMUM"), last.tooltipTitle);

			// Leaves 99 gold, one short of the 100 a training costs.
			InventoryManager.instance.globalInventory.Remove(Type.ItemGold, Stock(Type.ItemGold) - 99);
			Refused(Path(smelt));
			Assert.True(Playing("human-advisor-notenough-gold"));
			Assert.IsType<CharacterHumanPeasantMale>(Assert.Single(CharacterManager.selectedUnits));

			Game.Run("hold A 1.1", "hold S 0.6", "pick " + Level1Buildings.Tavern);
			// At the tavern no dialog opens for a peasant man.
			Assert.False(NGUIModalDialog.instance.isVisible);
		}

		// The game at the Fast speed (the Timescale preference).
		static void Fast()
		{
			// Escape opens the pause menu. The Timescale slider at 1 is the Fast speed, and Resume
			// returns to play.
			Game.Run("key Escape", "click Panel_PauseMenu/Pause Menu Options/Button Options", "click " + Prefs + "/Base/Tabs/Tab: Gameplay",
				"slider " + Prefs + "/Settings Gameplay/Column Left/01 Slider_Gameplay_Timescale 1",
				"click " + Prefs + "/Base/Button Close", "click Panel_PauseMenu/Pause Menu Options/Button Resume");
		}

		// A cottage built in the village the goblins burn (Grim Discovery, F2 replays it) catches fire when the scene ends; a
		// peasant draws water at the town's well and puts the flames out before it burns down, and it can be repaired.
		[Fact]
		public void The_burning_village_sets_a_cottage_on_fire_and_a_peasant_puts_it_out_with_water_from_the_well()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Fast();
			Game.Run("hold W 5.9", "hold A 2.0");
			// Plot index 12 is "Build Plot 13", reached by the camera moves above.
			Building cottage = Place(12, "Cottage");
			Erected(cottage, 150);
			BuildingWell well = GameObject.Find("Human Well_Prefab").GetComponent<BuildingWell>();
			// The well's crank is disabled before the fire.
			Assert.Equal(WorkPoint.State.Disabled, well.workPointHandleCrank.state);
			// F2 replays the scene and Escape ends it, at which point the cottage catches fire.
			Game.Run("key F2", "wait 3", "key Escape", "wait 1");
			Assert.True(cottage.isIgnited && cottage.cachedBurning.activeSelf && cottage.health < cottage.healthMax);
			Assert.Contains(EventManager.instance.eventNotifications, delegate(EventNotification e) { return e.tooltipTitle == LocalizationManager.Get("UI_EVENT_TITLE_BUILDINGIGNITED"); });
			bool drawn = false, carried = false;
			// Drawing and carrying are sampled at every poll, within 90 s, since each lasts only
			// part of the firefight.
			for (float t = 0; t < 90 && cottage.isIgnited; t += 0.5f)
			{
				Game.Run("wait 0.5");
				drawn |= well.workPointHandleCrank.state == WorkPoint.State.Reserved;
				foreach (Character c in CharacterManager.actors)
					carried |= c.inventory.Contains(Type.ItemDrinkingWater);
			}
			Assert.True(drawn && carried);
			Assert.False(cottage.isIgnited || cottage.cachedBurning.activeSelf);
			Assert.True(cottage.health > 0);
			int health = cottage.health;
			// Health holds over two more seconds, so the fire no longer hurts the cottage.
			Game.Run("wait 2");
			Assert.Equal(health, cottage.health);
			// Every construction point is open again, so the cottage can be repaired.
			foreach (WorkPoint point in cottage.cachedConstructionPoints.GetComponentsInChildren<WorkPoint>())
				Assert.NotEqual(WorkPoint.State.Disabled, point.state);
		}

		// A cottage on fire with one blow (health) left burns down before anyone comes: destroyed, then demolished.
		[Fact]
		public void A_building_burnt_down_is_demolished_and_its_plot_freed()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Building cottage = Place(0, "Cottage");
			Erected(cottage, 60);
			// At 1 health the fire's first blow destroys the cottage. Burning is started directly
			// rather than through the scene.
			cottage.health = 1;
			cottage.SetConstructionState(Building.ConstructionState.BURNING);
			cottage.StartCoroutine(cottage.Ignite());
			Game.Run("wait 2");
			Assert.Equal(Building.ConstructionState.DESTROYED, cottage.state);
			Assert.Contains(EventManager.instance.eventNotifications, delegate(EventNotification e) { return e.tooltipTitle == LocalizationManager.Get("UI_EVENT_TITLE_BUILDINGDESTROYED"); });
			// A destroyed building stays listed until it is demolished, which happens within the
			// next five seconds.
			Assert.Contains(cottage, BuildingManager.buildings);
			Game.Run("wait 5");
			Assert.DoesNotContain(cottage, BuildingManager.buildings);
			Assert.False(cottage.gameObject.activeSelf);
			Assert.True(GameObject.Find(Level1Buildings.Plots + "/Build Plot 01/Blueprint Sign").activeInHierarchy);
		}

		// A peasant sent to the ogres' iron mine stands by its flag: the ogres' bias falls, the village's rises; at full bias
		// the mine is the player's, its ore open to the player's miners, the capture counted.
		[Fact]
		public void Standing_by_a_resource_sites_flag_captures_it_for_the_player()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Fast();
			BuildingExtractableResource mine = GameObject.Find(Level1Buildings.Mine).GetComponent<BuildingExtractableResource>();
			WorkPoint ore = mine.transform.Find("Work Points/IronOre").GetComponent<WorkPoint>();
			Assert.Equal(AIFactionBias.Faction.Ogre, mine.faction);
			Assert.Equal(WorkPoint.State.Disabled, ore.state);
			Game.Run("pick ObjectPool/Human Peasant Male_Prefab", "hold W 15", "hold A 5.8");
			// A left click (button 0) ten units west of the mine sends the selected peasant beside
			// its flag.
			Vector3 there = Camera.main.WorldToScreenPoint(mine.transform.position + new Vector3(-10, 0, 0));
			Game.Run("mouse " + (int)there.x + " " + (int)there.y + " 0");
			// Bias is indexed by the faction's value, with 1f as full. The wait is up to 120 s in
			// 1 s steps.
			for (float t = 0; t < 120 && mine.factionFlag.factionBias[(int)AIFactionBias.Faction.Human] < 1f; t += 1)
				Game.Run("wait 1");
			Assert.Equal(AIFactionBias.Faction.Human, mine.faction);
			Assert.Equal(1f, mine.factionFlag.factionBias[(int)AIFactionBias.Faction.Human]);
			Assert.True(mine.factionFlag.factionFlags[(int)AIFactionBias.Faction.Human].gameObject.activeSelf);
			Assert.False(mine.factionFlag.factionFlags[(int)AIFactionBias.Faction.Ogre].gameObject.activeSelf);
			Assert.Equal(WorkPoint.State.Enabled, ore.state);
			Assert.Contains(ore, WorkPointManager.instance.GetWorkPointList("IronOre"));
			Assert.Equal(1, Statistic(Type.WorldResourceIronOre, StatisticsManager.GameEvent.ResourceCaptured));
		}
	}
}
