// Level 1's quests, the advisor, the statistics and the world's events, each played through Player's scenes,
// frames and steps from the level's start, the intro skipped.
using System.Collections.Generic;
using System.Globalization;
using FolkTale.Player;
using UnityEngine;
using Xunit;
using Type = ClassificationManager.ClassificationType;
using Event = StatisticsManager.GameEvent;

namespace FolkTale.Tests
{
	public class QuestTests
	{
		// The level, its intro skipped: free play.
		internal static void Play()
		{
			Game.StartLevel();
			Game.Run("wait 1", "key Escape", "wait 1");
			Assert.Equal(MouseManager.GameMode.FREEPLAY, MouseManager.instance.currentGameMode);
		}

		static Quest Find(string name)
		{
			return QuestManager.instance.Find(name);
		}

		/// <summary>
		/// World point to screen pixels, rounded, as a "mouse x y button" step. Formatted
		/// invariantly so the step reads the same under any culture.
		/// </summary>
		static string Mouse(Vector3 world, int button)
		{
			Vector3 p = CameraManager.cam.WorldToScreenPoint(world);
			return string.Format(CultureInfo.InvariantCulture, "mouse {0:0} {1:0} {2}", p.x, p.y, button);
		}

		// A villager of the village's spawn point, clicked, then sent with a click on the ground (the camera zoomed out
		// to see both).
		static Character Send(int villager, Vector3 to)
		{
			// The villager is taken by index among the actors of the village's spawn point, in
			// CharacterManager.actors' order; an index past their count throws.
			Character c = CharacterManager.actors.FindAll(delegate(Character a) { return a.spawnPoint != null && a.spawnPoint.name == Level1Controls.Villagers; })[villager];
			Game.Run(Mouse(c.characterCollider.bounds.center, 0), Mouse(to, 0));
			return c;
		}

		/// <summary>
		/// Polls every 0.5 s for up to the given seconds (30 s gives at most 60 waits), then
		/// asserts, so a timeout fails the test.
		/// </summary>
		static void Until(System.Func<bool> done, float seconds)
		{
			for (float t = 0; t < seconds && !done(); t += 0.5f)
				Game.Run("wait 0.5");
			Assert.True(done());
		}

		// The level's first quest, done at once, leads to the exploring: the active-quests panel shows its goal and part,
		// the part shows its marker at the bridge and a blip on the radar, and the rocks it shows fall and rest.
		[Fact]
		public void The_levels_first_quest_leads_to_the_next_whose_part_begins()
		{
			if (Game.Isolate(this))
				return;
			Play();
			// The intro's skip has already completed the prelude; the next quest waits its delay.
			Assert.Equal(Quest.State.COMPLETED, Find("Story: Grim Discovery Prelude").state);
			Quest explore = Find(Level1Quests.Explore);
			Assert.Equal(Quest.State.INACTIVE, explore.state);
			// The exploring quest becomes active within 2.5 s of free play.
			Game.Run("wait 2.5");
			Assert.Equal(Quest.State.ACTIVE, explore.state);
			NGUITrackedQuest slot = UserInterfaceManager.instance.activeQuests.activeQuestSlots[0];
			Assert.True(slot.gameObject.activeInHierarchy);
			Assert.Equal("QUEST_TUTORIAL19_GOAL", slot.labelGoal.text);
			Assert.Equal("[ffffff]QUEST_TUTORIAL19_PART_BRIDGE", slot.labelObjectives.text);
			Assert.True(explore.questParts[0].activeObjects[0].gameObject.activeSelf);
			Assert.NotNull(explore.questParts[0].minimapBlip);
			Transform rocks = Steps.Find("WorldEvents/Rockfall").transform;
			// The boulders are still falling here; by 4.5 s later they have been made kinematic,
			// resting between 0 and 10 m high.
			Assert.False(rocks.Find("Boulders/Boulder 1").rigidbody.isKinematic);
			Game.Run("wait 4.5");
			Assert.True(rocks.Find("Boulders/Boulder 1").rigidbody.isKinematic);
			Assert.InRange(rocks.Find("Boulders/Boulder 1").position.y, 0f, 10f);
			Assert.True(rocks.Find("Cube1").gameObject.activeSelf);
		}

		// The camera flown into the marker completes the exploring (its statistic counted, its marker gone); the next
		// quest plays Grim Discovery, which, once watched, completes it, opens the barracks and begins their tutorial.
		[Fact]
		public void The_camera_at_the_marker_completes_the_quest_and_the_next_plays_its_scene()
		{
			if (Game.Isolate(this))
				return;
			Play();
			// These holds fly the camera to the bridge's marker.
			Game.Run("wait 2.5", "hold W 2", "wait 1", "hold A 2", "wait 1");
			Assert.Equal(Quest.State.COMPLETED, Find(Level1Quests.Explore).state);
			Assert.Equal(1, CutSceneTests.Statistic(Type.Quest, Event.QuestCompleted, Level1Quests.Explore));
			Assert.False(Find(Level1Quests.Explore).questParts[0].activeObjects[0].gameObject.activeSelf);
			Quest grim = Find("Story: Grim Discovery");
			Game.Run("wait 2");
			Assert.Equal(Quest.State.ACTIVE, grim.state);
			Assert.Equal(MouseManager.GameMode.CUTSCENE, MouseManager.instance.currentGameMode);
			// The barracks button stays locked while the scene plays; only the scene's end opens
			// it.
			Assert.False(NGUIConstructionOptions.instance.FindButton("Barracks").isEnabled);
			Game.Run("key Escape");
			Assert.Equal(Quest.State.COMPLETED, grim.state);
			Assert.True(NGUIConstructionOptions.instance.FindButton("Barracks").isEnabled);
			Game.Run("wait 2.5");
			Assert.Equal(Quest.State.ACTIVE, Find(Level1Quests.Barracks).state);
			Assert.Equal("QUEST_TUTORIAL17_GOAL", UserInterfaceManager.instance.activeQuests.activeQuestSlots[0].labelGoal.text);
		}

		// The barracks tutorial, begun by Grim Discovery's end, has the advisor speak its lines in turn; Close stops him.
		[Fact]
		public void The_advisor_speaks_the_quests_lines_until_closed()
		{
			if (Game.Isolate(this))
				return;
			Play();
			// F2 plays Grim Discovery and Escape skips it, completing it; 2.5 s later the barracks
			// tutorial and its advisor have begun.
			Game.Run("key F2", "wait 1", "key Escape", "wait 2.5");
			NGUIAdvisor advisor = NGUIAdvisor.instance;
			Assert.True(advisor.isVisible && Steps.Find("Panel_Advisor").activeInHierarchy);
			Assert.Equal("[ffe8a1]Advisor\n[ffffff]QUEST_TUTORIAL17_ADVISOR_0", advisor.labelDialogue.text);
			// Four seconds bring the advisor's next line.
			Game.Run("wait 4");
			Assert.Equal("[ffe8a1]Advisor\n[ffffff]QUEST_TUTORIAL17_ADVISOR_1", advisor.labelDialogue.text);
			Game.Run("click Panel_Advisor/Button Close");
			Assert.False(advisor.isVisible || Steps.Find("Panel_Advisor").activeInHierarchy);
			// Closing clears the dialogue as well as hiding the panel.
			Assert.Equal("", advisor.labelDialogue.text);
		}

		// A villager sent to a quest giver begins its quest (its question mark goes), which plays its scene; the slave
		// cage's quest, once its scene is watched, begins the next in its chain, the victory.
		[Fact]
		public void A_villager_at_a_quest_giver_begins_its_quest_and_its_scene()
		{
			if (Game.Isolate(this))
				return;
			Play();
			// Zoomed out so that both the villager and the quest giver are on screen for the
			// clicks.
			Game.Run("hold X 2");
			Quest tesla = Find("Tesla Coil Array"), reunion = Find("Story: Reunion"), victory = Find("Story: Victory");
			Send(0, Level1Quests.GiverTesla);
			// The villager has 30 s to reach the giver and set off the scene.
			Until(delegate { return MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE; }, 30);
			Assert.Equal(Quest.State.ACTIVE, tesla.state);
			Assert.False(Steps.Find("/Quest Giver Tesla Coils/Quest_QuestionMark").activeSelf);
			Game.Run("key Escape");
			Assert.Equal(Quest.State.COMPLETED, tesla.state);
			Send(1, Level1Quests.GiverCage);
			Until(delegate { return MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE; }, 30);
			Assert.Equal(Quest.State.ACTIVE, reunion.state);
			// Reunion's end starts Victory, its scene already playing 2.5 s later.
			Game.Run("key Escape", "wait 2.5");
			Assert.Equal(Quest.State.COMPLETED, reunion.state);
			Assert.Equal(Quest.State.ACTIVE, victory.state);
			Assert.Equal(MouseManager.GameMode.CUTSCENE, MouseManager.instance.currentGameMode);
			Game.Run("key Escape");
			Assert.Equal(Quest.State.COMPLETED, victory.state);
			Assert.Equal(1, CutSceneTests.Statistic(Type.Cutscene, Event.CutSceneWatched, "Story: Victory"));
		}

		// A villager who comes near Urzal's temple sets off his scene, once.
		[Fact]
		public void A_villager_near_Urzals_temple_sets_off_his_scene_once()
		{
			if (Game.Isolate(this))
				return;
			Play();
			// Zoomed out and panned so the temple is on screen for the click.
			Game.Run("hold X 2", "hold A 1");
			Send(0, Level1Quests.Temple);
			Until(delegate { return MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE; }, 40);
			Game.Run("key Escape");
			Assert.Equal(1, CutSceneTests.Statistic(Type.Cutscene, Event.CutSceneWatched, "Story: Slavemaster Urzal"));
			// A second villager at the temple for 20 s must not play the scene again; the watched
			// count stays 1.
			Send(1, Level1Quests.Temple);
			Game.Run("wait 20");
			Assert.Equal(MouseManager.GameMode.FREEPLAY, MouseManager.instance.currentGameMode);
			Assert.Equal(1, CutSceneTests.Statistic(Type.Cutscene, Event.CutSceneWatched, "Story: Slavemaster Urzal"));
		}
	

		// The camera flown low through the tavern's door opens it as it passes and closes it behind; inside, the camera
		// knows it is inside until it leaves.
		[Fact]
		public void The_camera_through_the_tavern_door_opens_it_and_is_inside()
		{
			if (Game.Isolate(this))
				return;
			Play();
			AIDoor door = GameObject.Find(Level1Quests.Tavern + "/Doors/Door Front").GetComponent<AIDoor>();
			// These holds bring the camera down and back in front of the tavern's door, still
			// outside.
			Game.Run("hold Z 10", "hold S 0.6", "wait 1");
			Assert.False(CameraManager.isCameraInside);
			Game.Run("hold A 1.5");
			Assert.Equal(AIDoor.State.Opening, door.state);
			// Between 1 and 90 degrees: the door is partly swung open as the camera passes.
			Assert.InRange(door.doorGeometry.localRotation.eulerAngles.y, 1f, 90f);
			Assert.True(CameraManager.isCameraInside);
			Game.Run("wait 1");
			Assert.Equal(AIDoor.State.Closed, door.state);
			// Once closed, the door is exactly back at its rest rotation.
			Assert.Equal(Quaternion.identity, door.doorGeometry.localRotation);
			Game.Run("hold A 0.5", "wait 2");
			Assert.False(CameraManager.isCameraInside);
		}

		// The hawk flies on at 30 m/s and turns from flapping to gliding and back every 5 s.
		[Fact]
		public void The_hawk_flies_flapping_and_gliding_in_turn()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Hawk hawk = GameObject.Find(Level1Quests.HawkName).GetComponent<Hawk>();
			Hawk.FlightMode mode = hawk.flightMode;
			Vector3 at = hawk.transform.position;
			Game.Run("wait 5");
			Assert.NotEqual(mode, hawk.flightMode);
			// 30 m/s for 5 s gives 150 m; 145 to 151 m leaves room for frame steps and a curving
			// path.
			Assert.InRange(Vector3.Distance(at, hawk.transform.position), 145f, 151f);
			Game.Run("wait 5");
			Assert.Equal(mode, hawk.flightMode);
		}

		// The chickens wander within 10 m of where they came; the training dummy, sent a militiaman, stands its ground
		// and takes his blows without moving or striking back.
		[Fact]
		public void Chickens_wander_near_home_and_the_dummy_takes_blows_unmoved()
		{
			if (Game.Isolate(this))
				return;
			Play();
			List<Character> chickens = CharacterManager.actors.FindAll(delegate(Character c) { return c is CharacterLivestock; });
			Assert.Equal(2, chickens.Count);
			Character dummy = CharacterManager.actors.Find(delegate(Character c) { return c is CharacterTrainingDummy; });
			// The first militiaman with x below 200.
			Character militia = CharacterManager.actors.Find(delegate(Character c) { return c is CharacterHumanMilitia && c.transform.position.x < 200; });
			Vector3 stand = dummy.transform.position;
			Game.Run("hold X 2");
			// The militiaman is sent to a point 10 m off the dummy in both x and z.
			Game.Run(Mouse(militia.characterCollider.bounds.center, 0), Mouse(stand + new Vector3(10, 0, 10), 0));
			bool walked = false;
			Until(delegate
			{
				foreach (Character c in chickens)
				{
					walked |= c.currentState == CharacterBase.State.STATE_WALKING;
					// 14.2 m allows 10 m off home on both axes at once: the diagonal is 10 times
					// the square root of 2, about 14.14 m.
					Assert.InRange(Vector3.Distance(c.transform.position, c.initialWorldCoordinates), 0f, 14.2f);
				}
				// walked stays true once any chicken has walked at any poll.
				return walked && dummy.attributes.health < dummy.attributes.healthMax;
			}, 30);
			Assert.Equal(dummy, militia.currentEnemy);
			// Exactly equal: the dummy's position never changed under the blows.
			Assert.Equal(stand, dummy.transform.position);
			Assert.Equal(CharacterBase.State.STATE_IDLE, dummy.currentState);
			// The militiaman is unhurt, so the dummy never struck back.
			Assert.Equal(militia.attributes.healthMax, militia.attributes.health);
		}
	

		// Each training recounts the village's people by trade (Population): after a peasant is trained as woodcutter at
		// a new lodge (built with the Tutorials preference off, which opens the construction menu), then sent in again to
		// be a peasant, the other trades' counts are still their numbers of people, however often recounted.
		[Fact]
		public void Training_recounts_the_population_by_trade()
		{
			if (Game.Isolate(this))
				return;
			Play();
			const string Prefs = "Panel_Preferences";
			// With the Tutorials preference off the construction menu opens. The later steps pick
			// a peasant and order a woodcutter lodge on plot 01.
			Game.Run("key Escape", "click Panel_PauseMenu/Pause Menu Options/Button Options", "click " + Prefs + "/Base/Tabs/Tab: Gameplay",
				"check " + Prefs + "/Settings Gameplay/Column Right/01 Checkbox_Tutorials false", "click " + Prefs + "/Base/Button Close",
				"click Panel_PauseMenu/Pause Menu Options/Button Resume", "hold D 0.4", "pick ObjectPool/Human Peasant Male_Prefab",
				"pick " + Level1Buildings.Plots + "/Build Plot 01/Blueprint Sign", "click Panel_ConstructionOptions/ImageButton_ConstructionIcon_WoodcutterLodge");
			Building lodge = BuildingManager.buildings.Find(delegate(Building b) { return b is BuildingWoodcutterLodge; });
			// The lodge has 120 s to be built.
			Until(delegate { return lodge.state == Building.ConstructionState.CONSTRUCTED; }, 120);
			for (int i = 0; i < 2; i++)
			{
				// The first round trains the selected peasant as woodcutter; the second sends that
				// woodcutter back in to be a peasant.
				Character trainee = CharacterManager.selectedUnits[0];
				Game.Run("pick /" + lodge.transform.parent.name + "/" + lodge.name, "click Panel_ModalDialog/Image Button A");
				// The trainee goes inactive once he has entered the lodge, so the training has
				// begun and the population has been recounted.
				Until(delegate { return !trainee.gameObject.activeSelf; }, 30);
				foreach (Type trade in new Type[] { Type.CharacterHumanMiner, Type.CharacterHumanStonecutter, Type.CharacterHumanInnkeeper, Type.CharacterHumanMonk })
				{
					// Living ORDER actors of the trade. Each statistic must equal its count after
					// every training, not grow with each recount.
					int people = CharacterManager.actors.FindAll(delegate(Character c) { return c.allegience == CharacterBase.Allegience.ORDER && c.classification.classificationType == trade; }).Count;
					Assert.Equal(people, CutSceneTests.Statistic(trade, Event.Population));
				}
			}
		}
	}
}
