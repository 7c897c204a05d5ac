// Stand-in for UnityEngine.Resources (Unity 4): prefabs come from the host, other assets are blank placeholders.
// The art is missing. A prefab (a GameObject asset) is asked of the host through Engine.PrefabProvider (null without
// one, as Unity gives null); other assets are placeholders named after their file: an AudioClip or AnimationClip 1 s
// long, a TextAsset with empty text, an empty Texture2D. Load(path) decides the type from the folder:
// "Audio/…" → AudioClip, "Animations/…" → AnimationClip, anything else → a prefab from the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		static Resources()
		{
			Engine.ResetHooks += placeholders.Clear;
		}

		public static Object Load(string path)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			Type type = typeof(GameObject);
			if (path.StartsWith("Audio/", StringComparison.OrdinalIgnoreCase))
				type = typeof(AudioClip);
			else if (path.StartsWith("Animations/", StringComparison.OrdinalIgnoreCase))
				type = typeof(AnimationClip);
			if (type == typeof(GameObject))
				return Placeholder(path, FileName(path), type);
			Object asset;
			if (placeholders.TryGetValue(path, out asset) && asset != null)
				return asset;
			asset = Placeholder(path, FileName(path), type);
			placeholders[path] = asset;
			return asset;
		}

		// The stand-in for a missing asset of the given type; a GameObject is the host's prefab for that path, or null.
		internal static Object Placeholder(string path, string name, Type type)
		{
			if (type == typeof(GameObject))
			{
				Func<string, GameObject> provider = Engine.PrefabProvider;
				return provider != null ? provider(path) : null;
			}
			Object asset;
			if (type == typeof(AudioClip))
				asset = AudioClip.Create(name, 44100, 1, 44100, false);
			else if (type == typeof(AnimationClip))
				asset = new AnimationClip();
			else if (type == typeof(TextAsset))
				asset = new TextAsset("");
			else if (type == typeof(Texture2D) || type == typeof(Texture))
				asset = new Texture2D(0, 0);
			else
				return null;
			asset.name = name;
			return asset;
		}

		// "Audio/Shared/SFX/click" → "click"; "sounds/click.ogg" → "click".
		internal static string FileName(string path)
		{
			string file = path.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1);
			int dot = file.LastIndexOf('.');
			return dot > 0 ? file.Substring(0, dot) : file;
		}
	}
}
