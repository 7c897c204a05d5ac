/*
 * Keeps one persistent counter table of game events, each counter keyed by a classification type,
 * a GameEvent and an optional name. The instance property finds or creates the single manager
 * object and fills the table once through Initialize before handing it out. Gameplay code reports
 * events through ModifyStatistic, which finds the counter by key, adds the delta and, by default,
 * asks QuestManager to re-check active quest conditions. Population capacity and head counts are
 * computed on demand from BuildingManager and CharacterManager. RefreshPopulationAnalytics
 * rebuilds the Population counters from the live actor list. A Playtomic GeoIP lookup is available
 * as a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Playtomic;

public class StatisticsManager : MonoBehaviour {

		/// <summary>
		/// Lazy accessor. It prefers a StatisticsManager already in the loaded scenes. Failing
		/// that, it creates one under a "Managers" parent. In either case it makes sure the table
		/// is filled before returning.
		/// </summary>
		public static StatisticsManager instance {
			get {
				// FindObjectOfType returns the first active instance found, so a manager placed in
				// a scene takes precedence over creating a new one.
				if (mInstance == null) {
					mInstance = FindObjectOfType(typeof(StatisticsManager)) as StatisticsManager;
			 
					if (mInstance == null) {
						// Managers game object.
						GameObject managersObject = GameObject.Find("/Managers");
						if (managersObject == null) {
							managersObject = new GameObject("Managers");
						}
						
						// Manager game object.
						GameObject managerObject = new GameObject("StatisticsManager");
						mInstance = managerObject.AddComponent<StatisticsManager>();
						managerObject.transform.parent = managersObject.transform;
						DontDestroyOnLoad(managerObject);
					}
				}
		
				// The flag is static, so Initialize runs on the first access to instance and is
				// skipped afterwards, even if a different component ends up in mInstance.
				if (!mIsInitialized) {
					mInstance.Initialize();
				}
 
				return mInstance;
			}
		}
		/// <summary>
		/// Cached singleton. It is compared with Unity's overloaded ==, so it reads as null again
		/// once its object has been destroyed.
		/// </summary>
		private static StatisticsManager mInstance = null;
		/// <summary>
		/// Shared by all instances. It becomes true only at the end of Initialize.
		/// </summary>
		private static bool mIsInitialized = false;

    /// <summary>
    /// The counter table. It is null until Initialize runs, so FindStatistic and ModifyStatistic
    /// must go through instance, or come after initialization.
    /// </summary>
    public List<Statistic> statistics;

		/// <summary>
		/// Turning off useGUILayout makes Unity skip the GUILayout pass for this component's OnGUI,
		/// which it does not use.
		/// </summary>
		public void Awake() {
      useGUILayout = false;
		}

    /// <summary>
    /// Builds the fixed set of counters, all starting at zero. Any type, event and name combination
    /// not added here cannot be counted later: ModifyStatistic will log an error for it.
    /// </summary>
    public void Initialize() {
      if (mIsInitialized)
        return;

      // A fresh list replaces any previous one. Together with the early return, this means the
      // table holds each entry once.
      statistics = new List<Statistic>();

      // BuildingPlaced entries cover only the human buildings.
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanBarracks, GameEvent.BuildingPlaced, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanBeeYard, GameEvent.BuildingPlaced, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanChickenCoup, GameEvent.BuildingPlaced, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanCottage, GameEvent.BuildingPlaced, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanCowPasture, GameEvent.BuildingPlaced, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanFarmersField, GameEvent.BuildingPlaced, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanMonastery, GameEvent.BuildingPlaced, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanSmelt, GameEvent.BuildingPlaced, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanStonecutterLodge, GameEvent.BuildingPlaced, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanStorehouse, GameEvent.BuildingPlaced, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanTavern, GameEvent.BuildingPlaced, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanWindmill, GameEvent.BuildingPlaced, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanWoodcutterLodge, GameEvent.BuildingPlaced, string.Empty, 0));

      // BuildingCompleted also tracks BuildingGoblinStorehouse, which has no BuildingPlaced entry.
      // Reporting its placement therefore logs an unknown-statistic error.
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingGoblinStorehouse, GameEvent.BuildingCompleted, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanBarracks, GameEvent.BuildingCompleted, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanBeeYard, GameEvent.BuildingCompleted, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanChickenCoup, GameEvent.BuildingCompleted, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanCottage, GameEvent.BuildingCompleted, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanCowPasture, GameEvent.BuildingCompleted, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanFarmersField, GameEvent.BuildingCompleted, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanMonastery, GameEvent.BuildingCompleted, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanSmelt, GameEvent.BuildingCompleted, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanStonecutterLodge, GameEvent.BuildingCompleted, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanStorehouse, GameEvent.BuildingCompleted, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanTavern, GameEvent.BuildingCompleted, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanWindmill, GameEvent.BuildingCompleted, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.BuildingHumanWoodcutterLodge, GameEvent.BuildingCompleted, string.Empty, 0));

      // CharacterTrained entries. Advisor and peasant types are left out, so training events for
      // them are not counted.
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanFarmer, GameEvent.CharacterTrained, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanInnkeeper, GameEvent.CharacterTrained, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanKnight, GameEvent.CharacterTrained, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanMilitia, GameEvent.CharacterTrained, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanMiner, GameEvent.CharacterTrained, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanMonk, GameEvent.CharacterTrained, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanStonecutter, GameEvent.CharacterTrained, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanWoodcutter, GameEvent.CharacterTrained, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanWizard, GameEvent.CharacterTrained, string.Empty, 0));

      // CharacterDefeated covers human, animal, ghost, goblin, ogre, spell, werewolf and kobold
      // types alike. The counter records the classification that was defeated, not who defeated
      // it.
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanAdvisor, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanPeasantMale, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanPeasantFemale, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanFarmer, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanInnkeeper, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanMilitia, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanMiner, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanMonk, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanKnight, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanStonecutter, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanWizard, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanWoodcutter, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterAnimalGiantRat, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterDwarvenBlacksmithGhost, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterDwarvenGuardianGhost, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterGoblinArcher, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterGoblinMiner, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterGoblinSapper, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterGoblinScout, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterGoblinStonecutter, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterGoblinWarrior, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterGoblinWitchdoctor, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterGoblinWoodcutter, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterOgreWarrior, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterOgreBodyguard, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterSpellFrost, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterSpellWickedVine, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterWerewolfMonk, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterWerewolfFeral, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterWerewolfSnow, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterWerefuDisciple, GameEvent.CharacterDefeated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterKoboldWarrior, GameEvent.CharacterDefeated, string.Empty, 0));

      // These Population counters are snapshots, not running totals. RefreshPopulationAnalytics
      // zeroes them and recounts them from the current actors.
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanAdvisor, GameEvent.Population, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanPeasantMale, GameEvent.Population, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanPeasantFemale, GameEvent.Population, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanFarmer, GameEvent.Population, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanInnkeeper, GameEvent.Population, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanMilitia, GameEvent.Population, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanMiner, GameEvent.Population, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanMonk, GameEvent.Population, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanKnight, GameEvent.Population, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanStonecutter, GameEvent.Population, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanWizard, GameEvent.Population, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHumanWoodcutter, GameEvent.Population, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterGolemGuardian, GameEvent.Population, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterAnimalChicken, GameEvent.Population, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterSpellFrost, GameEvent.Population, string.Empty, 0));

      // HeroMet is tracked for one hero only, while HeroRecruited is tracked for two.
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHeroCamphryMageflower, GameEvent.HeroMet, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHeroSirBallstrop, GameEvent.HeroRecruited, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterHeroCamphryMageflower, GameEvent.HeroRecruited, string.Empty, 0));

      // Item and object entries mix ItemFound, ObjectActivated and ObjectDeactivated for unrelated
      // types. Each pair is looked up independently.
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.ItemGemOfRebooting, GameEvent.ItemFound, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.ItemKeyDwarven, GameEvent.ItemFound, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterGolemGuardian, GameEvent.ObjectActivated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.CharacterGolemGuardian, GameEvent.ObjectDeactivated, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.ItemGold, GameEvent.ItemFound, string.Empty, 0));
      // These two entries share type and event and differ only by name. A lookup with the exact
      // name is needed to reach the second one. A lookup with an empty name always lands on the
      // first.
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.ItemQuest, GameEvent.ObjectActivated, "Tessla Coils", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.ItemQuest, GameEvent.ObjectActivated, "Slave Cage", 0));

      // Quest counters are keyed by the full quest title. The name passed to ModifyStatistic must
      // match it character for character, or the event is reported as unknown.
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 1: Navigation", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 2: Build A Windmill", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 3: Build A Wheat Field", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 4: Train A Farmer", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 5: Build A Woodcutter Lodge", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 6: Train A Woodcutter", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 7: Build An Iron Smelt", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 8: Clear Out Iron Mine", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 9: Faction Flag", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 10: Build Stonecutter Hut", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 11: Build Cottages", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 12: Build Cow Pasture Chicken Coup", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 13: Build Monastery", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 14: Build Bee Yard", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 15: Build Tavern", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 16: Heroes", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 17: Barracks", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 18: Militia Combat Training", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 19: Explore", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 20: Heroes", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 21: Gem Of Rebooting", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 22: A Way In", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 23: Deactivate The Golem", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 24: Pay The Electric", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 25: Return To Camphry", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 26: Free The Prisoners", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Quest, GameEvent.QuestCompleted, "Tutorial 27: Defeat Slavemaster Urzal", 0));

      // Cutscene counters are likewise keyed by exact title under the single Cutscene type and
      // CutSceneWatched event.
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Cutscene, GameEvent.CutSceneWatched, "Story: Intro", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Cutscene, GameEvent.CutSceneWatched, "Story: Grim Discovery", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Cutscene, GameEvent.CutSceneWatched, "Story: Introducing Camphry Mageflower", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Cutscene, GameEvent.CutSceneWatched, "Story: The Monastery", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Cutscene, GameEvent.CutSceneWatched, "Story: Iron Golem Prelude", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Cutscene, GameEvent.CutSceneWatched, "Story: Iron Golem Inserting The Gem", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Cutscene, GameEvent.CutSceneWatched, "Story: Iron Golem Frankenstein", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Cutscene, GameEvent.CutSceneWatched, "Story: Breaching The Barbican", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Cutscene, GameEvent.CutSceneWatched, "Story: Slavemaster Urzal", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Cutscene, GameEvent.CutSceneWatched, "Story: Reunion", 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Cutscene, GameEvent.CutSceneWatched, "Story: Victory", 0));

      statistics.Add(new Statistic(ClassificationManager.ClassificationType.Cutscene, GameEvent.CutSceneWatched, "Tesla Coil Array", 0));

      // Each world resource type has one counter for ResourceCaptured and another for
      // ResourceLost, so the two are tallied separately rather than netted.
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.WorldResourceIronOre, GameEvent.ResourceCaptured, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.WorldResourceStone, GameEvent.ResourceCaptured, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.WorldResourceWood, GameEvent.ResourceCaptured, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.WorldResourceIronOre, GameEvent.ResourceLost, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.WorldResourceStone, GameEvent.ResourceLost, string.Empty, 0));
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.WorldResourceWood, GameEvent.ResourceLost, string.Empty, 0));

      // A single ObjectActivated entry for this achievement type. Any name passed with it fails to
      // match, because the stored name is empty.
      statistics.Add(new Statistic(ClassificationManager.ClassificationType.AchievementDwarvenPortcullis, GameEvent.ObjectActivated, string.Empty, 0));

      // Set only after the table is complete, so instance never reports initialized with a partial
      // list.
      mIsInitialized = true;
    }

    /// <summary>
    /// Byte-backed event kinds. Unassigned is the zero default. The rest count up from 1 in
    /// declaration order, so reordering changes their numeric values.
    /// </summary>
    public enum GameEvent : byte {
      Unassigned = 0,
      BuildingPlaced,
      BuildingCompleted,
      /// <summary>
      /// BuildingDestroyed and PrisonerFreed have no entries in Initialize. Reporting either one
      /// only logs an error.
      /// </summary>
      BuildingDestroyed,
      ResourceLost,
      ResourceCaptured,
      ItemFound,
      ObjectActivated,
      ObjectDeactivated,
      CharacterDefeated,
      CharacterTrained,
      HeroMet,
      HeroRecruited,
      Population,
      CutSceneWatched,
      QuestCompleted,
      PrisonerFreed,
    }

    /// <summary>
    /// Adds delta to one counter. The default delta is 1, and a negative delta decreases it. For
    /// example, ModifyStatistic(BuildingHumanWindmill, BuildingPlaced) with a counter at 2 leaves
    /// it at 3 and then runs the quest check.
    /// </summary>
    public void ModifyStatistic(ClassificationManager.ClassificationType type, GameEvent gameEvent, string name = "", int delta = 1, bool checkQuests=true) {
      // The result is stored in a shared instance field rather than a local, so the field holds
      // the last counter touched.
      statistic = FindStatistic(type, gameEvent, name);
      // Unknown keys are logged and ignored, and the quest check is skipped as well.
      if (statistic == null) {
        Debug.LogError("StatisticsManager.ModifyStatistic()->unknown statistics: type->" + type + "  gameEvent->" + gameEvent + "  name->" + name);
        return;
      }

      // There is no clamping, so counters can go below zero or wrap past int.MaxValue.
      statistic.counter += delta;

      // The quest check runs after every change by default. Bulk updates pass false to avoid
      // re-evaluating quests per item.
      if (checkQuests)
        QuestManager.instance.CheckActiveQuestConditions();
    }

    /// <summary>
    /// Linear scan in list order that returns the first entry matching type and event and, when a
    /// name is supplied, the exact name. The cost grows with the table size on every call.
    /// </summary>
    public Statistic FindStatistic(ClassificationManager.ClassificationType type, GameEvent gameEvent, string subClassification) {
      for (int i = 0, length = statistics.Count; i < length; i++) {
        if (statistics[i].type != type)
          continue;

        if (statistics[i].gameEvent != gameEvent)
          continue;

        // A null or empty name acts as a wildcard, while a non-empty name must equal the stored
        // one. For example, (BuildingHumanCottage, BuildingPlaced, "X") finds nothing, because
        // that entry's name is empty.
        if (!string.IsNullOrEmpty(subClassification) && statistics[i].name != subClassification)
          continue;

        return statistics[i];
      }
      // Returning null lets callers distinguish an unknown key. Callers that dereference the
      // result directly must only ask for keys that Initialize adds.
      return null;
    }

    /// <summary>
    /// Scratch slot written by ModifyStatistic.
    /// </summary>
    private Statistic statistic;

    /// <summary>
    /// Recomputed on each read from every registered building's cachedName. For example, two
    /// cottages and one windmill give 3 + 3 + 5 = 11.
    /// </summary>
    public int populationCapacity {
      get {
        int houseCapacity = 0;
        int len = BuildingManager.buildings.Count;
        for (int i = 0; i < len; i++) {
          // Checks run in this order, and the first substring found decides the amount. A name
          // containing both "Cottage" and "Smelt" would count as 3.
          if (BuildingManager.buildings[i].cachedName.Contains("Cottage")) {
            houseCapacity += 3;
          } else if (BuildingManager.buildings[i].cachedName.Contains("Smelt")) {
            houseCapacity += 5;
          } else if (BuildingManager.buildings[i].cachedName.Contains("Windmill")) {
            houseCapacity += 5;
          }  else if (BuildingManager.buildings[i].cachedName.Contains("Barracks")) {
            houseCapacity += 5;
          } else {

          }
        }
        return houseCapacity;
      }
    }

    private Building building;
    private Character c;
    private GameObject actor;

    /// <summary>
    /// Counts actors on the ORDER side by sex, building a new Population value on each read.
    /// </summary>
    public Population populationCurrent {
      get {
        int len = CharacterManager.actors.Count;
        Population population = new Population();
        for (int i = 0; i < len; i++) {
          // Actors lacking a Character component get null here and are skipped. The component is
          // held in a shared field rather than a local.
          c = CharacterManager.actors[i].GetComponent<Character>();
          if (c != null && c.allegience == CharacterBase.Allegience.ORDER) {

            // Any ORDER character that is not male is counted as female.
            if (c.isMale) {
              population.male++;
            } else {
              population.female++;
            }
          }
        }
        return population;
      }
    }

    /// <summary>
    /// Rebuilds the Population counters from the live actors. It zeroes every Population entry and
    /// then adds one per matching actor.
    /// </summary>
    public void RefreshPopulationAnalytics() {
      // Each of these lookups dereferences its result immediately. The type and Population pairs
      // used here must stay in Initialize's list, or a NullReferenceException is thrown.
      FindStatistic(ClassificationManager.ClassificationType.CharacterHumanPeasantMale,   GameEvent.Population, string.Empty).counter = 0;

      FindStatistic(ClassificationManager.ClassificationType.CharacterHumanPeasantFemale, GameEvent.Population, string.Empty).counter = 0;

      FindStatistic(ClassificationManager.ClassificationType.CharacterHumanFarmer, GameEvent.Population, string.Empty).counter = 0;

      FindStatistic(ClassificationManager.ClassificationType.CharacterHumanMilitia, GameEvent.Population, string.Empty).counter = 0;

      FindStatistic(ClassificationManager.ClassificationType.CharacterHumanMonk, GameEvent.Population, string.Empty).counter = 0;

      FindStatistic(ClassificationManager.ClassificationType.CharacterHumanKnight, GameEvent.Population, string.Empty).counter = 0;

      FindStatistic(ClassificationManager.ClassificationType.CharacterHumanWizard, GameEvent.Population, string.Empty).counter = 0;

      // Clears every counter whose event is Population, including types not named above.
      for (int i = 0; i < statistics.Count; i++)
        if (statistics[i].gameEvent == GameEvent.Population)
          statistics[i].counter = 0;

      int len = CharacterManager.actors.Count;
      for (int i = 0; i < len; i++) {
        // Null slots, non-ORDER actors and advisors are skipped. The advisor's Population counter
        // therefore stays at zero after a refresh.
        if (CharacterManager.actors[i] != null && CharacterManager.actors[i].allegience == CharacterBase.Allegience.ORDER && CharacterManager.actors[i].classification.classificationType != ClassificationManager.ClassificationType.CharacterHumanAdvisor) {
          // Quest checking is turned off for each increment. An actor whose classification has no
          // Population entry only triggers the unknown-statistic error log.
          ModifyStatistic(CharacterManager.actors[i].classification.classificationType, GameEvent.Population, string.Empty, 1, false);
        }
      }
    }

    /// <summary>
    /// Coroutine that must be started with StartCoroutine. It logs the country code and name from a
    /// GeoIP lookup, or the error code and description on failure.
    /// </summary>
    public IEnumerator LoadGeoIP() {
      DebugManager.Log(DebugManager.DebugMode.High, "StatisticsManager->LoadGeoIP()");
      // Waits until the lookup coroutine finishes before reading its result.
      yield return StartCoroutine(GeoIP.Lookup());
      // The response is fetched by the "Lookup" key after the wait, so it reflects the call that
      // just completed.
      Playtomic_Response response = GeoIP.GetResponse("Lookup");
      if (response.Success) {
        Debug.Log("Country is: " + response.GetValue("Code") + " - " + response.GetValue("Name"));
      } else {
        DebugManager.Log(DebugManager.DebugMode.Low, "StatisticsManager.LoadGeoIP()->Lookup failed because of {0}: {1}", new object[] { response.ErrorCode, response.ErrorDescription });
      }
    }

    #region Singleton init

    void OnApplicationQuit() {
      // Coroutines are stopped first so that nothing, such as a pending GeoIP lookup, resumes on
      // an object that is being destroyed.
      StopAllCoroutines();
      DestroyImmediate(gameObject); //this to be destroyed immediately, so static instance will be nulled	
    }
    #endregion	
    public static void LogMetric(string metricName, string groupName) {
    }
}
