// Stand-in for UnityEngine.Input (Unity 4): key, mouse-button, mouse-position and axis state that the host sets before each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3];
		static readonly bool[] buttonsDown = new bool[3];
		static readonly bool[] buttonsUp = new bool[3];
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<string, float> lastAxes = new Dictionary<string, float>();
		static Vector3 mouse = Vector3.zero;

		// ---- host side ----

		public static void SetKey(KeyCode key, bool down)
		{
			if (down && held.Add(key))
				pressed.Add(key);
			else if (!down && held.Remove(key))
				released.Add(key);
		}

		public static void SetMouseButton(int button, bool down)
		{
			if (button < 0 || button > 2 || buttons[button] == down)
				return;
			buttons[button] = down;
			if (down)
				buttonsDown[button] = true;
			else
				buttonsUp[button] = true;
		}

		public static void SetMousePosition(Vector3 position)
		{
			mouse = position;
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		internal static void EndFrame()
		{
			pressed.Clear();
			released.Clear();
			for (int i = 0; i < 3; i++)
				buttonsDown[i] = buttonsUp[i] = false;
			lastAxes.Clear();
			foreach (KeyValuePair<string, float> a in axes)
				lastAxes[a.Key] = a.Value;
		}

		internal static void Reset()
		{
			held.Clear();
			EndFrame();
			lastAxes.Clear();
			axes.Clear();
			for (int i = 0; i < 3; i++)
				buttons[i] = false;
			mouse = Vector3.zero;
		}

		// ---- game side ----

		public static Vector3 mousePosition
		{
			get { return mouse; }
		}

		public static bool anyKeyDown
		{
			get { return pressed.Count > 0 || buttonsDown[0] || buttonsDown[1] || buttonsDown[2]; }
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key);
		}

		public static bool GetKey(string name)
		{
			return held.Contains(KeyFromName(name));
		}

		public static bool GetMouseButton(int button)
		{
			return button >= 0 && button < 3 && buttons[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button >= 0 && button < 3 && buttonsDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button >= 0 && button < 3 && buttonsUp[button];
		}

		// An axis set by the host, else the keys that Unity's default input manager puts on it (not smoothed).
		public static float GetAxis(string axisName)
		{
			float v;
			if (axes.TryGetValue(axisName, out v))
				return v;
			if (axisName == "Horizontal")
				return KeyAxis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
			if (axisName == "Vertical")
				return KeyAxis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
			// Any other axis the host has not set gives 0 here, whereas Unity throws an
			// ArgumentException for an axis its input manager does not define.
			return 0f;
		}

		static float KeyAxis(KeyCode negative, KeyCode altNegative, KeyCode positive, KeyCode altPositive)
		{
			return (GetKey(positive) || GetKey(altPositive) ? 1f : 0f) - (GetKey(negative) || GetKey(altNegative) ? 1f : 0f);
		}

		// A virtual button is down while its axis (set with SetAxis) is not zero.
		public static bool GetButton(string buttonName)
		{
			return GetAxis(buttonName) != 0f;
		}

		public static bool GetButtonUp(string buttonName)
		{
			return GetAxis(buttonName) == 0f && LastAxis(buttonName) != 0f;
		}

		static float LastAxis(string axisName)
		{
			float v;
			return lastAxes.TryGetValue(axisName, out v) ? v : 0f;
		}

		// Unity's key names: "a", "1", "[1]", "-", "=", "space", "left shift", "up", "f1" ...
		static KeyCode KeyFromName(string name)
		{
			if (string.IsNullOrEmpty(name))
				return KeyCode.None;
			name = name.ToLowerInvariant();
			if (name.Length == 1)
			{
				char ch = name[0];
				if (ch >= 'a' && ch <= 'z')
					return KeyCode.A + (ch - 'a');
				if (ch >= '0' && ch <= '9')
					return KeyCode.Alpha0 + (ch - '0');
				switch (ch)
				{
					case '-': return KeyCode.Minus;
					case '=': return KeyCode.Equals;
					case ',': return KeyCode.Comma;
					case '.': return KeyCode.Period;
					case ' ': return KeyCode.Space;
				}
			}
			if (name.Length == 3 && name[0] == '[' && name[2] == ']')
			{
				char ch = name[1];
				if (ch >= '0' && ch <= '9')
					return KeyCode.Keypad0 + (ch - '0');
				switch (ch)
				{
					case '+': return KeyCode.KeypadPlus;
					case '-': return KeyCode.KeypadMinus;
					case '*': return KeyCode.KeypadMultiply;
					case '/': return KeyCode.KeypadDivide;
					case '.': return KeyCode.KeypadPeriod;
				}
			}
			switch (name)
			{
				case "space": return KeyCode.Space;
				case "escape": return KeyCode.Escape;
				case "tab": return KeyCode.Tab;
				case "return": return KeyCode.Return;
				case "enter": return KeyCode.KeypadEnter;
				case "backspace": return KeyCode.Backspace;
				case "delete": return KeyCode.Delete;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
			}
			if (name.Length >= 2 && name[0] == 'f')
			{
				int n;
				if (int.TryParse(name.Substring(1), out n) && n >= 1 && n <= 12)
					return KeyCode.F1 + (n - 1);
			}
			// Names outside this list throw here even where Unity knows them, such as "home",
			// "page up", "left alt" or "f13".
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}
}
