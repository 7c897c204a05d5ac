// Stand-in for UnityEngine.Material (Unity 4): a shader and a property table (colours, vectors, floats); renders nothing.
// A material has the properties it has been given plus "_Color" (white), the main colour of Unity's usual shaders;
// GetTag gives a tag of the `Tags { "Key"="Value" }` blocks of the ShaderLab source it was made from, else the default.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class Material : Object
	{
		const string MainColor = "_Color";

		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, string> tags = new Dictionary<string, string>();
		internal Renderer instanceOwner;

		public Material(string contents)
		{
			shader = new Shader(ShaderName(contents));
			vectors[MainColor] = Color.white;
			if (contents != null)
				foreach (Match block in Regex.Matches(contents, @"Tags\s*\{([^}]*)\}"))
					foreach (Match tag in Regex.Matches(block.Groups[1].Value, "\"([^\"]+)\"\\s*=\\s*\"([^\"]*)\""))
						tags[tag.Groups[1].Value] = tag.Groups[2].Value;
		}

		internal Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			vectors = new Dictionary<string, Vector4>(source.vectors);
			floats = new Dictionary<string, float>(source.floats);
			tags = source.tags;
		}

		public Shader shader { get; private set; }

		public Color color
		{
			get { return GetColor(MainColor); }
			set { SetColor(MainColor, value); }
		}

		public bool HasProperty(string propertyName)
		{
			return vectors.ContainsKey(propertyName) || floats.ContainsKey(propertyName);
		}

		public Color GetColor(string propertyName)
		{
			Vector4 value;
			return vectors.TryGetValue(propertyName, out value) ? (Color)value : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string propertyName, Color color)
		{
			vectors[propertyName] = color;
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			vectors[propertyName] = vector;
		}

		public float GetFloat(string propertyName)
		{
			float value;
			return floats.TryGetValue(propertyName, out value) ? value : 0f;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public string GetTag(string tag, bool searchFallbacks, string defaultValue)
		{
			string value;
			return tags.TryGetValue(tag, out value) ? value : defaultValue;
		}

		public bool SetPass(int pass)
		{
			return true;
		}

		// The name in a ShaderLab source `Shader "Name" { ... }`, or "" when there is none.
		static string ShaderName(string contents)
		{
			if (contents == null)
				return "";
			int open = contents.IndexOf('"');
			int close = open >= 0 ? contents.IndexOf('"', open + 1) : -1;
			return close > open ? contents.Substring(open + 1, close - open - 1) : "";
		}
	}
}
