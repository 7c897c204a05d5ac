// Stand-in for UnityEngine.AssetBundle (Unity 4): every load gives a blank placeholder of the asked type (the art is missing).
// The placeholder is named after the asked asset (see Resources) and is the same one each time; Unload(true) destroys them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		bool unloaded;

		internal AssetBundle(string name)
		{
			this.name = name;
		}

		public Object Load(string name, Type type)
		{
			if (unloaded || name == null)
				return null;
			string key = name + "\n" + (type != null ? type.FullName : "");
			Object asset;
			if (loaded.TryGetValue(key, out asset) && asset != null)
				return asset;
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
