// Stand-in for UnityEngine.PlayerPrefs (Unity 4): int/float/string preferences kept in a file in Engine.PrefsFolder, else $FOLKTALE_PREFS_DIR (default ~/.folktale).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		internal static string Folder
		{
			get
			{
				string dir = Engine.PrefsFolder ?? Environment.GetEnvironmentVariable("FOLKTALE_PREFS_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".folktale");
				return dir;
			}
		}

		static string FilePath
		{
			get { return Path.Combine(Folder, "playerprefs.txt"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
					Load();
				return values;
			}
		}

		/// <summary>
		/// Values come from a tab-separated text file (a type tag, the escaped key and the escaped
		/// text on each line), read once on first access; Unity keeps them in a platform store such
		/// as the Windows registry or a macOS plist.
		/// </summary>
		static void Load()
		{
			values = new Dictionary<string, object>();
			string path = FilePath;
			if (!File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				string key = Unescape(parts[1]);
				string text = Unescape(parts[2]);
				if (parts[0] == "int")
					values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				else if (parts[0] == "float")
					values[key] = float.Parse(text, CultureInfo.InvariantCulture);
				else
					values[key] = text;
			}
		}

		/// <summary>
		/// In this stub, only this call writes values to disk; Unity also writes them when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			if (values == null)
				return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
					: Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			try
			{
				Directory.CreateDirectory(Folder);
				File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
			}
			catch (Exception e)
			{
				Debug.LogError("PlayerPrefs could not be saved: " + e.Message);
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				}
				else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}

		internal static void Reset()
		{
			values = null;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
	}
}
