// Combat, loot, keys and the player's items in the level, each played through Player's scenes, frames and steps.
using System.Collections.Generic;
using System.Globalization;
using FolkTale.Player;
using UnityEngine;
using Xunit;

namespace FolkTale.Tests
{
	/// <summary>
	/// Drives the running level through scripted input steps (keys, clicks, drags, picks and waits)
	/// and checks the world and UI state that results: the militia fighting goblins east of the
	/// village, looting corpses and containers, locks that use up keys, pooled missiles and bombs,
	/// and the stock and character-sheet panels. Every test first returns early when Game.Isolate
	/// reports true, then calls Play to start the level in free play. The helpers find units by
	/// type and position, turn a list of units into a drag box, and read stock, statistics and
	/// label text. Until polls so that assertions wait on the game rather than on fixed delays;
	/// Raid and Militia leave units selected for the steps that follow.
	/// </summary>
	public class CombatTests
	{
		/// <summary>
		/// Path prefixes for the loot window, the village stock's item slots and the character
		/// sheet; a slot name and a child name are appended to reach one item or label.
		/// </summary>
		const string Loot = "Panel_LootInventory/";
		const string Global = "Panel_GlobalInventory/Items/";
		const string Sheet = "Panel_CharacterSheet/";

		// The level, its intro skipped, the camera drawn back over the fields east of the village where the militia, the
		// wizard, the goblins' camp and the chests, locks and cage are (free play).
		static void Play()
		{
			Game.StartLevel();
			Game.Run("wait 1", "key Escape", "wait 1", "hold X 1", "wait 3");
			// Failing here stops a test before any of its steps run against a game that is still
			// in some other mode.
			Assert.Equal(MouseManager.GameMode.FREEPLAY, MouseManager.instance.currentGameMode);
		}

		// The characters of a kind that the combat's spawn points put east of the village.
		static List<T> Units<T>() where T : Character
		{
			List<T> units = new List<T>();
			// Units come back in the order CharacterManager.actors holds them, and only those
			// whose x lies beyond 300; Raid compares this order with the selection's.
			foreach (Character c in CharacterManager.actors)
				if (c is T && c.cachedTransform.position.x > 300f)
					units.Add((T)c);
			return units;
		}

		// A rectangle dragged round the characters' feet (where CharacterManager.SelectUnits looks for them).
		static string Drag<T>(List<T> units) where T : Character
		{
			Rect r = new Rect();
			// The first unit's screen point starts a zero-size rect, and each later point widens
			// it; with points (100,200) and (140,180) the rect spans x 100 to 140 and y 180 to
			// 200.
			for (int i = 0; i < units.Count; i++)
			{
				Vector3 p = CameraManager.cam.WorldToScreenPoint(units[i].localAvoidanceCenter.position);
				r = i == 0 ? new Rect(p.x, p.y, 0, 0) : Rect.MinMaxRect(Mathf.Min(r.xMin, p.x), Mathf.Min(r.yMin, p.y), Mathf.Max(r.xMax, p.x), Mathf.Max(r.yMax, p.y));
			}
			// The 15 pixel margin turns the example into "drag 85 165 155 215". InvariantCulture
			// writes the decimals with a dot on any machine. An empty list leaves the default rect
			// and gives "drag -15 -15 15 15".
			return string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", r.xMin - 15, r.yMin - 15, r.xMax + 15, r.yMax + 15);
		}

		/// <summary>
		/// The count of one item type in the village's global inventory; tests compare it before
		/// and after a step.
		/// </summary>
		static int Stock(ClassificationManager.ClassificationType type)
		{
			return InventoryManager.instance.globalInventory.StockCheck(type);
		}

		/// <summary>
		/// Tests pass "" as the name for class-wide events and an object's name, such as "Slave
		/// Cage", for quest objects.
		/// </summary>
		static int Statistic(ClassificationManager.ClassificationType type, StatisticsManager.GameEvent gameEvent, string name)
		{
			return StatisticsManager.instance.FindStatistic(type, gameEvent, name).counter;
		}

		/// <summary>
		/// Labels keep NGUI's colour markup, so expected texts include tags such as [ffffff].
		/// </summary>
		static string Text(string path)
		{
			return Steps.Find(path).GetComponent<UILabel>().text;
		}

		static bool Shown(string path)
		{
			GameObject go = Steps.Find(path);
			// Returns false both for a missing path and for an object under an inactive parent, so
			// a hidden panel also hides its slots.
			return go != null && go.activeInHierarchy;
		}

		// The character's corpse (its loot emitter) is in the world.
		static bool LiesDead(Character c)
		{
			foreach (Corpse corpse in Object.FindObjectsOfType(typeof(Corpse)))
				if (corpse.gameObject.activeInHierarchy && corpse.character == c)
					return true;
			return false;
		}

		// The floating texts the world shows now.
		static List<string> Announcements()
		{
			List<string> texts = new List<string>();
			foreach (NGUI_WorldAnnouncement a in Object.FindObjectsOfType(typeof(NGUI_WorldAnnouncement)))
				if (a.gameObject.activeInHierarchy)
					texts.Add(a.transform.Find(NGUI_WorldAnnouncement.CHILD_LABEL_MESSAGE).GetComponent<UILabel>().text);
			return texts;
		}

		// Runs the steps, then frames until the condition holds (at most that many seconds).
		static void Until(System.Func<bool> condition, float seconds, params string[] steps)
		{
			// The steps run once. The condition is then checked before each quarter-second wait,
			// so when it already holds nothing waits; with 20 seconds there are at most 80 waits.
			Game.Run(steps);
			for (float t = 0f; t < seconds && !condition(); t += 0.25f)
				Game.Run("wait 0.25");
			// Checking once more after the loop turns a timeout into a test failure.
			Assert.True(condition());
		}

		// The militia, a box dragged round them, sent at the witchdoctor: he comes on them (his radar) and falls.
		static CharacterGoblinWitchdoctor Raid(List<CharacterHumanMilitia> militia, ref int lowest)
		{
			// Indexing [0] throws when no witchdoctor stands beyond the line, so the test fails at
			// this point.
			CharacterGoblinWitchdoctor urzal = Units<CharacterGoblinWitchdoctor>()[0];
			Game.Run(Drag(militia), "release", "pick " + Level1Combat.Witchdoctor);
			// Assert.Equal compares the lists element by element, so the selection must list the
			// militia in the same order that Units returned them.
			Assert.Equal(militia, CharacterManager.selectedUnits.ConvertAll(c => (CharacterHumanMilitia)c));
			Assert.All(militia, m => Assert.Same(urzal, m.currentEnemy));
			// Polls for up to 90 seconds (360 quarter-second waits) and records the lowest health
			// of any militiaman. The health read later can be back at full, as the level-up
			// assertions show.
			for (float t = 0f; t < 90f && urzal.currentState != CharacterBase.State.STATE_COLLAPSED; t += 0.25f)
			{
				Game.Run("wait 0.25");
				foreach (CharacterHumanMilitia m in militia)
					lowest = Mathf.Min(lowest, m.attributes.health);
			}
			Assert.Equal(CharacterBase.State.STATE_COLLAPSED, urzal.currentState);
			return urzal;
		}

		[Fact]
		public void Militia_sent_at_the_witchdoctor_kill_him_and_the_survivors_share_his_experience_and_level_up()
		{
			if (Game.Isolate(this))
				return;
			Play();
			List<CharacterHumanMilitia> militia = Units<CharacterHumanMilitia>();
			// Starting at 100 makes "lowest < 100" mean that at least one militiaman took damage
			// during the fight.
			int lowest = 100;
			CharacterGoblinWitchdoctor urzal = Raid(militia, ref lowest);
			Assert.True(lowest < 100);
			// Exactly one witchdoctor defeat is counted, not one per attacker.
			Assert.Equal(1, Statistic(ClassificationManager.ClassificationType.CharacterGoblinWitchdoctor, StatisticsManager.GameEvent.CharacterDefeated, ""));
			// A fallen militiaman is gone back to the pool.
			List<CharacterHumanMilitia> alive = militia.FindAll(m => m.gameObject.activeSelf && m.currentState != CharacterBase.State.STATE_COLLAPSED);
			Assert.NotEmpty(alive);
			// Each survivor's share and the sum of all shares must both fall between 200 and 1000;
			// two survivors with 300 each sum to 600 and pass.
			int shared = 0;
			foreach (CharacterHumanMilitia m in alive)
			{
				shared += m.attributes.experienceEarned;
				Assert.InRange(m.attributes.experienceEarned, 200, 1000);
				Assert.Equal(2, m.attributes.level);
				// The level's gains are recalculated away: vitality, mind and strength alone give health, power and damage.
				Assert.Equal(100, m.attributes.healthMax);
				Assert.Equal(50, m.attributes.powerMax);
				Assert.Equal(5, m.attributes.damageMelee);
				Assert.Equal(100, m.attributes.health);
			}
			Assert.InRange(shared, 200, 1000);
			// The corpse and its three items are checked only after this wait; the looting test
			// below waits just as long before picking the corpse.
			Game.Run("wait 3.5");
			Assert.Equal(3, urzal.inventory.items.Count);
			Assert.True(LiesDead(urzal));
		}

		[Fact]
		public void The_witchdoctors_corpse_is_looted_an_item_at_a_time_by_dragging_and_all_at_once()
		{
			if (Game.Isolate(this))
				return;
			Play();
			int lowest = 100;
			CharacterGoblinWitchdoctor urzal = Raid(Units<CharacterHumanMilitia>(), ref lowest);
			// "key I" opens the village stock next to the loot window, so items can be dragged
			// between them.
			Game.Run("wait 3.5", "pick " + Level1Combat.Corpse + " twice", "key I");
			Assert.True(Shown(Loot + "Items/64") && Shown(Global + "00"));
			// The corpse's three items fill loot slots 64, 65 and 66, in the order gold, slaver
			// key, venom fang.
			Assert.Equal("[ffffff]Gold\n[666666]Gold Coins", Text(Loot + "Items/64/Label Title"));
			Assert.StartsWith("[ffffff]Slaver Key", Text(Loot + "Items/65/Label Title"));
			Assert.StartsWith("[ffffff]Venom Fang", Text(Loot + "Items/66/Label Title"));

			// A right click takes one item, a drag another to an empty slot of the village's stock.
			int gold = urzal.inventory.FindItem(ClassificationManager.ClassificationType.ItemGold).quantity;
			Game.Run("rightclick " + Loot + "Items/64/64");
			Assert.Equal(1600 + gold, Stock(ClassificationManager.ClassificationType.ItemGold));
			Assert.False(Shown(Loot + "Items/64/Label Title"));
			// FindItem throws if the sword never reached the stock, so the slot index check also
			// proves the move.
			Game.Run("drop " + Loot + "Items/66/66 onto " + Global + "20");
			Assert.Equal(148, InventoryManager.instance.globalInventory.FindItem(ClassificationManager.ClassificationType.ItemSwordVenomFang).globalInventorySlotIndex);
			Assert.False(Shown(Loot + "Items/66/Label Title"));

			// The slaver keys are no junk: Transmute leaves them.
			Game.Run("click " + Loot + "Button Transmute");
			// After Transmute the corpse still holds both slaver keys.
			Assert.Equal(2, urzal.inventory.StockCheck(ClassificationManager.ClassificationType.ItemKeySlaver));

			Game.Run("click " + Loot + "Button Loot All");
			// Loot All empties the window, so its items container is hidden.
			Assert.False(Shown(Loot + "Items"));
			Assert.Equal(2, Stock(ClassificationManager.ClassificationType.ItemKeySlaver));
			// Once looted, the corpse's owner deactivates within a minute and its corpse is gone
			// from the world.
			Until(delegate { return !urzal.gameObject.activeSelf; }, 60f);
			Assert.False(LiesDead(urzal));
		}

		/// <summary>
		/// Picking the chest's interaction point, rather than the chest itself, sends the selected
		/// unit to it.
		/// </summary>
		const string ChestPoint = Level1Combat.ChestName + "/Interaction Point";

		// The militia selected (a box round them): the first of them goes where the player clicks.
		static Character Militia()
		{
			Game.Run(Drag(Units<CharacterHumanMilitia>()), "release");
			// Exactly three militia must fall inside the box; the first selected one then walks to
			// every later pick.
			Assert.Equal(3, CharacterManager.selectedUnits.Count);
			return CharacterManager.selectedUnits[0];
		}

		[Fact]
		public void Keys_and_potions_are_picked_up_and_the_chest_opens_with_its_key_and_the_strongbox_where_it_stands()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Militia();
			LootChest chest = GameObject.Find(Level1Combat.ChestName).GetComponent<LootChest>();

			// Without a key the chest stays shut and can be tried again.
			Until(delegate { return Announcements().Contains("Requires Key"); }, 20f, "pick " + ChestPoint);
			// The failed try leaves the chest unactivated, its loot window closed and its trigger
			// unset, so a later pick can still open it.
			Assert.False(chest.isActivated || NGUILootInventory.instance.isVisible || chest.worldInteractionObject.isTriggered);

			// Picking loot lying on the ground puts it straight into the stock and hides the
			// pickup.
			Game.Run("pick Loot Key Bronze", "pick Loot Potion Health");
			Assert.Equal(1, Stock(ClassificationManager.ClassificationType.ItemKeyBronze));
			Assert.Equal(1, Stock(ClassificationManager.ClassificationType.ItemPotionHealth));
			Assert.False(Shown("Loot Key Bronze") || Shown("Loot Potion Health"));

			Until(delegate { return NGUILootInventory.instance.isVisible; }, 20f, "pick " + ChestPoint);
			// Opening the chest uses up the bronze key, so its stock drops back from 1 to 0.
			Assert.Equal(0, Stock(ClassificationManager.ClassificationType.ItemKeyBronze));
			Assert.StartsWith("[ffffff]Gold", Text(Loot + "Items/64/Label Title"));
			Game.Run("click " + Loot + "Button Loot All");
			// From the stock's starting 1600, the chest adds between 5 and 10 gold.
			Assert.InRange(Stock(ClassificationManager.ClassificationType.ItemGold), 1605, 1610);
			Assert.False(chest.goldCoins.activeSelf);

			// The strongbox opens where it stands; a key dragged onto the stock's logs changes places with them, the box
			// stays while it holds anything, and the emptied box goes.
			Until(delegate { return NGUILootInventory.instance.isVisible; }, 20f, "pick " + Level1Combat.StrongboxName);
			Assert.StartsWith("[ffffff]Dwarven Key", Text(Loot + "Items/65/Label Title"));
			// Slot 01 of the stock holds logs, so the key dropped there swaps places with them:
			// the key goes into the stock and the logs take loot slot 65.
			Game.Run("key I", "drop " + Loot + "Items/65/65 onto " + Global + "01");
			Assert.Equal(129, InventoryManager.instance.globalInventory.FindItem(ClassificationManager.ClassificationType.ItemKeyDwarven).globalInventorySlotIndex);
			Assert.StartsWith("[ffffff]Log", Text(Loot + "Items/65/Label Title"));
			// The strongbox is still shown while the logs remain in it.
			Assert.True(Shown(Level1Combat.StrongboxName));
			Game.Run("click " + Loot + "Button Loot All");
			Assert.False(Shown(Level1Combat.StrongboxName));
			Assert.Equal(240, Stock(ClassificationManager.ClassificationType.ItemLog));
			// Against the chest's 1605 to 1610, this range means the strongbox added between 500
			// and 1000 gold.
			Assert.InRange(Stock(ClassificationManager.ClassificationType.ItemGold), 2105, 2610);
		}

		[Fact]
		public void The_portcullis_lock_wants_the_dwarven_key_and_opens_the_way_with_it()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Militia();
			Collider portcullis = GameObject.Find(Level1Combat.PortcullisName).GetComponent<Collider>();
			// Without the key the lock announces the dwarven key it needs, and the portcullis
			// collider stays enabled.
			Until(delegate { return Announcements().Contains("ADVISOR_HUMAN_ITEMREQUIREDKEYDWARVEN_00"); }, 20f, "pick " + Level1Combat.LockName);
			Assert.True(portcullis.enabled);

			Until(delegate { return NGUILootInventory.instance.isVisible; }, 20f, "pick " + Level1Combat.StrongboxName);
			Game.Run("click " + Loot + "Button Loot All");
			// Looting the strongbox is the source of the dwarven key this lock needs.
			Assert.Equal(1, Stock(ClassificationManager.ClassificationType.ItemKeyDwarven));
			// The second pick uses up the key, disables the collider and counts the portcullis
			// achievement once.
			Until(delegate { return !portcullis.enabled; }, 20f, "pick " + Level1Combat.LockName);
			Assert.Equal(0, Stock(ClassificationManager.ClassificationType.ItemKeyDwarven));
			Assert.Equal(1, Statistic(ClassificationManager.ClassificationType.AchievementDwarvenPortcullis, StatisticsManager.GameEvent.ObjectActivated, ""));
		}

		[Fact]
		public void The_slaver_key_frees_the_villager_from_the_cage()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Character unit = Militia();
			GameObject slave = GameObject.Find(Level1Combat.CageName + "/Slave");
			// Without the key the cage announces the slaver key it needs, and the villager inside
			// stays active.
			Until(delegate { return Announcements().Contains("ADVISOR_HUMAN_ITEMREQUIREDKEYSLAVER_00"); }, 20f, "pick " + Level1Combat.CageName);
			Assert.True(slave.activeSelf);

			// The slaver key is picked up from the ground here, not taken from the witchdoctor.
			Game.Run("pick Loot Key Slaver");
			Until(delegate { return !slave.activeSelf; }, 20f, "pick " + Level1Combat.CageName);
			Assert.Equal(0, Stock(ClassificationManager.ClassificationType.ItemKeySlaver));
			// Freeing the villager uses up the key and gives the militiaman who walked there 100
			// experience.
			Assert.Equal(100, unit.attributes.experienceEarned);
			Assert.Equal(1, Statistic(ClassificationManager.ClassificationType.ItemQuest, StatisticsManager.GameEvent.ObjectActivated, "Slave Cage"));
		}

		[Fact]
		public void The_tesla_coil_sets_off_its_event_and_the_dwarven_rune_only_once_the_golem_is_deactivated()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Character unit = Militia();
			// The coil's pick counts its quest statistic under the name exactly as written here.
			Until(delegate { return Statistic(ClassificationManager.ClassificationType.ItemQuest, StatisticsManager.GameEvent.ObjectActivated, "Tessla Coils") == 1; },
				20f, "pick " + Level1Combat.Coil);

			Transform rune = GameObject.Find(Level1Combat.Rune + "/Interaction Point").transform;
			Game.Run("pick " + Level1Combat.Rune);
			// Before the golem counts as deactivated, the rune only shows its announcement and the
			// unit is not sent to the rune's interaction point.
			Assert.Contains(GameObject.Find(Level1Combat.Rune).GetComponent<WorldInteractionObjectDwarvenRune>().worldAnnouncementText, Announcements());
			Assert.NotSame(rune, unit.targetDestination);

			// The gem's cut-scene counts the golem deactivated.
			StatisticsManager.instance.ModifyStatistic(ClassificationManager.ClassificationType.CharacterGolemGuardian, StatisticsManager.GameEvent.ObjectDeactivated, "", 1, true);
			Until(delegate { return Statistic(ClassificationManager.ClassificationType.CharacterGolemGuardian, StatisticsManager.GameEvent.ObjectActivated, "") == 1; },
				20f, "pick " + Level1Combat.Rune);
		}

		[Fact]
		public void The_wizard_the_goblin_archer_and_the_witchdoctor_shoot_with_the_pools_missiles()
		{
			if (Game.Isolate(this))
				return;
			Play();
			List<CharacterHumanMilitia> militia = Units<CharacterHumanMilitia>();
			CharacterHumanWizard wizard = Units<CharacterHumanWizard>()[0];
			CharacterGoblinArcher archer = Units<CharacterGoblinArcher>()[0];
			// The militia go for the witchdoctor, the wizard for the archer; each foe takes on its attacker by its radar.
			Game.Run(Drag(militia), "release", "pick " + Level1Combat.Witchdoctor, Drag(new List<CharacterHumanWizard> { wizard }), "release",
				"pick " + Level1Combat.Archer);
			// The set gathers names over every poll and drops duplicates, so a count of 3 means
			// three different prefabs were seen, not three missiles in the air at once.
			HashSet<string> flying = new HashSet<string>();
			Until(delegate
			{
				foreach (AmmoRangedStraight ammo in Object.FindObjectsOfType(typeof(AmmoRangedStraight)))
					if (ammo.gameObject.activeInHierarchy)
						flying.Add(ammo.name);
				// The wait also needs the archer under 100 health, the wizard under 50, and at
				// least one militiaman below his maximum.
				return flying.Count == 3 && archer.attributes.health < 100 && wizard.attributes.health < 50
					&& militia.Exists(m => m.attributes.health < m.attributes.healthMax);
			}, 30f);
			Assert.Equal(new HashSet<string> { "Prefab Ammo Searing Light", "GoblinArcher_Arrow_Prefab", "Prefab Ammo Poison" }, flying);
			Assert.True(wizard.buffs.Contains("Mage Shield"));
			// The missiles go back to the pool, their trails on again, and come out again: none is made beyond its copies.
			string log = Game.Run("wait 3");
			Assert.DoesNotContain("INCREASE POOLED OBJECT SIZE FOR GoblinArcher", log);
			Assert.DoesNotContain("INCREASE POOLED OBJECT SIZE FOR Prefab Ammo", log);
			// Passing true includes inactive children, that is, the missiles resting in the pool.
			AmmoRangedStraight[] pooled = ObjectPoolManager.instance.containerObject.GetComponentsInChildren<AmmoRangedStraight>(true);
			Assert.Contains(pooled, a => a.name == "GoblinArcher_Arrow_Prefab" && !a.gameObject.activeSelf);
			// Every pooled missile must be either in flight or back in the pool with its trail
			// enabled again.
			Assert.All(pooled, a => Assert.True(a.gameObject.activeSelf || a.GetComponent<TrailRenderer>().enabled, a.name));
		}

		[Fact]
		public void The_goblin_sapper_lobs_the_pools_bombs_that_burst_and_hurt_the_militia_sent_at_him()
		{
			if (Game.Isolate(this))
				return;
			Play();
			List<CharacterHumanMilitia> militia = Units<CharacterHumanMilitia>();
			CharacterGoblinSapper sapper = Units<CharacterGoblinSapper>()[0];
			Game.Run(Drag(militia), "release", "pick " + Level1Combat.Sapper);
			ExplodeOnCollision bomb = null;
			Until(delegate
			{
				// Keeps the last active bomb thrown by this sapper in the current poll.
				foreach (ExplodeOnCollision b in Object.FindObjectsOfType(typeof(ExplodeOnCollision)))
					if (b.gameObject.activeInHierarchy && b.grenadier == sapper)
						bomb = b;
				return bomb != null;
			}, 30f);
			// It bursts (its mesh hidden) and hurts them: the sapper fights them with nothing else.
			Until(delegate { return !bomb.projectileRenderer.GetComponent<Renderer>().enabled && militia.Exists(m => m.attributes.health < 100); }, 5f);
			Assert.DoesNotContain("INCREASE POOLED OBJECT SIZE FOR " + Level1Combat.Bomb, Game.Run("wait 3"));
			// Each bomb is in the pool at most once, however often it hit something before going back.
			foreach (List<GameObject> pool in ObjectPoolManager.instance.pooledObjects)
				Assert.Equal(pool.Count, new HashSet<GameObject>(pool).Count);
		}

		[Fact]
		public void I_shows_the_village_stock_a_page_at_a_time_and_junk_is_transmuted_as_written()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Game.Run("key I");
			Assert.True(NGUIGlobalInventory.instance.isVisible && Shown(Global + "00"));
			Assert.Equal("globalinventory-item-gold", Steps.Find(Global + "00").GetComponent<NGUIInventoryItem>().spriteBackground.spriteName);
			// The stock starts with 1600 gold, the amount the looting tests count from.
			Assert.Equal("1600", Text(Global + "00/Label Quantity"));
			Assert.Equal("globalinventory-item-ringofsight", Steps.Find(Global + "10").GetComponent<NGUIInventoryItem>().spriteBackground.spriteName);

			// Five pages, as many as the stock fills (pageMax counted from 0).
			Game.Run("click Panel_GlobalInventory/Button Next");
			Assert.Equal(1, NGUIGlobalInventory.pageCurrent);
			// The label counts pages from 1, so pageCurrent 1 shows "Page 2 of 5".
			Assert.Equal("Page 2 of 5", Text("Panel_GlobalInventory/Label_Pagination"));
			// Slot 00 on the second page holds no item.
			Assert.Null(Steps.Find(Global + "00").GetComponent<NGUIInventoryItem>().inventoryItem);
			for (int i = 0; i < 6; i++)
				Game.Run("click Panel_GlobalInventory/Button Next");
			// One click plus six more would reach page 7, but Next stops at the last page, 4;
			// seven Previous clicks likewise stop at 0.
			Assert.Equal(4, NGUIGlobalInventory.pageCurrent);
			for (int i = 0; i < 7; i++)
				Game.Run("click Panel_GlobalInventory/Button Previous");
			Assert.Equal(0, NGUIGlobalInventory.pageCurrent);
			Assert.Equal("1600", Text(Global + "00/Label Quantity"));

			// Only common items with a recipe are junk: none of the stock is, and nothing changes.
			int count = InventoryManager.instance.globalInventory.items.Count;
			Game.Run("click Panel_GlobalInventory/Button Transmute");
			// The item count and the ring of sight stay the same after Transmute.
			Assert.Equal(count, InventoryManager.instance.globalInventory.items.Count);
			Assert.Equal(1, Stock(ClassificationManager.ClassificationType.ItemRingOfSight));

			// After the short wait the panel is hidden; "key I" then opens it again.
			Game.Run("click Panel_GlobalInventory/Button Close", "wait 0.1");
			Assert.False(Shown("Panel_GlobalInventory"));
			Game.Run("key I");
			Assert.True(Shown("Panel_GlobalInventory"));
		}

		[Fact]
		public void C_shows_the_selected_unit_whose_gear_is_dragged_on_and_off_and_the_attribute_buttons_do_nothing()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Game.Run("key C");
			// With nothing selected, "key C" shows no sheet.
			Assert.False(NGUICharacterSheet.instance.isVisible);
			Character unit = Militia();
			// "key I" opens the stock next to the sheet, so gear can be dragged between the two
			// panels.
			Game.Run("key C", "key I");
			Assert.Same(unit, NGUICharacterSheet.instance.character);
			// The title is the unit's name, a comma, and the lookup text of its class.
			Assert.Equal(unit.characterName + ", " + ClassificationManager.Lookup(unit.classification.classificationType), NGUICharacterSheet.instance.labelWindowTitle.text);
			Assert.Equal("100/100", Text(Sheet + "Level, Health, Power/Progress Bar Health/LabelValue"));
			Assert.Equal("5", Text(Sheet + "Statistics/Armor/LabelValue"));
			Assert.Equal("5%", Text(Sheet + "Statistics/Evade/LabelValue"));

			// The helmet goes on its slot; the knight's sword and a ring on the helmet's slot are refused.
			Game.Run("drop " + Global + "08 onto " + Sheet + "Silhouette/01");
			// The helmet dropped on silhouette slot 01 is stored under global index 1 in the
			// unit's inventory, leaves the stock, and raises armor from 5 to 10.
			Assert.Equal(ClassificationManager.ClassificationType.ItemHelmetGladiator, unit.inventory.FindByGlobalInventoryIndex(1).classification.classificationType);
			Assert.Equal(0, Stock(ClassificationManager.ClassificationType.ItemHelmetGladiator));
			Assert.Equal("10", Text(Sheet + "Statistics/Armor/LabelValue"));
			Game.Run("drop " + Global + "09 onto " + Sheet + "Silhouette/10", "drop " + Global + "10 onto " + Sheet + "Silhouette/01");
			// The sword and the ring both stay in the stock, and the unit holds only the helmet.
			Assert.Equal(1, Stock(ClassificationManager.ClassificationType.ItemSwordSteel));
			Assert.Equal(1, Stock(ClassificationManager.ClassificationType.ItemRingOfSight));
			Assert.Single(unit.inventory.items);

			// The attribute buttons tell nobody.
			Game.Run("click " + Sheet + "Attributes/Strength/Button Plus", "click " + Sheet + "Attributes/Vitality/Button Minus");
			// The label and the attribute both keep strength at 5 after the Plus click.
			Assert.Equal("5", Text(Sheet + "Attributes/Strength/LabelValue"));
			Assert.Equal(5, unit.attributes.currentStrength);

			// Dragging the helmet back to the stock empties the unit's inventory and brings armor
			// back to 5.
			Game.Run("drop " + Sheet + "Silhouette/01 onto " + Global + "20");
			Assert.Empty(unit.inventory.items);
			Assert.Equal(148, InventoryManager.instance.globalInventory.FindItem(ClassificationManager.ClassificationType.ItemHelmetGladiator).globalInventorySlotIndex);
			Assert.Equal("5", Text(Sheet + "Statistics/Armor/LabelValue"));
			// A second "key C" hides the sheet again.
			Game.Run("key C", "wait 0.1");
			Assert.False(Shown("Panel_CharacterSheet"));
		}

		[Fact]
		public void Gear_put_on_and_taken_off_again_and_again_keeps_its_modifiers()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Character unit = Militia();
			string log = Game.Run("key C", "key I");
			// Over 25 round trips armor must alternate between 10 and 5, so the helmet's modifier
			// is never stacked and never lost.
			for (int i = 0; i < 25; i++)
			{
				Game.Run("drop " + Global + "08 onto " + Sheet + "Silhouette/01");
				Assert.Equal(10, unit.attributes.armor);
				log = Game.Run("drop " + Sheet + "Silhouette/01 onto " + Global + "08");
				Assert.Equal(5, unit.attributes.armor);
			}
			// log is overwritten in each pass, so this check covers the steps of the last take-off
			// only.
			Assert.DoesNotContain("INCREASE CLASS POOL SIZE", log);
		}
	}
}
