using UnityEngine;

/// <summary>
/// Invokes OnDestroy() on the specified asset bundle
/// </summary>
public class CSEventAssetBundleRemove : CSEvent
{
	public string mAssetName;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventAssetBundleRemove"/> class.
	/// </summary>
	public CSEventAssetBundleRemove(float timestamp, string assetName)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.ASSETBUNDLEREMOVE;
		mAssetName = assetName;
	}
	
	/// <summary>
	/// Invokes OnDestroy() on the assetbundle by name specified in assetName
	/// </summary>
	public override void Process()
	{		
		// The name is used exactly as given. Unlike CSEventActorAnimationRemove, "(Clone)" is not
		// stripped, and a missing key only logs.
		if(AssetBundleManager.assets.ContainsKey(mAssetName))
		{
			AssetBundleManager.assets[mAssetName].OnDestroy();
		}
		
		DebugManager.Log(DebugManager.DebugMode.Low, "Purging asset bundle item {0} from memory", mAssetName);
	}
	
	/// <summary>
	/// This event holds only a name, so there is nothing to release.
	/// </summary>
	public override void OnDestroy ()
	{
	}
}
