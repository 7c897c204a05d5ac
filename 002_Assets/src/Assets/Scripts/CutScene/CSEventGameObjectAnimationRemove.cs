using UnityEngine;

/// <summary>
/// Removes the specified animation by name from the animation component of the game object
/// </summary>
public class CSEventGameObjectAnimationRemove : CSEvent
{
	public Animation anim;
	public string animationName;
	
	public CSEventGameObjectAnimationRemove(float timestamp, Animation pAnimation, string pAnimationName)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.GAMEOBJECTANIMATIONREMOVE;
		
		anim = pAnimation;
		animationName = pAnimationName;
	}
	
	/// <summary>
	/// Removes the animation, also runs OnDestroy on the asset bundle containining the animation
	/// </summary>
	public override void Process()
	{
		// The name is used exactly as given, with no "(Clone)" stripping. It must match both the
		// clip name and the bundle key.
		if(anim[animationName] != null)
		{
			anim.RemoveClip(animationName);
		}
		
		if(AssetBundleManager.assets.ContainsKey(animationName))
		{
			AssetBundleManager.assets[animationName].OnDestroy();
		}
		
		// This logs even when nothing was removed.
		DebugManager.Log(DebugManager.DebugMode.Low, "Purged cutscene animation {0} from memory", animationName);
	}
	
	public override void OnDestroy ()
	{
		anim = null;
	}
}
