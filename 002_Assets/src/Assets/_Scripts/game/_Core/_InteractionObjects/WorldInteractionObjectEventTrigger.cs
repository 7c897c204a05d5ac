using UnityEngine;

/// <summary>
/// Logs a statistic once its interaction finishes. It never sends units on click and shows no
/// tooltip.
/// </summary>
public class WorldInteractionObjectEventTrigger : WorldInteractionObject {
	public ClassificationManager.ClassificationType classificationType;
	public StatisticsManager.GameEvent gameEvent;
	public string eventName;
	
	public override void Awake ()
	{
		base.Awake();
	}
	
	// return true when we've completed the interaction
	public override bool Interact (Character actor)
	{
		// the dude is ON IT!
		if(!isTriggered)
		{
			if(isAlignmentRequired)
			{
				actor.cachedTransform.position = interactionPoint.position;
				actor.cachedTransform.rotation = interactionPoint.rotation;
			}
			
			// play the actor animation; no need to check actor.enabled, we wouldn't have instructions to get here if the actor wasn't enabled
			if(!string.IsNullOrEmpty(animationNameActor))
				actor.Work(animationNameActor, true);
				
			isTriggered = true;
			
			// With a zero or negative duration, OnComplete is never invoked and no statistic is
			// logged.
			if(interactionDuration > 0.0f)
				Invoke("OnComplete", interactionDuration);
			
			// let the ones who called us know we completed successfully
			return true;
		}
		
		return false;
	}
	
	public override void OnComplete()
	{
		// log statistic
		StatisticsManager.instance.ModifyStatistic(classificationType, gameEvent, eventName, 
			1, true);
	}
	
	public override void OnClick()
	{
	}
	
	public void OnTooltip(bool show)
	{
	}
}
