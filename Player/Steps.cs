// What the player does, one step a line: wait SECONDS, key KEYCODE, click PATH, slider PATH VALUE, check PATH true|false,
// select PATH ITEM, mouse X Y BUTTON, hold KEYCODE SECONDS, drag X1 Y1 X2 Y2, release, pick PATH [twice], rightclick PATH,
// drop PATH onto PATH, press KEYCODE, lift KEYCODE, point X Y, axis NAME VALUE SECONDS, where PATH, leftclick PATH,
// hover PATH, leave PATH, show PATH, listen, look [PATH], quit. Each step sets the input or sends the NGUI event, then runs frames.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FolkTale.Player
{
	/// <summary>
	/// Runs the player's script one line at a time and writes each step, and what it finds, to
	/// output.
	/// </summary>
	public class Steps
	{
		readonly TextWriter output;

		public Steps(TextWriter output)
		{
			this.output = output;
		}

		// Runs one step; false once the game has quit.
		public bool Run(string line)
		{
			line = line.Trim();
			// Blank lines and lines starting with '#' are skipped: they are not echoed and no
			// frame runs.
			if (line.Length == 0 || line.StartsWith("#"))
				return !Engine.quitRequested;
			output.WriteLine("> " + line);
			int space = line.IndexOf(' ');
			string verb = space < 0 ? line : line.Substring(0, space);
			// When the line has no space, rest is empty. Steps that need arguments then fail to
			// parse, and the catch below reports it.
			string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			// A malformed argument is reported and the step is skipped. That covers a bad number,
			// an unknown key name, or too few words for mouse or drag. Any other exception goes on
			// to the caller.
			try
			{
				switch (verb)
				{
					case "wait":
						// Seconds become whole frames, with at least one. For example, 0.5 s at a
						// frame time of 0.02 s runs 25 frames, and 0 s still runs one.
						Frames(Mathf.Max(1, Mathf.RoundToInt(Number(rest) / Engine.FrameTime)));
						break;
					case "key":
						Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
						break;
					case "hold":
						Hold((KeyCode)Enum.Parse(typeof(KeyCode), Before(rest), true), Number(Last(rest)));
						break;
					case "click":
						Click(rest);
						break;
					case "slider":
						Slider(Before(rest), Number(Last(rest)));
						break;
					case "check":
						Check(Before(rest), bool.Parse(Last(rest)));
						break;
					case "select":
						Select(rest);
						break;
					case "mouse":
						Mouse(rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
						break;
					case "show":
						Show(rest);
						break;
					case "listen":
						Listen.Run(output);
						break;
					case "look":
						Look.Run(output, rest);
						break;
					case "drag":
						Drag(rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
						break;
					case "release":
						Input.SetMouseButton(0, false);
						Frames(1);
						break;
					case "pick":
						Pick(rest);
						break;
					case "rightclick":
						ButtonClick(rest, 1);
						break;
					case "drop":
						Drop(rest);
						break;
					case "press":
						Press(rest, true);
						break;
					case "lift":
						Press(rest, false);
						break;
					case "point":
						Input.SetMousePosition(new Vector3(Number(Before(rest)), Number(Last(rest)), 0f));
						Frames(1);
						break;
					case "axis":
						// Only the last two words are split off, so the axis name may hold spaces.
						// "axis Mouse ScrollWheel 1 0.5" gives the name "Mouse ScrollWheel", the
						// value 1 and 0.5 s.
						Axis(Before(Before(rest)), Number(Last(Before(rest))), Number(Last(rest)));
						break;
					case "where":
						Where(rest);
						break;
					case "leftclick":
						ButtonClick(rest, 0);
						break;
					case "hover":
						Hover(rest, true);
						break;
					case "leave":
						Hover(rest, false);
						break;
					case "quit":
						Application.Quit();
						// One more frame runs so the quit can take effect before quitRequested is
						// read below.
						Engine.RunUntilQuit(1);
						break;
					default:
						output.WriteLine("[Player] unknown step '" + verb + "'");
						break;
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is IndexOutOfRangeException)
			{
				output.WriteLine("[Player] cannot read '" + line + "': " + e.Message);
			}
			return !Engine.quitRequested;
		}

		static void Frames(int count)
		{
			Engine.RunUntilQuit(count);
		}

		static void Key(KeyCode key)
		{
			// Down for one frame and up for the next, so the press and the release each land in a
			// frame of their own.
			Input.SetKey(key, true);
			Frames(1);
			Input.SetKey(key, false);
			Frames(1);
		}

		// The key is held down for that many seconds, then released.
		static void Hold(KeyCode key, float seconds)
		{
			Input.SetKey(key, true);
			Frames(Mathf.Max(1, Mathf.RoundToInt(seconds / Engine.FrameTime)));
			Input.SetKey(key, false);
			Frames(1);
		}

		// An NGUI click: the pointer comes over the object, presses and releases it.
		void Click(string path)
		{
			GameObject go = Target(path);
			if (go == null)
				return;
			// The messages follow NGUI's order: hover, press down, press up, click. All are sent
			// in one frame.
			UICamera.Notify(go, "OnHover", true);
			UICamera.Notify(go, "OnPress", true);
			UICamera.Notify(go, "OnPress", false);
			UICamera.Notify(go, "OnClick", null);
			Frames(1);
		}

		void Slider(string path, float value)
		{
			UISlider slider = Widget<UISlider>(path);
			if (slider == null)
				return;
			slider.sliderValue = value;
			Frames(1);
		}

		void Check(string path, bool value)
		{
			UICheckbox checkbox = Widget<UICheckbox>(path);
			if (checkbox == null)
				return;
			checkbox.isChecked = value;
			Frames(1);
		}

		// The path is the longest start of the line naming a popup list; the item is what follows.
		void Select(string rest)
		{
			string[] words = rest.Split(' ');
			// At least one word is always left for the item. "Menu/Quality Very High" tries
			// "Menu/Quality Very", then "Menu/Quality". With a single word there is no candidate
			// and only the message is written.
			for (int n = words.Length - 1; n > 0; n--)
			{
				GameObject go = Find(string.Join(" ", words, 0, n));
				UIPopupList list = go != null ? go.GetComponent<UIPopupList>() : null;
				if (list == null)
					continue;
				// Done again through Target, so that an inactive list is reported and skipped.
				if (Target(string.Join(" ", words, 0, n)) == null)
					return;
				list.Choose(string.Join(" ", words, n, words.Length - n));
				Frames(1);
				return;
			}
			output.WriteLine("[Player] no popup list in '" + rest + "'");
		}

		// A click at a screen position: button 0 left, 1 right, 2 middle, pressed for one frame.
		static void Mouse(string[] args)
		{
			// The button defaults to 0 when the third number is left out.
			int button = args.Length > 2 ? int.Parse(args[2], CultureInfo.InvariantCulture) : 0;
			Input.SetMousePosition(new Vector3(Number(args[0]), Number(args[1]), 0f));
			Input.SetMouseButton(button, true);
			Frames(1);
			Input.SetMouseButton(button, false);
			Frames(1);
		}

		// The left button pressed at X1 Y1, the pointer moved to X2 Y2 over half a second; the button stays down until release.
		static void Drag(string[] args)
		{
			// Four numbers are required. With fewer, the IndexOutOfRangeException is caught by
			// Run.
			Vector3 from = new Vector3(Number(args[0]), Number(args[1]), 0f);
			Vector3 to = new Vector3(Number(args[2]), Number(args[3]), 0f);
			Input.SetMousePosition(from);
			Input.SetMouseButton(0, true);
			Frames(1);
			for (int i = 1; i <= 15; i++)
			{
				Input.SetMousePosition(Vector3.Lerp(from, to, i / 15f));
				Frames(1);
			}
		}

		// A mouse click on an object in the world (a character, a corpse, a chest, a lock): the pointer goes to the object's
		// place on the screen and the left button is pressed and released there, so the MouseManager picks what is under the
		// pointer; the game camera's NGUI event camera sends the object OnHover, OnPress and OnClick (with "twice", a second
		// click at once and OnDoubleClick). The object must be on the screen.
		void Pick(string rest)
		{
			bool twice = rest.EndsWith(" twice");
			string path = twice ? rest.Substring(0, rest.Length - " twice".Length).Trim() : rest;
			// This only checks that the path exists and is active, and reports it if not. The
			// object clicked is the one found below.
			if (Target(path) == null)
				return;
			// Several objects may share the name (pooled characters): the one on the screen nearest the pointer.
			GameObject go = null;
			Vector3 screen = Vector3.zero;
			Camera cam = Camera.main;
			float best = float.MaxValue;
			foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
			{
				if (!t.gameObject.activeInHierarchy || cam == null || !At(t, path))
					continue;
				Collider collider = t.GetComponent<Collider>();
				// The collider's centre is used when there is one, so the pointer lands on the
				// body rather than on the pivot.
				Vector3 p = cam.WorldToScreenPoint(collider != null ? collider.bounds.center : t.position);
				float d = (new Vector2(p.x, p.y) - new Vector2(Input.mousePosition.x, Input.mousePosition.y)).sqrMagnitude;
				// z > 0 keeps out points behind the camera. Among the points that are on the
				// screen, the one nearest the current pointer wins.
				if (p.z > 0f && p.x >= 0f && p.y >= 0f && p.x <= Screen.width && p.y <= Screen.height && d < best)
				{
					best = d;
					go = t.gameObject;
					screen = p;
				}
			}
			if (go == null)
			{
				output.WriteLine(path + ": not on the screen");
				return;
			}
			Input.SetMousePosition(screen);
			UICamera.Notify(go, "OnHover", true);
			// The second pass sends OnDoubleClick after its OnClick.
			for (int i = 0; i < (twice ? 2 : 1); i++)
			{
				Input.SetMouseButton(0, true);
				UICamera.Notify(go, "OnPress", true);
				Frames(1);
				Input.SetMouseButton(0, false);
				UICamera.Notify(go, "OnPress", false);
				UICamera.Notify(go, "OnClick", null);
				if (i == 1)
					UICamera.Notify(go, "OnDoubleClick", null);
				Frames(1);
			}
		}

		// The object's '/'-path ends with path.
		static bool At(Transform t, string path)
		{
			// "UI/Menu/Quit" matches a Quit whose parent is Menu and whose grandparent is UI,
			// checked from the end. With a leading '/', UI must also be a root.
			string[] parts = path.Trim('/').Split('/');
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.name != parts[i])
					return false;
			// After the loop, t is the parent of the topmost matched name; it is null only at a
			// root.
			return !path.StartsWith("/") || t == null;
		}

		// An NGUI click with a mouse button (0 left, 1 right): the pointer over the widget, the button pressed and released,
		// its state seen as it is released (Input.GetMouseButtonUp while OnClick is delivered), for the widgets that ask
		// which button clicked them.
		void ButtonClick(string path, int button)
		{
			GameObject go = Target(path);
			if (go == null)
				return;
			UICamera.Notify(go, "OnHover", true);
			// The button state is set before each message, so that Input reads down during OnPress
			// and up during OnClick.
			Input.SetMouseButton(button, true);
			UICamera.Notify(go, "OnPress", true);
			Frames(1);
			Input.SetMouseButton(button, false);
			UICamera.Notify(go, "OnPress", false);
			UICamera.Notify(go, "OnClick", null);
			Frames(1);
		}

		// NGUI drag and drop: "drop FROM onto TO" presses the first widget, drags it (OnDrag) and lets it go over the second:
		// the first gets OnPress(false), then the second OnDrop with the first, as NGUI 2.x sends them.
		void Drop(string rest)
		{
			// The line is split at the first " onto ", with the spaces included.
			int onto = rest.IndexOf(" onto ");
			if (onto < 0)
			{
				output.WriteLine("[Player] drop FROM onto TO");
				return;
			}
			GameObject from = Target(rest.Substring(0, onto).Trim());
			GameObject to = Target(rest.Substring(onto + " onto ".Length).Trim());
			if (from == null || to == null)
				return;
			UICamera.Notify(from, "OnHover", true);
			UICamera.Notify(from, "OnPress", true);
			Frames(1);
			for (int i = 0; i < 3; i++)
			{
				// Three drags of 10 by 10 pixels, one per frame.
				UICamera.Notify(from, "OnDrag", new Vector2(10f, 10f));
				Frames(1);
			}
			// Hover moves to the target before the release and the drop, as when the pointer has
			// arrived there.
			UICamera.Notify(from, "OnHover", false);
			UICamera.Notify(to, "OnHover", true);
			UICamera.Notify(from, "OnPress", false);
			UICamera.Notify(to, "OnDrop", from);
			Frames(1);
		}

		// A key, or a mouse button (Mouse0 left, Mouse1 right, Mouse2 middle), goes down (press) or up (lift) and stays so.
		static void Press(string name, bool down)
		{
			if (name.StartsWith("Mouse", StringComparison.OrdinalIgnoreCase))
				Input.SetMouseButton(int.Parse(name.Substring(5), CultureInfo.InvariantCulture), down);
			else
				Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true), down);
			Frames(1);
		}

		// An axis (a stick, the mouse wheel, the mouse's movement) is held at a value for that many seconds, then let go.
		static void Axis(string name, float value, float seconds)
		{
			Input.SetAxis(name, value);
			Frames(Mathf.Max(1, Mathf.RoundToInt(seconds / Engine.FrameTime)));
			Input.SetAxis(name, 0f);
			Frames(1);
		}

		// The pointer comes to rest on the widget (OnHover, then after NGUI's tooltip delay of a second OnTooltip), or leaves
		// it (OnTooltip(false), OnHover(false)).
		void Hover(string path, bool over)
		{
			GameObject go = Target(path);
			if (go == null)
				return;
			if (over)
			{
				UICamera.Notify(go, "OnHover", true);
				// The tooltip delay of one second, converted to frames.
				Frames(Mathf.RoundToInt(1f / Engine.FrameTime));
				UICamera.Notify(go, "OnTooltip", true);
			}
			else
			{
				// Leaving sends the messages in the reverse order of arriving.
				UICamera.Notify(go, "OnTooltip", false);
				UICamera.Notify(go, "OnHover", false);
			}
			Frames(1);
		}

		// Where each active object of that name (or '/'-path ending) is: position and rotation; for a character, its
		// state and whether it is selected; for the camera manager's holder, the camera's mode.
		void Where(string path)
		{
			bool found = false;
			// Every matching active object is written, not only the first.
			foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
			{
				if (!t.gameObject.activeInHierarchy || !At(t, path))
					continue;
				found = true;
				string line = path + ": position " + Triple(t.position) + ", rotation " + Triple(t.eulerAngles);
				Character c = t.GetComponent<Character>();
				if (c != null)
					line += ", " + c.currentState + (c.isSelected ? ", selected" : "");
				CameraManager camera = t.GetComponent<CameraManager>();
				if (camera != null)
					line += ", " + camera.cameraMode;
				output.WriteLine(line);
			}
			if (!found)
				output.WriteLine(path + ": not found");
		}

		static string Triple(Vector3 v)
		{
			// Invariant culture with one decimal, e.g. "(1.0 2.5 -3.0)", whatever the machine's
			// locale.
			return string.Format(CultureInfo.InvariantCulture, "({0:0.0} {1:0.0} {2:0.0})", v.x, v.y, v.z);
		}

		void Show(string path)
		{
			GameObject go = Find(path);
			if (go == null)
			{
				output.WriteLine(path + ": not found");
				return;
			}
			output.WriteLine(path + ": " + (go.activeInHierarchy ? "active" : "inactive") + Value(go));
		}

		/// <summary>
		/// Only the first component found in this order is shown. UIFilledSprite comes before
		/// UISprite because it is one.
		/// </summary>
		static string Value(GameObject go)
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null)
				return ", text \"" + label.text + "\"";
			UISlider slider = go.GetComponent<UISlider>();
			if (slider != null)
				return ", value " + slider.sliderValue.ToString(CultureInfo.InvariantCulture);
			UICheckbox checkbox = go.GetComponent<UICheckbox>();
			if (checkbox != null)
				return ", checked " + (checkbox.isChecked ? "true" : "false");
			UIPopupList list = go.GetComponent<UIPopupList>();
			if (list != null)
				return ", selection \"" + list.selection + "\"";
			UIPanelAlpha panel = go.GetComponent<UIPanelAlpha>();
			if (panel != null)
				return ", alpha " + panel.alpha.ToString(CultureInfo.InvariantCulture);
			Camera camera = go.GetComponent<Camera>();
			if (camera != null)
				return ", camera " + (camera.enabled ? "on" : "off");
			UIFilledSprite filled = go.GetComponent<UIFilledSprite>();
			if (filled != null)
				return ", fill " + filled.fillAmount.ToString("0.###", CultureInfo.InvariantCulture);
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null)
				return ", sprite \"" + sprite.spriteName + "\"";
			return "";
		}

		// The object a step acts on: it must be there and active, as Unity only delivers events to active objects.
		GameObject Target(string path)
		{
			GameObject go = Find(path);
			if (go == null)
				output.WriteLine(path + ": not found");
			else if (!go.activeInHierarchy)
				output.WriteLine(path + ": inactive");
			else
				return go;
			return null;
		}

		T Widget<T>(string path) where T : Component
		{
			GameObject go = Target(path);
			// Null both when the object cannot be used and when it lacks the component. Each case
			// is reported once.
			T widget = go != null ? go.GetComponent<T>() : null;
			if (go != null && widget == null)
				output.WriteLine(path + ": no " + typeof(T).Name);
			return widget;
		}

		// A '/'-path as GameObject.Find reads it; inactive objects are found too when the object above them is active.
		public static GameObject Find(string path)
		{
			// GameObject.Find sees active objects only. The fallbacks below reach inactive ones
			// through Transform.Find.
			GameObject go = GameObject.Find(path);
			if (go != null)
				return go;
			if (path.StartsWith("/"))
			{
				// "/Root/a/b" splits into the root "Root" and the child path "a/b". A path of a
				// root alone that was not found gives null.
				string[] parts = path.Substring(1).Split(new char[] { '/' }, 2);
				GameObject root = parts.Length == 2 ? GameObject.Find("/" + parts[0]) : null;
				Transform t = root != null ? root.transform.Find(parts[1]) : null;
				return t != null ? t.gameObject : null;
			}
			// A relative path is searched below every active object, and the first hit is
			// returned.
			foreach (Transform above in Object.FindObjectsOfType(typeof(Transform)))
			{
				Transform t = above.Find(path);
				if (t != null)
					return t.gameObject;
			}
			return null;
		}

		static float Number(string s)
		{
			// Invariant culture, so "0.5" reads the same in every locale. Signs and exponents are
			// accepted.
			return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		static string Last(string s)
		{
			// The whole string when it has no space.
			return s.Substring(s.LastIndexOf(' ') + 1);
		}

		static string Before(string s)
		{
			// Empty when there is no space. A one-word "hold A" then gives an empty key name,
			// which Enum.Parse rejects.
			int i = s.LastIndexOf(' ');
			return i < 0 ? "" : s.Substring(0, i).Trim();
		}
	}
}
