// Level 1's objects for the player's controls: the terrain the mouse clicks on (tag "Terrain", on the terrain
// layer, with its collider), the spawn point of the militiamen the player selects, moves and posts (they come when
// StartGame triggers the village's ambience zone), the helper the follow-cam falls back on, the fog of war that the F11
// debug key lifts; the pooled prefabs these controls take (the command marker, the camera-tracking points, the guard
// points, the selected units' mini status); and the widgets of the interface they fill (the portrait's name, level,
// bars, XP and action bar, the tooltip). No art.
using UnityEngine;

namespace FolkTale.Player
{
	/// <summary>
	/// Clicks on the ground need three things on the terrain at once: the "Terrain" tag, the
	/// terrain layer and a collider.
	/// </summary>
	public static class Level1Controls
	{
		// The militia's prefab comes with the level's fighters (Level1Combat, Level1Spells), the peasant's with its workers
		// (Level1Work); the squad's militiamen are the villagers the player commands.
		public const string Militia = "Human Militia_Prefab";
		public const string Peasant = "Human Peasant Male_Prefab";
		public const string Villagers = "Prefab SpawnPoint Human Militia Squad";

		// After the rest of the level (the camera manager is there).
		public static void Build()
		{
			// The ground: flat at the height of the village, over the whole map.
			GameObject terrain = Scenes.Node(GameObject.Find("Level_Tutorial"), "Terrain, Wind, Water, Sunlight, Occlusion Areas/Terrain");
			// The same height (y 5) as the spawn points, quest points and markers placed in this
			// level.
			terrain.transform.position = new Vector3(0, 5, 0);
			terrain.tag = "Terrain";
			terrain.layer = GameManager.LAYER_TERRAIN;
			// A click only hits colliders, and this terrain has none until one is added here.
			terrain.AddComponent<TerrainCollider>();

			// The player's squad: three militiamen in front of the camera, in the village's ambience zone.
			Level1.Spawn(Villagers, Militia, new Vector3(160, 5, 318), 3, CharacterBase.Allegience.ORDER);

			// The follow-cam's fallback target when nothing is selected: the village's well.
			GameObject helper = new GameObject("CameraTrackingHelper");
			helper.transform.position = new Vector3(130, 5, 350);
			// GameObject.Find returns null if "CameraHolder" is absent, and GetComponent on it
			// then throws; so Build runs after the camera manager exists.
			GameObject.Find("CameraHolder").GetComponent<CameraManager>().helperTracking = helper.transform;

			// The fog of war that the debug key F11 lifts: the game camera's effect, the zones' revealers (off until then).
			Scenes.Add<FOWEffect>(GameObject.Find("CameraHolder/Main Camera"), "");
			GameObject zones = new GameObject("Fog Of War Revealer Zones");
			FOWRevealer village = Scenes.Add<FOWRevealer>(zones, "Village");
			// A radius of 200 around (165, 330) covers the squad's spawn at (160, 318), 13 units
			// away, and the helper at (130, 350), about 40 units away.
			village.transform.position = new Vector3(165, 5, 330);
			village.radius = 200f;
			village.isActive = false;
		}

		// The widgets the portrait fills for the selected unit (name, level, health and power bars, XP) with its action
		// bar's buttons (their icon, cooldown mask and seconds, and the collider the pointer hits), and the tooltip.
		internal static void Interface(UserInterfaceManager ui)
		{
			NGUIPortrait portrait = ui.portrait;
			portrait.labelCharacterName = Scenes.Add<UILabel>(portrait, "Label_Name");
			portrait.labelCharacterLevel = Scenes.Add<UILabel>(portrait, "Label_Level");
			portrait.healthbar = Scenes.Add<UIFilledSprite>(portrait, "Sprite_Health");
			portrait.powerbar = Scenes.Add<UIFilledSprite>(portrait, "Sprite_Power");
			portrait.sliderXP = Scenes.Add<UISlider>(portrait, "Slider_XP");
			// Every button gets the same child names. An empty array adds nothing and leaves the
			// action bar without widgets.
			foreach (NGUIButtonSpecialAbility button in portrait.buttonsSpecialAbilities)
			{
				Scenes.Add<BoxCollider>(button, "");
				button.target = Scenes.Add<UISprite>(button, "Sprite_Icon");
				button.cooldownMask = Scenes.Add<UIFilledSprite>(button, "Sprite_Cooldown");
				button.labelCooldown = Scenes.Add<UILabel>(button, "Label_Cooldown");
			}

			// The tooltip gathers its widgets when it wakes: they come first.
			GameObject node = Scenes.Node(ui.gameObject, "Camera/Anchor/Panel_Tooltip/Tooltip");
			UILabel text = Scenes.Add<UILabel>(node, "Label_Text");
			UISlicedSprite background = Scenes.Add<UISlicedSprite>(node, "Sprite_Background");
			NGUITooltipDefault tooltip = node.AddComponent<NGUITooltipDefault>();
			tooltip.labelText = text;
			tooltip.spriteBackground = background;
		}

		// The prefabs the controls take from the object pool, each with the copies the pool makes at start.
		public static void AddToPool(System.Collections.Generic.List<GameObject> prefabs, System.Collections.Generic.List<int> buffers)
		{
			// Each call appends to both lists together, so the copy count at index i belongs to
			// the prefab at index i. Here that is 2 markers, 64 tracking points, 16 guard points
			// and 14 mini statuses.
			Add(prefabs, buffers, CommandMarker(), 2);
			Add(prefabs, buffers, Engine.NewPrefab("Camera Tracking Point_Prefab").AddComponent<ObjectBase>().gameObject, 64);
			Add(prefabs, buffers, Engine.NewPrefab("Guardpoint_Prefab").AddComponent<Waypoint>().gameObject, 16);
			Add(prefabs, buffers, MiniStatus(), 14);
		}

		/// <summary>
		/// A prefab whose name is already listed is skipped along with its count, so the first one
		/// and its count are kept. The two lists stay the same length either way.
		/// </summary>
		static void Add(System.Collections.Generic.List<GameObject> prefabs, System.Collections.Generic.List<int> buffers, GameObject prefab, int copies)
		{
			foreach (GameObject other in prefabs)
				if (other.name == prefab.name)
					return;
			prefabs.Add(prefab);
			buffers.Add(copies);
		}

		// The health and power bars, icon and faction rings over a selected unit.
		static GameObject MiniStatus()
		{
			GameObject prefab = Engine.NewPrefab("Panel_MiniStatus");
			NGUIMiniStatus status = prefab.AddComponent<NGUIMiniStatus>();
			status.uiIcon = Scenes.Add<UISprite>(prefab, "Sprite_Icon");
			status.uiSliderHealth = Scenes.Add<UISlider>(prefab, "Slider_Health");
			status.uiSliderPower = Scenes.Add<UISlider>(prefab, "Slider_Power");
			status.spriteFactionBlackRing = Scenes.Add<UISprite>(prefab, "Sprite_FactionBlackRing");
			status.spriteFactionColoredRing = Scenes.Add<UIFilledSprite>(prefab, "Sprite_FactionColoredRing");
			return prefab;
		}

		// The marker where the units are sent: its animation plays once.
		static GameObject CommandMarker()
		{
			GameObject prefab = Engine.NewPrefab("CommandMarker_Prefab");
			// An empty clip under this name, so a lookup of "Take 001" on this animation finds an
			// entry.
			prefab.AddComponent<Animation>().AddClip(new AnimationClip(), "Take 001");
			prefab.AddComponent<CommandMarker>();
			return prefab;
		}
	}
}
