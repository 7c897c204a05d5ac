// Stand-in for UnityEngine.AssetBundle (Unity 4): every load gives a blank placeholder of the asked type (the art is missing),
// except a TextAsset from a bundle read from an existing local file (WWW): that one holds the file's text (a data file
// such as the language database ships as plain text). The asset is named after the asked asset (see Resources) and is the
// same one each time; Unload(true) destroys them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		readonly string fileText;
		bool unloaded;

		internal AssetBundle(string name, string fileText = null)
		{
			this.name = name;
			this.fileText = fileText;
		}

		public Object Load(string name, Type type)
		{
			if (unloaded || name == null)
				return null;
			string key = name + "\n" + (type != null ? type.FullName : "");
			Object asset;
			if (loaded.TryGetValue(key, out asset) && asset != null)
				return asset;
			if (type == typeof(TextAsset) && fileText != null)
			{
				asset = new TextAsset(fileText);
				asset.name = name;
			}
			else
				asset = Resources.Placeholder(name, name, type);
			if (asset != null)
				loaded[key] = asset;
			return asset;
		}

		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			return new AssetBundleRequest(Load(name, type));
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object asset in loaded.Values)
					if (!(asset is GameObject))
						DestroyImmediate(asset);
			loaded.Clear();
			unloaded = true;
		}
	}
}
