/*
 * Holds one named, typed asset; OnDestroy clears it and removes its entry from
 * AssetBundleManager's shared assets table.
 */
using UnityEngine;

public class AssetBundleItem
{
	public string name;
	public ClassificationManager.AssetType assetType;
	public System.Object asset;
	
	public AssetBundleItem()
	{
	}
	
	public AssetBundleItem(string pName, ClassificationManager.AssetType pAssetType, System.Object pAsset)
	{
		name = pName;
		assetType = pAssetType;
		asset = pAsset;
	}
	
	public T GetAsset<T>()
	{
		// A direct cast, so asking for the wrong type throws at runtime.
		return (T)asset;
	}
	
	public void OnDestroy()
	{
		asset = null;
		if (AssetBundleManager.assets.ContainsKey(name))
		{
			AssetBundleManager.assets[name] = null;
			AssetBundleManager.assets.Remove(name);
		}
	}
}
