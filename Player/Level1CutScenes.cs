// Level 1's objects for the story cut-scenes after the intro, as CutSceneManager.SetScene looks them up: each
// scene's camera path nodes under CutScenes/<scene>/MovePath and LookPath, the rigs it shows (the Grim Discovery bridge
// with its actors' marks, the barbican's doors and camera mounts, the slave cage) with the clips it plays on them, the
// world objects it names (the burning village, the barbican's portal and waypoints, the tesla coils, Urzal's temple
// doors and spawn point, the focal points), and the clips each scene plays on its cast. No art.
using System.Collections.Generic;
using UnityEngine;

namespace FolkTale.Player
{
	public static class Level1CutScenes
	{
		// Each scene's path nodes: its folder under CutScenes, then the MovePath and the LookPath node names.
		static readonly string[][] paths =
		{
			new string[] { "Grim Discovery",
				"Intro_MovePoint_1,Intro_MovePoint_2,Intro_MovePoint_3,Intro_MovePoint_4,Intro_MovePoint_5_Captain,Intro_MovePoint_5_Sergeant,Intro_MovePoint_6,Intro_MovePoint_7,Intro_MovePoint_8,Intro_MovePoint_9a,Intro_MovePoint_9b,Intro_MovePoint_10,Intro_MovePoint_11,Intro_MovePoint_12,Intro_MovePoint_13,Intro_MovePoint_14,Intro_MovePoint_15,Intro_MovePoint_16,Intro_MovePoint_17,Intro_MovePoint_18,Intro_MovePoint_20",
				"Intro_LookPoint_3,Intro_LookPoint_4_Captain,Intro_LookPoint_4_Sergeant,Intro_LookPoint_5,Intro_LookPoint_6,Intro_LookPoint_7,Intro_LookPoint_9,Intro_LookPoint_10,Intro_LookPoint_11,Intro_LookPoint_12,Intro_LookPoint_13,Intro_LookPoint_14,Intro_LookPoint_15,Intro_LookPoint_16,Intro_LookPoint_17,Intro_LookPoint_18,Intro_LookPoint_20" },
			new string[] { "Introducing Camphry Mageflower",
				"Intro_MovePoint_Sapper_1,Intro_MovePoint_Sapper_2,Intro_MovePoint_1,Intro_MovePoint_2,Intro_MovePoint_4,Intro_MovePoint_5_FrenchTaunting,Intro_MovePoint_6,Intro_MovePoint_7_FrenchTauntingRear,Intro_MovePoint_8,Intro_MovePoint_9,Intro_MovePoint_11a,Intro_MovePoint_11b,Intro_MovePoint_12,Intro_MovePoint_13,Intro_MovePoint_14,Intro_MovePoint_15,Intro_MovePoint_Lava_1a,Intro_MovePoint_Lava_1b,Intro_MovePoint_Lava_2a,Intro_MovePoint_Lava_2b,Intro_MovePoint_Lava_2c,Intro_MovePoint_Lava_2d,Intro_MovePoint_Monastery_1a,Intro_MovePoint_Monastery_1b,Intro_MovePoint_Monastery_2a,Intro_MovePoint_Monastery_2b",
				"Intro_LookPoint_Sapper_1,Intro_LookPoint_Sapper_2,Intro_LookPoint_1,Intro_LookPoint_2,Intro_LookPoint_4,Intro_LookPoint_5_FrenchTaunting,Intro_LookPoint_6,Intro_LookPoint_7_FrenchTauntingRear,Intro_LookPoint_8,Intro_LookPoint_9,Intro_LookPoint_11a,Intro_LookPoint_11b,Intro_LookPoint_12,Intro_LookPoint_13,Intro_LookPoint_14,Intro_LookPoint_15,Intro_LookPoint_Lava_1,Intro_LookPoint_Lava_2,Intro_LookPoint_Lava_3,Intro_LookPoint_Monastery_1,Intro_LookPoint_Monastery_2" },
			new string[] { "The Monastery", Numbered("MovePoint_", 9), Numbered("LookPoint_", 9) },
			new string[] { "Iron Golem Prelude", "MovePoint_1,MovePoint_2,MovePoint_7", "LookPoint_1,LookPoint_2,LookPoint_7" },
			new string[] { "Iron Golem Inserting The Gem", Numbered("MovePoint_", 8), Numbered("LookPoint_", 8) },
			new string[] { "Tesla Coil Array", Numbered("TeslaCoilArray_MovePoint_", 3), Numbered("TeslaCoilArray_LookPoint_", 3) },
			new string[] { "Breaching The Barbican", Numbered("MovePoint_", 6), Numbered("LookPoint_", 6) },
			new string[] { "Slavemaster Urzal",
				"Intro_MovePoint_1,Intro_MovePoint_2,Intro_MovePoint_3,Intro_MovePoint_4,Intro_MovePoint_5,Intro_MovePoint_7,Intro_MovePoint_8,Intro_MovePoint_9",
				"Intro_LookPoint_1,Intro_LookPoint_2,Intro_LookPoint_3,Intro_LookPoint_4,Intro_LookPoint_5,Intro_LookPoint_7,Intro_LookPoint_8,Intro_LookPoint_9" },
			new string[] { "Reunion",
				"Intro_MovePoint_1,Intro_MovePoint_EarBashing_1,Intro_MovePoint_EarBashing_2,Intro_MovePoint_EarBashing_3,Intro_MovePoint_EarBashing_4,Intro_MovePoint_CamphryHobbles_1,Intro_MovePoint_CamphryHobbles_2,Intro_MovePoint_CamphryHobbles_3,Intro_MovePoint_CamphryHobbles_4,Intro_MovePoint_FadeOut_1,Intro_MovePoint_FadeOut_2",
				"Intro_LookPoint_1,Intro_LookPoint_EarBashing_1,Intro_LookPoint_EarBashing_2,Intro_LookPoint_EarBashing_3,Intro_LookPoint_EarBashing_4,Intro_LookPoint_EarBashing_5,Intro_LookPoint_CamphryHobbles_1,Intro_LookPoint_CamphryHobbles_2,Intro_LookPoint_CamphryHobbles_3,Intro_LookPoint_CamphryHobbles_4,Intro_LookPoint_FadeOut_1,Intro_LookPoint_FadeOut_2" },
			new string[] { "Credits", "Intro_MovePoint_1", "Intro_LookPoint_1" },
		};

		// The clips the later scenes play on their cast (the intro's are there already).
		static readonly Dictionary<string, string> clips = new Dictionary<string, string>
		{
			{ "Bernard", "cutscene_breachingthebarbican_bernard_bitoftrouble,cutscene_grimdiscovery_bernard,cutscene_introducingcamphrymageflower_bernard,cutscene_irongolemgem_peasant,cutscene_irongolemprelude_bernard_onlygotswords,cutscene_reunion_bernard_earbashing,cutscene_reunion_bernard_freetheprisoners,cutscene_slavemasterurzal_bernard,emote_whatwasthat,emote_whisper" },
			{ "Camphry Mageflower", "cutscene_breachingthebarbican_camphry_part1,cutscene_breachingthebarbican_camphry_part2,cutscene_introducingcamphrymageflower_camphry,cutscene_reunion_camphry,cutscene_slavemasterurzal_camphry,emote_pacing,emote_hurrah" },
			{ "Goblin Raid Captain", "cutscene_grim_discovery_listenup,cutscene_grimdiscovery_goblincaptain,cutscene_grimdiscovery_goblincaptain_listenup,cutscene_introducingcamphrymageflower_frenchtaunting,goblin_talking_01" },
			{ "Goblin Raid Scout", "cutscene_grimdiscovery_goblinscout" },
			{ "Goblin Raid Sergeant", "cutscene_grimdiscovery_goblinsergeant,cutscene_introducingcamphrymageflower_frenchtaunting" },
			{ "Goblin Sapper", "cutscene_introducingcamphrymageflower_goblinsapper_bomb" },
			{ "Golem", "cutscene_breachingthebarbican_golem_gatecrasher,cutscene_irongolemfrankenstein_poweron,cutscene_irongolemfrankenstein_powerpulse,cutscene_irongolemfrankenstein_shutdown,cutscene_irongolemgem_shutdown,cutscene_teslacoilarray_powerpulse,cutscene_teslacoilarray_shutdown,golem_idle_1,idle" },
			{ "Hobbles", "cutscene_reunion_hobbles" },
			{ "Militia", "cutscene_irongolemgem_militia,emote_shrug" },
			{ "Miner", "cutscene_grimdiscovery_miner" },
			{ "Peasant Female 1", "caged_look,cutscene_reunion_wife_earbashing,running_unarmed_panic" },
			{ "Peasant Male 1", "running_unarmed_panic" },
			{ "Slavemaster Urzal", "cutscene_slavemasterurzal_urzal" },
			{ "Stonecutter", "cutscene_grimdiscovery_stonecutter" },
			{ "Woodcutter", "cutscene_grimdiscovery_woodcutter" },
		};

		/// <summary>
		/// For example, ("MovePoint_", 3) gives "MovePoint_1,MovePoint_2,MovePoint_3". A count of 0
		/// gives "", which Nodes splits into one node with an empty name, so counts stay at 1 or
		/// more.
		/// </summary>
		static string Numbered(string prefix, int count)
		{
			string[] names = new string[count];
			for (int i = 0; i < count; i++)
				names[i] = prefix + (i + 1);
			return string.Join(",", names);
		}

		// After the rest of the level: the CutScenes object with the intro's paths, rigs and cast is there.
		public static void Build()
		{
			// Find returns null if the CutScenes object is missing, and the first Node call on it
			// then fails.
			GameObject root = GameObject.Find("CutScenes");
			for (int s = 0; s < paths.Length; s++)
			{
				// Each scene gets its own spot, 60 units further on x and z than the one before.
				// Scene 0 is at (200, 20, 500) and scene 2 at (320, 20, 620), so the folders'
				// nodes never overlap.
				Vector3 at = new Vector3(200 + 60 * s, 20, 500 + 60 * s);
				// A scene's move nodes sit 20 units above its look nodes: at y 40 against y 20.
				Nodes(root, paths[s][0] + "/MovePath/", paths[s][1], at + new Vector3(0, 20, 0));
				Nodes(root, paths[s][0] + "/LookPath/", paths[s][2], at);
			}

			// Every key of clips must match a child "Actor <key>", for example "Actor Bernard".
			// Otherwise Find returns null and the GetComponent call throws.
			Transform actors = root.transform.Find("Actors");
			foreach (KeyValuePair<string, string> cast in clips)
				Clips(actors.Find("Actor " + cast.Key).GetComponent<Character>().aiAnimation.animationRootObject.animation, cast.Value);

			// Grim Discovery: the bridge where the villagers stand, the burning village, the barbican's gate and the
			// waypoints the raid party walks in by.
			GameObject bridge = Scenes.Node(root, "Rigs/Rig_GrimDiscoveryBridge");
			// The marks for Bernard, Lumberjack, Mason and Miner are made under the bridge, so
			// they move with it.
			bridge.transform.position = new Vector3(280, 5, 560);
			foreach (string mark in new string[] { "Bernard", "Lumberjack", "Mason", "Miner" })
				Scenes.Node(bridge, "Extras/loc_" + mark);
			// Hidden only after its marks exist, so the marks are created under it and go inactive
			// with it.
			bridge.SetActive(false);
			// World makes a top-level "WorldEvents" or "Portals" object when none exists, so these
			// paths work on a fresh scene.
			Level1Quests.World("WorldEvents/Burning Village", new Vector3(584, 3, 398)).AddComponent<WorldEventBurningVillage>();
			GameObject portal = Level1Quests.World("Portals/Portal: Barbican", new Vector3(800, 5, 1040));
			// A 20 × 10 × 4 box across the gateway.
			portal.AddComponent<BoxCollider>().size = new Vector3(20, 10, 4);
			portal.AddComponent<AIPortal>();
			for (int i = 1; i <= 4; i++)
				Level1Quests.World("Waypoint Goblin Barbican " + i, new Vector3(800 + 20 * i, 5, 1000 + 20 * i));
			// This Find is not guarded: the barbican prefab must already be in the scene.
			Clips(GameObject.Find("Goblin Barbican_Prefab").AddComponent<Animation>(), "Barbican Doors Open,Barbican Doors Close");

			// Inserting The Gem and Tesla Coil Array: the lava stone button the camera focuses on, the four coils.
			Level1Quests.World("Lava_Stone_Button_Prefab_Cutscene", new Vector3(390, 1017, 1380));
			for (int i = 1; i <= 4; i++)
			{
				// The coils stand 10 units apart at x 390 to 420, at the button's height (1017)
				// and 10 units short of it on z.
				GameObject coil = Level1Quests.World("Tesla Coil " + i, new Vector3(380 + 10 * i, 1017, 1370));
				Scenes.Add<Light>(coil, "Arc Light");
				coil.AddComponent<WorldReactorTeslaCoil>();
			}

			// Breaching The Barbican: the gate's doors and bar, the camera mounts outside and inside the gate.
			GameObject barbican = root.transform.Find("Rigs/Rig_Barbican").gameObject;
			barbican.transform.position = new Vector3(800, 5, 1050);
			foreach (string mesh in new string[] { "LeftDoor", "RightDoor", "Gate_DoorBar" })
				Scenes.Node(barbican, "grp_ST_Barbican_Meshes/msh_ST_Barbican_" + mesh);
			foreach (string side in new string[] { "Exterior", "Interior" })
				Scenes.Node(barbican, "grp_ST_Barbican_Locators/loc_Barbican_" + side + "DoorCamera_Attach/CameraPos");
			Clips(barbican.AddComponent<Animation>(), "Explode");

			// Slavemaster Urzal: his temple's doors, the camera's focal point, the spawn point he comes back from.
			Clips(Level1Quests.World("Swamp_Temple2_Doors", new Vector3(1000, 5, 300)).AddComponent<Animation>(), "Urzals Temple Doors Close,Urzals Temple Doors Open");
			Level1Quests.World("Focal Point Urzal 1", new Vector3(1000, 8, 320));
			// Only a manual trigger starts this spawn. Its prefab is the Urzal prefab that
			// Level1Quests.AddToPool puts in the pool.
			SpawnPoint urzal = Level1Quests.World("Prefab SpawnPoint Goblin Slavemaster Urzal", new Vector3(1000, 5, 330)).AddComponent<SpawnPoint>();
			urzal.prefabName = Level1Quests.Urzal;
			urzal.isManuallyTriggered = true;

			// Reunion: the slaves' cage opens.
			Clips(root.transform.Find("Rigs/Rig_SlaveCage").gameObject.AddComponent<Animation>(), "cutscene_reunion_cage_open");
		}

		/// <summary>
		/// One node per comma-separated name, in list order, under root/path.
		/// </summary>
		static void Nodes(GameObject root, string path, string names, Vector3 at)
		{
			string[] list = names.Split(',');
			for (int i = 0; i < list.Length; i++)
				Scenes.Node(root, path + list[i]).transform.position = at + new Vector3(4 * i, 0, 0);
		}

		/// <summary>
		/// Adds only the names the animation lacks. Clips already there, such as the intro's, are
		/// kept, and a name listed twice is added once.
		/// </summary>
		static void Clips(Animation animation, string names)
		{
			foreach (string name in names.Split(','))
				if (animation[name] == null)
					animation.AddClip(new AnimationClip(), name);
		}
	}
}
