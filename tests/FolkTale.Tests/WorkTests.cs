// The villagers' work in the tutorial level, each job played through Player's scenes, frames and steps from
// the level's start (the intro skipped, the construction menu unlocked): the workers' loop on the game's own cycle
// (GameCycle, GetNextTask, the work point, the work animation's events, carry, drop-off) as the stock sees it.
using System;
using System.Collections.Generic;
using FolkTale.Player;
using UnityEngine;
using Xunit;
using Type = ClassificationManager.ClassificationType;

namespace FolkTale.Tests
{
	public class WorkTests
	{

		// The stock's changes in order, as "+1 ItemLog", "-5 ItemLog".
		readonly List<string> stock = new List<string>();

		void Play()
		{
			Game.StartLevel();
			// The intro cutscene is given at most 40 quarter-second waits, ten seconds, to begin.
			for (int i = 0; i < 40 && MouseManager.instance.currentGameMode != MouseManager.GameMode.CUTSCENE; i++)
				Game.Run("wait 0.25");
			// Escape is pressed at most five times, a second apart, until the cutscene mode ends.
			for (int i = 0; i < 5 && MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE; i++)
				Game.Run("key Escape", "wait 1");
			Game.TutorialsOff();
			// Every change of the global stock is recorded from here on, including those of the
			// level's setup, until a test clears the list.
			InventoryManager.instance.globalInventory.Changed += delegate(Type type, Inventory.Direction direction, int quantity)
			{
				stock.Add((direction == Inventory.Direction.In ? "+" : "-") + quantity + " " + type);
			};
		}

		// The plot clicked, then the construction menu's button.
		static void Place(int plot, string option)
		{
			// Plot is zero-based but the sign names are one-based with two digits, so plot 0 picks
			// "Build Plot 01" and plot 11 picks "Build Plot 12".
			Game.Run("pick " + Level1Buildings.Plots + "/Build Plot " + (plot + 1).ToString("00") + "/Blueprint Sign",
				"click Panel_ConstructionOptions/ImageButton_ConstructionIcon_" + option);
		}

		// Runs the game a second at a time until done, for at most that many seconds.
		static bool Until(Func<bool> done, int seconds)
		{
			for (int i = 0; i < seconds && !done(); i++)
				Game.Run("wait 1");
			// The condition is checked again after the loop because the last wait may be the one
			// that satisfies it. With 90 seconds the game runs at most 90 one-second waits.
			return done();
		}

		static T Worker<T>() where T : Character
		{
			// Returns the first actor of that type, or null when there is none.
			return (T)CharacterManager.actors.Find(delegate(Character c) { return c is T; });
		}

		// The stock's changes of these items.
		List<string> Changes(params Type[] types)
		{
			// The leading space makes each item name match whole at the end of the change. "+5
			// ItemStoneBlock" does not count as ItemStone.
			return stock.FindAll(delegate(string change) { return Array.Exists(types, delegate(Type t) { return change.EndsWith(" " + t); }); });
		}

		bool Has(string change, int times = 1)
		{
			// An exact match of the whole change string, counted at least that many times.
			return stock.FindAll(delegate(string c) { return c == change; }).Count >= times;
		}

		[Fact]
		public void Woodcutter_brings_logs_and_the_lodge_saws_five_into_planks()
		{
			// When Isolate returns true the rest of the test does not run here.
			if (Game.Isolate(this))
				return;
			Play();
			CharacterHumanWoodcutter woodcutter = Worker<CharacterHumanWoodcutter>();
			Game.Run("wait 5");
			// Without a residence he stays idle where he came out.
			Assert.Null(woodcutter.permanentResidence);
			Assert.Null(woodcutter.reservedWorkPoint);
			Place(0, "WoodcutterLodge");
			// The checks below start from the changes after the lodge was placed.
			stock.Clear();
			Assert.True(Until(delegate { return woodcutter.permanentResidence != null; }, 90));
			Assert.IsType<BuildingWoodcutterLodge>(woodcutter.permanentResidence);
			// Sent to a tree by the player, he brings one log from it (WorkPoint.OnArrived does not subscribe him twice).
			Game.Run("pick Human Woodcutter_Prefab", "pick Tree 2");
			Assert.Equal("Tree 2", woodcutter.reservedWorkPoint.name);
			Assert.True(Until(delegate { return woodcutter.currentState == CharacterBase.State.STATE_CARRYING; }, 60));
			Assert.Equal(1, woodcutter.inventory.StockCheck(Type.ItemLog));
			Assert.True(Until(delegate { return Has("+5 ItemPlank"); }, 150));
			// Only the first three changes are compared. Fewer than three makes GetRange throw.
			Assert.Equal(new string[] { "+1 ItemLog", "-5 ItemLog", "+5 ItemPlank" }, Changes(Type.ItemLog, Type.ItemPlank).GetRange(0, 3));
			Assert.Equal(4, GameObject.Find(Level1Work.Trees + "/Tree 2").GetComponent<WorkPoint>().resourceCountPerPrefab);
		}

		[Fact]
		public void Farmer_trained_at_the_windmill_sows_reaps_and_the_windmill_mills_five_wheat_into_flour()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Place(0, "Windmill");
			Place(1, "WheatField");
			stock.Clear();
			BuildingWindmill windmill = (BuildingWindmill)BuildingManager.buildings.Find(delegate(Building b) { return b is BuildingWindmill; });
			Assert.True(Until(delegate { return windmill.state == Building.ConstructionState.CONSTRUCTED; }, 90));
			// The peasant is sent to the windmill and the dialog's first button confirms it.
			Game.Run("wait 10", "pick Human Peasant Male_Prefab", "pick Human Windmill_Prefab", "click Panel_ModalDialog/Image Button A");
			CharacterHumanFarmer farmer = null;
			// The farmer is told apart by the wheat seed he carries. The search is repeated each
			// second until one appears.
			Assert.True(Until(delegate
			{
				farmer = (CharacterHumanFarmer)CharacterManager.actors.Find(delegate(Character c)
				{
					return c is CharacterHumanFarmer && c.inventory.StockCheck(Type.ItemSeedWheat) > 0;
				});
				return farmer != null;
			}, 60));
			Assert.Same(windmill, farmer.permanentResidence);
			Assert.True(Until(delegate { return Has("+5 ItemFlour"); }, 200));
			Assert.InRange(farmer.inventory.StockCheck(Type.ItemSeedWheat), 0, 4);	// a seed for each sowing
			// A load of wheat reaped, then five taken to the millstone and brought back as flour.
			List<string> changes = Changes(Type.ItemWheat, Type.ItemFlour);
			Assert.Equal("+1 ItemWheat", changes[0]);
			// The five wheat are taken after the first reaped one and before the flour comes in. A
			// missing "-5 ItemWheat" gives -1 and fails the range.
			Assert.InRange(changes.IndexOf("-5 ItemWheat"), 1, changes.IndexOf("+5 ItemFlour") - 1);
		}

		[Fact]
		public void Miner_brings_ore_and_the_smelt_makes_one_ingot_of_five()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Place(0, "Smelt");
			stock.Clear();
			Assert.True(Until(delegate { return Has("+1 ItemIronIngot"); }, 200));
			Assert.Equal(new string[] { "+1 ItemIronOre", "-5 ItemIronOre", "+1 ItemIronIngot" }, Changes(Type.ItemIronOre, Type.ItemIronIngot).GetRange(0, 3));
		}

		[Fact]
		public void Stonecutter_brings_stone_and_the_lodge_carves_five_blocks_each_time()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Place(0, "StonecutterLodge");
			stock.Clear();
			// The bench is free again after a carving (BuildingStonecutterLodge.MachineAvailable): a second one follows.
			Assert.True(Until(delegate { return Has("+5 ItemStoneBlock", 2); }, 300));
			Assert.Equal(new string[] { "+1 ItemStone", "-5 ItemStone", "+5 ItemStoneBlock", "+1 ItemStone", "-5 ItemStone", "+5 ItemStoneBlock" },
				Changes(Type.ItemStone, Type.ItemStoneBlock).GetRange(0, 6));
		}

		[Fact]
		public void Peasant_woman_milks_the_cows()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Place(0, "CowPasture");
			Assert.True(Until(delegate { return Has("+1 ItemMilk"); }, 200));
		}

		[Fact]
		public void Eggs_of_the_chicken_coop_give_five_gold_each()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Place(0, "ChickenCoup");
			// Two peasant women: each gets up again after an egg (WorkPoint.EatEgg), so more than two are eaten.
			Assert.True(Until(delegate { return Has("+5 ItemGold", 3); }, 200));
		}

		[Fact]
		public void Monk_gathers_honey_from_the_bee_yard()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Place(0, "Monastery");
			Place(1, "BeeYard");
			Assert.True(Until(delegate { return Has("+5 ItemHoneycomb"); }, 200));
			Assert.IsType<BuildingMonastery>(Worker<CharacterHumanMonk>().permanentResidence);
		}

		[Fact]
		public void Innkeeper_cleans_the_tables_and_takes_the_tankards_to_the_bar()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Assert.True(Until(delegate { return Has("+1 ItemTankardEmpty"); }, 120));
			Assert.IsType<BuildingTavern>(Worker<CharacterHumanInnkeeper>().permanentResidence);
		}

		[Fact]
		public void Basic_needs_send_villagers_to_the_merchant_and_to_bed_and_change_their_happiness()
		{
			if (Game.Isolate(this))
				return;
			Play();
			// The needs as a thousand seconds of play leave them (each loses one every twenty seconds).
			CharacterHumanInnkeeper innkeeper = Worker<CharacterHumanInnkeeper>();
			CharacterHumanPeasantMale peasant = Worker<CharacterHumanPeasantMale>();
			// The innkeeper's hunger and the peasant's sleep are set near empty so the merchant
			// and the bed are sought within the test's time.
			innkeeper.statHunger = 1;
			peasant.statSleep = 1;
			peasant.statFaith = 60;
			peasant.statFun = 60;
			// Her hunger is back at 50 once she has eaten.
			Assert.True(Until(delegate { return innkeeper.statHunger == 50f; }, 120));
			// "+10 ItemGold" changes are left out, so only the wheat sold and the five gold paid
			// for it remain.
			Assert.Equal(new string[] { "-1 ItemWheat", "+5 ItemGold" }, Changes(Type.ItemWheat, Type.ItemGold).FindAll(delegate(string c) { return c != "+10 ItemGold"; }));
			Assert.True(Until(delegate { return peasant.reservedWorkPoint != null && peasant.reservedWorkPoint.tag == "Sleep" && peasant.currentActionAnimationName == "work_sleeping_breathing"; }, 60));
			// Asleep: no need at zero but sleep, two above fifty: +1 a tick. (The innkeeper's needs below fifty leave hers at 0.)
			Assert.True(peasant.happiness > 0f);
			Assert.Equal(0f, innkeeper.happiness);
		}

		[Fact]
		public void Goblin_gatherers_bring_ore_wood_and_stone_to_their_own_storehouse()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Character[] goblins = { Worker<CharacterGoblinMiner>(), Worker<CharacterGoblinWoodcutter>(), Worker<CharacterGoblinStonecutter>() };
			// Twenty experience for each of the three is taken as proof that all of them have
			// worked.
			Assert.True(Until(delegate { return Array.TrueForAll(goblins, delegate(Character g) { return g.attributes.experienceEarned >= 20; }); }, 250));
			foreach (Character goblin in goblins)
				Assert.Equal(GameObject.Find(Level1Work.GoblinStorehouse).GetComponent<Building>(), goblin.permanentResidence);
			// Delivered to the goblins' storehouse, not to the player's stock.
			Assert.Empty(Changes(Type.ItemIronOre, Type.ItemLog, Type.ItemStone));
			// After his load the woodcutter steps out to the storehouse's rally point and is off again.
			Vector3 dropOff = GameObject.Find(Level1Work.GoblinStorehouse).GetComponent<Building>().dropOffPoint.transform.position;
			Game.Run("wait 10");
			// Ten seconds after the check he is more than ten units from the drop-off point.
			Assert.True(Vector3.Distance(dropOff, goblins[1].transform.position) > 10f);
			Assert.NotEqual(CharacterBase.State.STATE_IDLE, goblins[1].currentState);
		}

		[Fact]
		public void Without_residence_seed_or_room_to_carry_the_workers_do_nothing_harmful()
		{
			if (Game.Isolate(this))
				return;
			Play();
			CharacterHumanMiner miner = Worker<CharacterHumanMiner>();
			// These four items are the "four things in hand" that leave no room for ore.
			foreach (Type item in new Type[] { Type.ItemMead, Type.ItemPotionHealth, Type.ItemKeyBronze, Type.ItemEgg })
				miner.inventory.Add(item, 1);
			Place(0, "Smelt");
			Place(1, "Windmill");
			Place(2, "WheatField");
			CharacterHumanFarmer farmer = Worker<CharacterHumanFarmer>();
			Assert.True(Until(delegate { return farmer.permanentResidence != null && miner.reservedWorkPoint != null; }, 120));
			System.IO.StringWriter errors = new System.IO.StringWriter();
			// Log output is routed before the forty seconds so the miner's message is caught.
			Game.Route(errors);
			Game.Run("wait 40");
			string log = errors.ToString();
			// No lodge: the woodcutter has no residence and no work.
			Assert.Null(Worker<CharacterHumanWoodcutter>().permanentResidence);
			Assert.Null(Worker<CharacterHumanWoodcutter>().reservedWorkPoint);
			// No seed: the farmer of the windmill does not till.
			Assert.Null(farmer.reservedWorkPoint);
			// The tilling point stays Enabled because no farmer has taken it.
			Assert.Equal(WorkPoint.State.Enabled, ((BuildingFarmersField)BuildingManager.buildings.Find(delegate(Building b) { return b is BuildingFarmersField; })).workPointTilling.state);
			// Four things in hand: the miner mines but cannot take the ore.
			Assert.Contains(miner.name + " could not add iron ore because their inventory is full", log);
			Assert.Equal(0, miner.inventory.StockCheck(Type.ItemIronOre));
			Assert.Empty(Changes(Type.ItemIronOre));
		}
	}
}
