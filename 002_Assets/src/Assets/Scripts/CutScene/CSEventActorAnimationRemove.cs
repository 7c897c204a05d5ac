using UnityEngine;

/// <summary>
/// Purges an actor animation from memory, for the purpose of freeing up memory
/// </summary>
public class CSEventActorAnimationRemove : CSEvent
{
	/// <summary>
	/// Instance names can carry "(Clone)". Process strips it from this field, so a second run uses
	/// the already stripped name.
	/// </summary>
	public Character actor;
	public string animationName;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventActorAnimationRemove"/> class.
	/// </summary>
	public CSEventActorAnimationRemove(float timestamp, Character pCharacter, string pAnimationName)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.ACTORANIMATIONREMOVE;
		actor = pCharacter;
		animationName = pAnimationName;
	}
	
	/// <summary>
	/// Removes the animation clip, and runs OnDestroy() on the asset bundle
	/// </summary>
	public override void Process()
	{
		// Every "(Clone)" is removed so the name matches the clip name and the asset bundle key.
		animationName = animationName.Replace("(Clone)", string.Empty);
		
		// Names the actor never loaded are skipped.
		if(actor.aiAnimation.cachedAnimation[animationName] != null)
		{
			actor.aiAnimation.cachedAnimation.RemoveClip(animationName);
		}
		
		if(AssetBundleManager.assets.ContainsKey(animationName))
		{
			AssetBundleManager.assets[animationName].OnDestroy();
		}
		
		// This logs even when no clip and no bundle were found.
		DebugManager.Log(DebugManager.DebugMode.Low, "Purging cutscene animation {0} from memory", animationName);
	}
	
	public override void OnDestroy ()
	{
		actor = null;
	}
}
