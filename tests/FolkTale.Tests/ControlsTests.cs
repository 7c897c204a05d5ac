// The player's controls in the tutorial level: the camera, selecting, moving and posting the militia, the
// keys, the radar, the event notifications and tooltips, each played through Player's scenes, frames and steps from
// free play (Player/controls.txt plays them too).
using System.Collections.Generic;
using System.Globalization;
using FolkTale.Player;
using UnityEngine;
using Xunit;

namespace FolkTale.Tests
{
	/// <summary>
	/// Every test first calls Game.Isolate(this). In the outer run that call replays the same
	/// method inside a fresh copy of the game and returns true, so the outer body stops there.
	/// Inside the copy, Play brings the level to free play. Input then goes through Game.Run step
	/// strings such as "key F", "hold W 1" or "mouse x y button", and the asserts read the
	/// managers' static state afterwards.
	/// </summary>
	public class ControlsTests
	{
		/// <summary>
		/// Joined with child paths to address the portrait panel's widgets in click and show steps,
		/// as in Portrait + "Commands/Button Frame".
		/// </summary>
		const string Portrait = "Panel_Portrait/";

		// The level, its cut-scenes skipped: free play, the camera where the intro leaves it.
		static void Play(bool tutorials = true)
		{
			// StartLevel clicks the main menu's Tutorial button and waits up to 600 steps of 0.03
			// s for GameManager.isGameStarted.
			Game.StartLevel();
			Game.Run("wait 1");
			// Escape is pressed at most five times, one second apart, and only while the mode is
			// still CUTSCENE. A scene still playing after that makes the assert below fail.
			for (int i = 0; i < 5 && MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE; i++)
				Game.Run("key Escape", "wait 1");
			// Tests that build through the construction menu pass false, because its buttons stay
			// locked while tutorials are on.
			if (!tutorials)
				Game.TutorialsOff();
			Assert.Equal(MouseManager.GameMode.FREEPLAY, MouseManager.instance.currentGameMode);
		}

		// The three militiamen of the squad's spawn point.
		static List<Character> Squad()
		{
			// The order follows CharacterManager.actors. Callers index [0] to [2], so at least
			// three actors must match the spawn point's name.
			return CharacterManager.actors.FindAll(delegate(Character c) { return c.spawnPoint != null && c.spawnPoint.name == Level1Controls.Villagers; });
		}

		/// <summary>
		/// Projects the world point through the game camera and formats a step line. An empty
		/// button leaves a trailing space that Trim removes, e.g. "point 640.5 300". The invariant
		/// culture keeps the decimal point a dot in any locale.
		/// </summary>
		static string Screen(string verb, Vector3 world, string button = "")
		{
			Vector3 p = CameraManager.cam.WorldToScreenPoint(world);
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", verb, p.x, p.y, button).Trim();
		}

		// A click on the character's collider.
		static string Click(Character c, int button = 0)
		{
			// Button 0 is the left button. Button 1, the right button, deselects, as
			// A_right_click_deselects shows.
			return Screen("mouse", c.characterCollider.bounds.center, button.ToString());
		}

		// A rectangle dragged around the characters' feet (where CharacterManager.SelectUnits looks for them).
		static string Drag(params Character[] cs)
		{
			Rect r = new Rect();
			for (int i = 0; i < cs.Length; i++)
			{
				Vector3 p = CameraManager.cam.WorldToScreenPoint(cs[i].localAvoidanceCenter.position);
				// The first point starts a zero-size rectangle and each later one widens it.
				// Points (100,200) and (140,180) give xMin 100, yMin 180, xMax 140, yMax 200.
				r = i == 0 ? new Rect(p.x, p.y, 0, 0) : Rect.MinMaxRect(Mathf.Min(r.xMin, p.x), Mathf.Min(r.yMin, p.y), Mathf.Max(r.xMax, p.x), Mathf.Max(r.yMax, p.y));
			}
			// A 15-pixel margin on each side gives a single unit's zero-size rectangle a 30 by 30
			// drag. The example above drags from 85,165 to 155,215.
			return string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", r.xMin - 15, r.yMin - 15, r.xMax + 15, r.yMax + 15);
		}

		// Runs the game until the character is within 2 units of the spot (at most 15 s); his distance from it.
		static float Reach(Character c, Vector3 spot)
		{
			// 60 steps of 0.25 s make the 15 s limit. The loop ends as soon as he is closer than 2
			// units.
			for (int i = 0; i < 60 && Vector3.Distance(spot, c.transform.position) >= 2f; i++)
				Game.Run("wait 0.25");
			// Returned even when he never got there, so the caller's InRange reports the real
			// distance.
			return Vector3.Distance(spot, c.transform.position);
		}

		static Transform Holder()
		{
			// The camera holder: tests read its position and yaw, while pitch is read from
			// CameraManager.camTransform.
			return CameraManager.instance.cachedTransform;
		}

		// The ground at the middle of the game camera's view.
		static Vector3 Centre()
		{
			RaycastHit hit;
			// The ray runs 1000 units from the screen's centre and is masked to the terrain layer
			// alone. The assert fails when the centre of the view shows no terrain.
			Assert.True(Physics.Raycast(CameraManager.cam.ScreenPointToRay(new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0)), out hit, 1000f, 1 << GameManager.LAYER_TERRAIN));
			return hit.point;
		}

		[Fact]
		public void Keys_and_mouse_pan_orbit_and_zoom_the_camera_but_not_while_paused()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Transform holder = Holder();
			Vector3 start = holder.position, forward = holder.forward;
			Game.Run("hold W 1");
			// Movement is projected on the starting forward direction, so sideways drift does not
			// count towards the distance walked.
			float walked = Vector3.Dot(holder.position - start, forward);
			Assert.InRange(walked, 20f, 100f);
			// AmbienceManager.cameraPosition has to keep up with the holder, within 3 units.
			Assert.InRange(Vector3.Distance(holder.position, AmbienceManager.cameraPosition), 0f, 3f);
			start = holder.position;
			// Shift must make the same second of W cover more than 1.5 times the plain distance.
			// Lifting Shift keeps it from staying held for the arrow-key check.
			Game.Run("press LeftShift", "hold W 1", "lift LeftShift");
			Assert.True(Vector3.Dot(holder.position - start, forward) > walked * 1.5f);
			// The arrow keys are the Horizontal and Vertical axes.
			start = holder.position;
			Game.Run("hold UpArrow 1");
			Assert.InRange(Vector3.Dot(holder.position - start, forward), 20f, 100f);

			float yaw = holder.eulerAngles.y;
			Game.Run("hold E 1");
			// DeltaAngle gives the signed shortest difference between -180 and 180, so a yaw
			// wrapping past 360 still measures right. E turns the yaw positive, and the leftward
			// right-button drag below turns it negative.
			Assert.InRange(Mathf.DeltaAngle(yaw, holder.eulerAngles.y), 10f, 180f);
			yaw = holder.eulerAngles.y;
			Game.Run("press Mouse1", "axis Mouse X -1 1", "lift Mouse1");
			Assert.InRange(Mathf.DeltaAngle(yaw, holder.eulerAngles.y), -180f, -5f);

			float height = holder.position.y;
			// The wait lets the zoom settle before the height is compared. Z lowers the camera,
			// and a negative scroll raises it.
			Game.Run("hold Z 1", "wait 1");
			Assert.True(holder.position.y < height - 5f);
			height = holder.position.y;
			Game.Run("axis Mouse ScrollWheel -0.1 1", "wait 1");
			Assert.True(holder.position.y > height + 5f);

			// Escape pauses, so W and E must leave the position exactly unchanged.
			Game.Run("key Escape");
			start = holder.position;
			Game.Run("hold W 1", "hold E 1");
			Assert.Equal(start, holder.position);
		}

		// The camera stays over the map (x and z 0 to 2000) and between 7 and 185 units high.
		[Fact]
		public void The_camera_stays_within_the_map_and_its_heights()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Transform holder = Holder();
			// Eight seconds of X rise to just under the 185 ceiling, and ten of Z sink to just
			// above the 7 floor.
			Game.Run("hold X 8");
			Assert.InRange(holder.position.y, 150f, 185f);
			Game.Run("hold Z 10");
			Assert.InRange(holder.position.y, 7f, 15f);
			Game.Run("hold S 6");
			// Six seconds of S reach the map's edge, where x is held at exactly 0.
			Assert.Equal(0f, holder.position.x);
		}

		[Fact]
		public void F_and_the_portraits_Frame_button_follow_the_selected_unit_until_the_camera_moves()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Character man = Squad()[0];
			// The click selects him, F frames him, and the wait lets the flight finish.
			Game.Run(Click(man), "key F", "wait 4");
			Assert.Equal(CameraManager.CameraMode.ChaseCam, CameraManager.instance.cameraMode);
			Assert.Equal(man.localAvoidanceAbsoluteCenter, CameraManager.instance.trackingTarget);
			Assert.InRange(Vector3.Distance(Holder().position, man.transform.position), 20f, 70f);
			// Any pan, like the zoom below, drops the chase and returns to StrategyCam.
			Game.Run("hold A 0.1");
			Assert.Equal(CameraManager.CameraMode.StrategyCam, CameraManager.instance.cameraMode);
			Game.Run("click " + Portrait + "Commands/Button Frame", "wait 1");
			Assert.Equal(CameraManager.CameraMode.ChaseCam, CameraManager.instance.cameraMode);
			Game.Run("hold Z 0.1");
			Assert.Equal(CameraManager.CameraMode.StrategyCam, CameraManager.instance.cameraMode);
			// With nothing selected, F flies once to the tracking helper, the village's well.
			Game.Run("mouse 960 540 1", "wait 0.1", "key F", "wait 0.5");
			Assert.Equal(CameraManager.CameraMode.ChaseCam, CameraManager.instance.cameraMode);
			Assert.Equal(GameObject.Find("CameraTrackingHelper").transform, CameraManager.instance.trackingTarget);
		}

		[Fact]
		public void Backspace_takes_the_camera_to_the_ground_where_the_tilt_keys_tilt_it()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Game.Run("hold Backspace 0.1", "wait 2");
			Assert.Equal(CameraManager.CameraMode.TerrainCam, CameraManager.instance.cameraMode);
			// The wait of 2 s lets the descent end at a height of 11 to 14.
			Assert.InRange(Holder().position.y, 11f, 14f);
			Transform cam = CameraManager.camTransform;
			Game.Run("hold Minus 1");
			Assert.InRange(Mathf.DeltaAngle(0f, cam.eulerAngles.x), 20f, 70f);
			// Two seconds of Equals undo the one second of Minus and tilt as far again the other
			// way, from positive pitch to negative.
			Game.Run("hold Equals 2");
			Assert.InRange(Mathf.DeltaAngle(0f, cam.eulerAngles.x), -70f, -20f);
			Game.Run("hold X 1");
			Assert.Equal(CameraManager.CameraMode.StrategyCam, CameraManager.instance.cameraMode);
		}

		[Fact]
		public void A_click_on_a_militiaman_selects_him_and_the_portrait_shows_him()
		{
			if (Game.Isolate(this))
				return;
			Play();
			List<Character> squad = Squad();
			Game.Run(Click(squad[0]));
			Assert.Equal(new Character[] { squad[0] }, CharacterManager.selectedUnits);
			// Clicking another unit replaces the selection rather than adding to it. The show step
			// prints the label's state into the log. The name appears upper-cased, followed by the
			// grey colour code.
			string log = Game.Run(Click(squad[1]), "show " + Portrait + "Label_Name");
			Assert.Equal(new Character[] { squad[1] }, CharacterManager.selectedUnits);
			Assert.True(Steps.Find("Panel_Portrait").activeInHierarchy);
			Assert.Contains(Portrait + "Label_Name: active, text \"" + squad[1].characterName.ToUpper() + "[777777], ", log);
		}

		[Fact]
		public void A_dragged_rectangle_selects_the_units_in_it_and_Shift_adds_to_the_selection()
		{
			if (Game.Isolate(this))
				return;
			Play();
			List<Character> v = Squad();
			// The drag step sweeps the rectangle, and release ends it, which makes the selection.
			Game.Run(Drag(v[1]), "release");
			Assert.Equal(new Character[] { v[1] }, CharacterManager.selectedUnits);
			Game.Run("press LeftShift", Drag(v[0], v[2]), "release", "lift LeftShift");
			// With Shift held, the units newly dragged are appended after the one already
			// selected, in their order.
			Assert.Equal(new Character[] { v[1], v[0], v[2] }, CharacterManager.selectedUnits);
			// Without Shift, a drag replaces the selection.
			Game.Run(Drag(v[2]), "release");
			Assert.Equal(new Character[] { v[2] }, CharacterManager.selectedUnits);
		}

		[Fact]
		public void A_right_click_deselects_but_a_right_drag_orbits_the_camera()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Character man = Squad()[0];
			Game.Run(Click(man));
			float yaw = Holder().eulerAngles.y;
			Game.Run("press Mouse1", "axis Mouse X 1 1", "lift Mouse1");
			// The right drag turns the camera, and the selection survives it.
			Assert.NotEqual(yaw, Holder().eulerAngles.y);
			Assert.Equal(new Character[] { man }, CharacterManager.selectedUnits);
			// A right click on the unit empties the selection. The short wait lets the portrait
			// hide.
			Game.Run(Click(man, 1), "wait 0.1");
			Assert.Empty(CharacterManager.selectedUnits);
			Assert.False(NGUIPortrait.instance.isVisible);
			Assert.False(Steps.Find("Panel_Portrait").activeInHierarchy);
		}

		[Fact]
		public void A_click_on_the_ground_sends_the_selection_there_spread_out()
		{
			if (Game.Isolate(this))
				return;
			Play();
			List<Character> v = Squad();
			Vector3 target = new Vector3(175, 5, 320);
			Game.Run(Drag(v.ToArray()), "release", Screen("mouse", target, "0"));
			CommandMarker marker = (CommandMarker)Object.FindObjectOfType(typeof(CommandMarker));
			// The marker appears where the left click hit the ground, within half a unit.
			Assert.InRange(Vector3.Distance(target, marker.transform.position), 0f, 0.5f);
			Game.Run("wait 0.5");
			Assert.All(v, delegate(Character c) { Assert.Equal(CharacterBase.State.STATE_WALKING, c.currentState); });
			Game.Run("wait 10");
			Assert.All(v, delegate(Character c)
			{
				Assert.Equal(CharacterBase.State.STATE_IDLE, c.currentState);
				Assert.InRange(Vector3.Distance(target, c.transform.position), 0f, 12f);
			});
			// All three stop within 12 units of the target yet more than 2 apart pairwise, so they
			// did not pile onto one point.
			Assert.True(Vector3.Distance(v[0].transform.position, v[1].transform.position) > 2f);
			Assert.True(Vector3.Distance(v[1].transform.position, v[2].transform.position) > 2f);
			Assert.True(Vector3.Distance(v[0].transform.position, v[2].transform.position) > 2f);
		}

		[Fact]
		public void Shift_and_a_number_make_a_group_the_number_selects_it_and_Tab_comma_and_period_cycle_through_it()
		{
			if (Game.Isolate(this))
				return;
			Play();
			List<Character> v = Squad();
			// Shift with Alpha1 stores v[0] and v[1] as group 1. The click on v[2] then changes
			// the selection, so pressing Alpha1 visibly recalls the group.
			Game.Run(Drag(v[0], v[1]), "release", "press LeftShift", "key Alpha1", "lift LeftShift", Click(v[2]));
			Assert.Equal(new Character[] { v[2] }, CharacterManager.selectedUnits);
			Game.Run("key Alpha1");
			// The group's order is not checked, only its members.
			Assert.Equal(2, CharacterManager.selectedUnits.Count);
			Assert.Contains(v[0], CharacterManager.selectedUnits);
			Assert.Contains(v[1], CharacterManager.selectedUnits);
			// Tab selects one member of the group, Period the next, and Comma goes back to the
			// first.
			Game.Run("key Tab");
			Character first = Assert.Single(CharacterManager.selectedUnits);
			Game.Run("key Period");
			Character second = Assert.Single(CharacterManager.selectedUnits);
			Assert.NotEqual(first, second);
			Game.Run("key Comma");
			Assert.Equal(new Character[] { first }, CharacterManager.selectedUnits);
			// Pressing the group key twice within 0.2 s frames the group in ChaseCam.
			Game.Run("key Alpha1", "wait 0.2", "key Alpha1");
			Assert.Equal(CameraManager.CameraMode.ChaseCam, CameraManager.instance.cameraMode);
		}

		[Fact]
		public void G_guards_at_the_pointer_P_adds_a_patrol_point_T_shows_the_route_O_clears_them_and_the_portrait_guards_on_the_spot()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Character man = Squad()[0];
			Vector3 guard = new Vector3(170, 5, 310), patrol = new Vector3(170, 5, 330);
			// G with nobody selected guards nowhere and throws nothing.
			System.IO.StringWriter errors = new System.IO.StringWriter();
			// The game's error output goes to errors, so exceptions it logs can be searched by
			// class name.
			Game.Route(errors);
			// The point step moves the pointer without clicking, so G guards at that spot.
			Game.Run(Screen("point", guard), "key G");
			Assert.DoesNotContain("AISquadManager", errors.ToString());
			Game.Run(Click(man), Screen("point", guard), "key G", "wait 5");
			Assert.True(man.isGuarding);
			Waypoint point = Assert.Single(man.patrolWaypoints);
			Assert.InRange(Vector3.Distance(guard, point.transform.position), 0f, 0.1f);
			// The wait of 5 s lets him walk to the guard point, ending within 1.6 units of it.
			Assert.InRange(Vector3.Distance(guard, man.transform.position), 0f, 1.6f);
			Game.Run(Screen("point", patrol), "key P", "wait 1");
			Assert.Equal(2, man.patrolWaypoints.Count);
			// He walks the route: to the new point, then back to the first.
			Assert.InRange(Reach(man, patrol), 0f, 2f);
			Assert.InRange(Reach(man, guard), 0f, 2f);
			Assert.Equal(CharacterBase.State.STATE_PATROLLING, man.currentState);
			// The right click on the ground clears the selection, and the click on him reselects
			// him for T. T moves every waypoint to the default layer.
			Game.Run(Screen("mouse", patrol, "1"), Click(man), "key T");
			Assert.All(man.patrolWaypoints, delegate(Waypoint w) { Assert.Equal(GameManager.LAYER_DEFAULT, w.gameObject.layer); });
			Game.Run("key O");
			Assert.False(man.isGuarding);
			Assert.Empty(man.patrolWaypoints);
			Assert.Equal(CharacterBase.State.STATE_IDLE, man.currentState);
			Game.Run("click " + Portrait + "Commands/Button Guard");
			Assert.True(man.isGuarding);
			// The portrait's Guard button puts his single waypoint exactly at his current
			// position.
			Assert.Equal(man.transform.position, Assert.Single(man.patrolWaypoints).transform.position);
		}

		// A click on another side's character (tagged NPC, as the training dummy) sends the selection at it.
		[Fact]
		public void A_click_on_the_training_dummy_sends_the_selected_militiaman_at_it()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Character man = Squad()[0];
			// Once he is selected and the camera is panned, picking the dummy sets it as his
			// current enemy.
			Game.Run(Click(man), "hold S 2", "hold D 1.5", "pick " + Level1Quests.Dummy);
			Assert.IsType<CharacterTrainingDummy>(man.currentEnemy);
		}

		[Fact]
		public void V_Y_F12_and_L_switch_titles_texture_quality_screenshots_and_the_interface_camera()
		{
			if (Game.Isolate(this))
				return;
			Play();
			bool titles = PreferenceManager.instance.displayCharacterTitles;
			Camera ui = GameObject.Find("/UI/UI Root (2D)/Camera").GetComponent<Camera>();
			// After V, two presses of Y, F12 and L, the titles are flipped and saved as 0 or 1.
			// The texture limit is 2, the screenshot appears in the log and the interface camera
			// is off.
			string log = Game.Run("key V", "key Y", "key Y", "key F12", "key L");
			Assert.Equal(!titles, PreferenceManager.instance.displayCharacterTitles);
			Assert.True(CameraManager.isCameraInside);
			Assert.Equal(titles ? 0 : 1, PlayerPrefs.GetInt("displayCharacterTitles"));
			Assert.Equal(2, QualitySettings.masterTextureLimit);
			Assert.Contains("CaptureScreenshot screenshot001.png", log);
			Assert.False(ui.enabled);
			// Two more Y presses bring the texture limit back to 0, and L turns the interface
			// camera on again.
			Game.Run("key Y", "key Y", "key L");
			Assert.Equal(0, QualitySettings.masterTextureLimit);
			Assert.True(ui.enabled);
		}

		// Delete demolishes the selected building: one the player placed on a plot, which is free again.
		[Fact]
		public void Delete_demolishes_the_selected_building()
		{
			if (Game.Isolate(this))
				return;
			Play(false);
			string plot = Level1Buildings.Plots + "/Build Plot 01";
			// Picking the plot's sign opens the construction menu, and the cottage is built there.
			Game.Run("pick " + plot + "/Blueprint Sign", "click Panel_ConstructionOptions/ImageButton_ConstructionIcon_Cottage");
			Building cottage = BuildingManager.buildings.Find(delegate(Building b) { return b.buildPlot != null && b.buildPlot.name == "Build Plot 01"; });
			Game.Run("pick " + cottage.name, "key Delete", "wait 1");
			Assert.DoesNotContain(cottage, BuildingManager.buildings);
			// The demolished building is deactivated and taken off BuildingManager.buildings, and
			// its plot's sign shows again.
			Assert.False(cottage.gameObject.activeSelf);
			Assert.True(GameObject.Find(plot + "/Blueprint Sign").activeInHierarchy);
		}

		// The minimap shows 0.384 pixels a unit around the camera (its panel 291 pixels from the right, 84 from the top): a click there centres the view on that spot.
		[Fact]
		public void A_click_on_the_radar_moves_the_camera_to_that_spot()
		{
			if (Game.Isolate(this))
				return;
			Play();
			Vector3 seen = CameraManager.camTransform.position;
			// At 0.384 pixels a unit, 19.2 pixels come to 50 units. The click right of and below
			// the given point should therefore move the view +50 in x and -50 in z, which the
			// asserts check with one unit of slack.
			float x = UnityEngine.Screen.width - 291 + 256 + 19.2f, y = UnityEngine.Screen.height - 84 - 19.2f;
			Game.Run(string.Format(CultureInfo.InvariantCulture, "point {0} {1}", x, y), "click Panel_Radar/Panel_Minimap");
			Vector3 centre = Centre();
			Assert.InRange(centre.x - seen.x, 49f, 51f);
			Assert.InRange(centre.z - seen.z, -51f, -49f);
		}

		// The notifications come from the game: here the woodcutters' lodge refused for want of wood, the twelfth building.
		[Fact]
		public void A_left_click_on_a_notification_frames_its_subject_and_a_right_click_removes_it()
		{
			if (Game.Isolate(this))
				return;
			Play(false);
			// The loop runs Menu.Length + 1 times. Mathf.Min makes the last pass order the last
			// plot's building again: i = Menu.Length uses plot index Menu.Length - 1.
			// ToString("00") names plot index 0 "Build Plot 01".
			for (int i = 0; i <= Level1BuildingPrefabs.Menu.Length; i++)
			{
				int plot = Mathf.Min(i, Level1BuildingPrefabs.Menu.Length - 1);
				Game.Run("pick " + Level1Buildings.Plots + "/Build Plot " + (plot + 1).ToString("00") + "/Blueprint Sign",
					"click Panel_ConstructionOptions/ImageButton_ConstructionIcon_" + Level1BuildingPrefabs.Menu[plot][0]);
			}
			List<EventNotification> events = EventManager.instance.eventNotifications;
			EventNotification wood = events.Find(delegate(EventNotification e)
			{
				// The notification is matched by its localized title.
				return e.tooltipTitle == LocalizationManager.Get("UI_EVENT_TITLE_RESOURCESNOTENOUGHWOOD");
			});
			Assert.NotNull(wood);
			// The slots number the newest first: with 5 events and wood at index 3, the slot is 1.
			string slot = "Panel_Events/Event Notification " + (events.Count - 1 - events.IndexOf(wood));	// the newest first
			Transform subject = wood.locationTransform;
			// The pointer goes to the notifications at the top left of the screen.
			Game.Run(Click(Squad()[0]), "point 40 " + (UnityEngine.Screen.height - 240), "leftclick " + slot, "wait 4");
			Assert.Empty(CharacterManager.selectedUnits);
			Assert.Equal(CameraManager.CameraMode.ChaseCam, CameraManager.instance.cameraMode);
			Assert.Equal(subject, CameraManager.instance.trackingTarget);
			Vector3 seen = CameraManager.cam.WorldToScreenPoint(subject.position);
			// The subject has to sit in the middle third of the screen both ways.
			Assert.InRange(seen.x, UnityEngine.Screen.width / 3f, UnityEngine.Screen.width * 2 / 3f);
			Assert.InRange(seen.y, UnityEngine.Screen.height / 3f, UnityEngine.Screen.height * 2 / 3f);
			// The left click also removes the notification it framed.
			Assert.DoesNotContain(wood, events);
			int count = events.Count;
			EventNotification newest = events[count - 1];
			// Slot 0 is the newest, the list's last entry, and the right click removes it.
			Game.Run("rightclick Panel_Events/Event Notification 0");
			Assert.Equal(count - 1, events.Count);
			Assert.DoesNotContain(newest, events);
		}

		[Fact]
		public void A_tooltip_shows_while_the_pointer_rests_on_a_plot_and_fades_when_it_leaves()
		{
			if (Game.Isolate(this))
				return;
			Play();
			NGUITooltipDefault tooltip = (NGUITooltipDefault)Object.FindObjectOfType(typeof(NGUITooltipDefault));
			string plot = Level1Buildings.Plots + "/Build Plot 01";
			// Hovering for 0.5 s brings the tooltip up with the plot's coloured title and grey
			// description.
			Game.Run("hover " + plot, "wait 0.5");
			Assert.Equal("[ffe8a1]" + LocalizationManager.Get("UI_TOOLTIP_TITLE_BUILDPLOT") + "\n[777777]" + LocalizationManager.Get("UI_TOOLTIP_DESC_BUILDPLOT"), tooltip.labelText.text);
			Assert.True(tooltip.labelText.enabled && tooltip.labelText.alpha == 1f);
			Game.Run("leave " + plot, "wait 0.5");
			// Leaving the plot disables the label and fades the background to zero alpha.
			Assert.False(tooltip.labelText.enabled);
			Assert.Equal(0f, tooltip.spriteBackground.alpha);
		}

		// The debug keys work while DebugManager.debugMode is not Off (Low by default) and do nothing once it is.
		[Fact]
		public void Debug_keys_act_only_while_the_debug_mode_allows()
		{
			if (Game.Isolate(this))
				return;
			Play();
			// Off is set directly, so the keys below must change none of the states the asserts
			// check.
			DebugManager.debugMode = DebugManager.DebugMode.Off;
			Game.Run("key N", "key M", "key R", "key H", "key F1");
			Assert.False(AmbienceManager.isNighttime);
			Assert.False(CameraManager.isSlowMotion);
			Assert.True(NGUIRadar.instance.isVisible);
			Assert.Equal(DebugManager.DebugMode.Off, DebugManager.debugMode);
			Assert.Equal(MouseManager.GameMode.FREEPLAY, MouseManager.instance.currentGameMode);

			DebugManager.debugMode = DebugManager.DebugMode.Low;
			// Once Low is set, this row of keys leaves night, slow motion, the radar hidden and
			// the mode High. The fog of war is off, the village revealer is active and one dwarven
			// key is in stock.
			Game.Run("key N", "key M", "key R", "key H", "key F11");
			Assert.True(AmbienceManager.isNighttime);
			Assert.True(CameraManager.isSlowMotion);
			Assert.False(NGUIRadar.instance.isVisible);
			Assert.Equal(DebugManager.DebugMode.High, DebugManager.debugMode);
			Assert.False(CameraManager.fogOfWar.enabled);
			Assert.True(GameObject.Find("Fog Of War Revealer Zones/Village").GetComponent<FOWRevealer>().isActive);
			Assert.Equal(1, InventoryManager.instance.globalInventory.StockCheck(ClassificationManager.ClassificationType.ItemKeyDwarven));
			// With the mode now High, F1 starts a cut-scene.
			Game.Run("key F1");
			Assert.Equal(MouseManager.GameMode.CUTSCENE, MouseManager.instance.currentGameMode);
		}
	}
}
